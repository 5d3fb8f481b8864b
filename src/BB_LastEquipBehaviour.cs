/*
 * Remembers, for each loadout slot type, the database idx of the item last equipped, and keeps it
 * in persistent preferences. Awake loads each entry, and SaveAll copies owned items from the
 * BB_LodoutData loadout into the entries and then writes every entry back. CheckAllEmpty tells
 * whether anything is remembered at all.
 */
using UnityEngine;
using System.Collections.Generic;

public class BB_LastEquipBehaviour : MonoBehaviour {
	
	private BB_LodoutData _lodoutData;
	public List<LastEquipItem> _lastEquip;
	
	private void Awake()
	{
		// Found once here, so SaveAll relies on a BB_LodoutData being present in the scene when
		// this object wakes.
		_lodoutData =  FindObjectOfType(typeof(BB_LodoutData)) as BB_LodoutData;
		foreach(LastEquipItem item in _lastEquip)
		{
			item.Load();
		}
	}
	/// <summary>
	/// Each slot only takes the current item's idx when the inventory owns it; otherwise, or when the
	/// loadout slot is empty, the previously remembered value is kept and saved again.
	/// </summary>
	public void SaveAll()
	{
		foreach(LastEquipItem item in _lastEquip)
		{
			// Looked up again on each pass; every case below that finds a filled slot calls
			// HaveItem on it.
			BlackBirdPlayerInventory inventory = FindObjectOfType(typeof(BlackBirdPlayerInventory)) as BlackBirdPlayerInventory;
			string idx = string.Empty;
			bool have = false;
			// Slot types with no matching case leave the entry untouched.
			switch(item.Type)
			{
				case ItemType.SHIP:
					if(_lodoutData.GetShip() == null) break;
					idx = _lodoutData.GetShip().GetComponent<BB_Item>().GetDBidx();
					have = inventory.HaveItem(idx);
					if(have) { item.SetValue(idx); }
				break;
				
				case ItemType.PRIMARYGUN:
					if(_lodoutData.GetPrimaryWeapon() == null) break;
					idx = _lodoutData.GetPrimaryWeapon().GetComponent<BB_Item>().GetDBidx();
					have = inventory.HaveItem(idx);
					if(have) { item.SetValue(idx); }
				break;

				case ItemType.SECONDARYGUN:
					if(_lodoutData.GetSecondaryWeapon() == null) break;
					idx = _lodoutData.GetSecondaryWeapon().GetComponent<BB_Item>().GetDBidx();
					have = inventory.HaveItem(idx);
					if(have) { item.SetValue(idx); }
				break;

				case ItemType.ABILITY:
					if(_lodoutData.GetAbility() == null) break;
					idx = _lodoutData.GetAbility().GetComponent<BB_Item>().GetDBidx();
					have = inventory.HaveItem(idx);
					if(have) { item.SetValue(idx); }
				break;

				case ItemType.COLOR:
					if(_lodoutData.GetMaterial() == null) break;
					idx = _lodoutData.GetMaterial().GetComponent<BB_Item>().GetDBidx();
					have = inventory.HaveItem(idx);
					if(have) { item.SetValue(idx); }
				break;
			}
		}
		foreach(LastEquipItem item in _lastEquip)
		{
			
			item.Save();
		}
	}
	public List<LastEquipItem> GetLastEquip()
	{
		return _lastEquip;
	}
	/// <summary>
	/// Returns true for an empty list too; a single entry with a non-empty _value makes it false.
	/// </summary>
	public bool CheckAllEmpty()
	{
		bool b = true;
		foreach(LastEquipItem item in GetLastEquip())
		{
			if(!string.IsNullOrEmpty(item._value))
			{
				b = false;
			}
		}
		return b;
	}
}
