using System;

/// <summary>
/// One inventory entry: the item's database idx and how many of it are held.
/// </summary>
[Serializable]
public class InventoryItem {

	public string _id;
	public int _count;

	public InventoryItem(string id, int count)
	{
		_id = id;
		_count = count;
	}
}
