/// <summary>
/// Which slot a weapon serves: the gun, the missiles, or the ship's special weapon.
/// </summary>
public enum WeaponClassification
{
    PRIMARY,
    SECONDARY,
    SHIPSPECIALWEAPON
}
