/// <summary>
/// One choice of an ArrowButton: the value the code reads and the text the player sees.
/// </summary>
public class ArrowButtonContent
{
	public string Name;
	public string DisplayName;
}
