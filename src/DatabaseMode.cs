/// <summary>
/// Where the player's profile and items come from.
/// </summary>
public enum DatabaseMode
{
	Editor,
	GameSetted,
	Internal,
	JSON,
	Local,
	PHP
}
