/// <summary>
/// How special an item is; set per item in the inspector.
/// </summary>
public enum ItemUniqueType
{
	NONE
}
