/// <summary>
/// The outcome shown when a battle ends. Victory and Lose are the same outcomes as WIN and FAILED.
/// </summary>
public enum MissionStatus
{
	WIN,
	FAILED,
	Victory	= WIN,
	Lose	= FAILED
}
