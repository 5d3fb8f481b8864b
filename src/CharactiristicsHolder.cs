using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named characteristic values of an item (a weapon's "Firepower", say), set in the inspector.
/// </summary>
public class CharactiristicsHolder : MonoBehaviour
{
	[System.Serializable]
	public class CharactiristicField
	{
		public string Id;
		public int Value;
	}

	public List<CharactiristicField> Fields = new List<CharactiristicField>();

	/// <summary>
	/// The first field with this id, or null when the item has no such characteristic.
	/// </summary>
	public CharactiristicField GetFieldById(string id)
	{
		foreach(CharactiristicField field in Fields)
		{
			if(field.Id == id)
			{
				return field;
			}
		}
		return null;
	}
}
