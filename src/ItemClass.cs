/// <summary>
/// The loadout slot an item goes into.
/// </summary>
public enum ItemClass
{
	SHIP,
	PRIMARYWEAPON,
	SECONDARYWEAPON,
	ABILITY,
	COLOR
}
