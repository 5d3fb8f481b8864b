/// <summary>
/// Where the player is: NONE stands for "the current state" in LegionStateMachine.AddStateMessage.
/// </summary>
public enum LegionState
{
	NONE,
	MISSION_SELECT_WINDOW,
	IN_BATTLE
}
