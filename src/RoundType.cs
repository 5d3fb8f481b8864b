/// <summary>
/// The kind of round a room plays; the value is the room's "prop" property.
/// </summary>
public enum RoundType
{
	BB_DEATHMATCH		= 1,
	BB_TEAMDEATHMATCH	= 2,
	BB_MISSION			= 3,
	BB_SURVIVAL			= 5
}
