/// <summary>
/// Where the player's profile and items come from. The game server's profile goes by several names in the code:
/// GameSetted, Internal and JSON are PHP.
/// </summary>
public enum DatabaseMode
{
	Editor,
	Local,
	PHP,
	GameSetted = PHP,
	Internal = PHP,
	JSON = PHP
}
