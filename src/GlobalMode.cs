/// <summary>
/// Whether the game plays online through Photon or in Photon's offline mode.
/// </summary>
public enum GlobalMode
{
	ONLINE,
	OFFLINE
}
