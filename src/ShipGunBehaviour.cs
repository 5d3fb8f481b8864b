/// <summary>
/// Whether the fitted primary weapon's own mesh stays visible or is hidden behind the ship's gun.
/// </summary>
public enum ShipGunBehaviour
{
    SHOW_WEAPON,
    HIDE_WEAPON
}
