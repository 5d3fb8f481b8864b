/// <summary>
/// When an aircraft's fuel is written to the prefs.
/// </summary>
public enum FuelSaveType
{
	ONDESTROY
}
