using UnityEngine;

/// <summary>
/// The tournament loadout: a tournament room is created with these item ids (aircraft, guns, missiles), and
/// every player who joins it is given them. An empty id leaves the player's own item.
/// </summary>
public class MainMenuUiTournament : MonoBehaviour
{
	public static string DefaultAicraft		= string.Empty;
	public static string DefaultGun			= string.Empty;
	public static string DefaultMissiles	= string.Empty;

	public string _aircraft		= string.Empty;
	public string _gun			= string.Empty;
	public string _missiles		= string.Empty;

	void Awake()
	{
		DefaultAicraft		= _aircraft;
		DefaultGun			= _gun;
		DefaultMissiles		= _missiles;
	}
}
