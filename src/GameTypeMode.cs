/// <summary>
/// The kinds of game a level can be picked for.
/// </summary>
public enum GameTypeMode
{
	ONLINE,
	TUTORIAL,
	SURVIVAL
}
