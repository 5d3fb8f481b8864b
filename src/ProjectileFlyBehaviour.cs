/// <summary>
/// FORWARD flies straight at its target; VERTICALLY first climbs, then dives on the target.
/// </summary>
public enum ProjectileFlyBehaviour
{
    FORWARD,
    VERTICALLY
}
