/// <summary>
/// The remembered equipment slot of a LastEquipItem.
/// </summary>
public enum ItemType
{
	SHIP,
	PRIMARYGUN,
	SECONDARYGUN,
	ABILITY,
	COLOR
}
