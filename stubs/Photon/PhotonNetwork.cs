// Stand-in for Photon PUN classic's PhotonNetwork: the members the game calls.
public static class PhotonNetwork
{
	public static string playerName { get; set; } = "";
}
