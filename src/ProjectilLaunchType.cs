/// <summary>
/// FORWARD leaves the pilon under its own power at once; DROPDOWN falls from the pilon first and
/// starts its engine after the activation time.
/// </summary>
public enum ProjectilLaunchType
{
    FORWARD,
    DROPDOWN
}
