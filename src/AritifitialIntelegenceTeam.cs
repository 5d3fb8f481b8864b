/// <summary>
/// Side of an AI unit: ALLY fights with the local player, ENEMY against.
/// </summary>
public enum AritifitialIntelegenceTeam
{
    ENEMY,
    ALLY
}
