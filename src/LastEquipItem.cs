/*
 * Holds one persisted remembered-idx entry; its preference key is the constant prefix followed by
 * the Type's enum name, for example LASTEQUIP_TYPESHIP.
 */
using UnityEngine;

[System.Serializable]
public class LastEquipItem
{
    [HeaderAttribute("Item save type")]
    public ItemType Type = ItemType.SHIP;
    [HeaderAttribute("idx")]
	public string _value;
	
	private const string LAST_QUIP_ITEM_TYPE = "LASTEQUIP_TYPE";
	
	public void Load()
	{
		// Without a stored key, _value keeps its inspector value.
		if(PlayerPrefsExtended.HasKey(LAST_QUIP_ITEM_TYPE + Type))
		{
			_value = PlayerPrefsExtended.GetString(LAST_QUIP_ITEM_TYPE + Type);
		}	
	}
	public void Save()
	{
		PlayerPrefsExtended.SetString(LAST_QUIP_ITEM_TYPE + Type,_value);
	}
	
	public void SetValue(string idx)
	{
		_value = idx;		
	} 
}
