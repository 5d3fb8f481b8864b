/// <summary>
/// Kinds of message that LegionStateMachine keeps for a state until they are shown.
/// </summary>
public enum LegionStateMessageType
{
}
