/// <summary>
/// Keys of a player's Photon custom properties; the key is the member's name (ToString()).
/// </summary>
public enum CustomProperties
{
	POINTS_SCORE,
	FRAG_SCORE,
	DEATH_SCORE,
	PLAYER_RANK
}
