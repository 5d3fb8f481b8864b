/*
 * Keeps the player's chosen ship, weapons, ability and ship material in one object that survives
 * scene loads, and checks them against the player inventory before battle. It also serves as the
 * catalog of item prefabs, which can be looked up by database idx or by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class BB_LodoutData : MonoBehaviour {


	
	public static BB_LodoutData instance;
	private BlackBirdPlayerInventory _inventory;
	public GameObject Ship;
	public GameObject PrimaryWeapon;
	public GameObject SecondaryWeapon;
	public GameObject Ability;
	public GameObject ShipMaterial;

    [HeaderAttribute("Camouflages")]
    public Camouflage DefaultCamouflage;

    public GameObject [] Items;

	public List<GameObject> Consumables;
    
	void Awake () 
	{
		// A later copy destroys its own GameObject, so the first instance and its chosen loadout
		// stay.
		if(instance !=null)
		{
			Destroy(this.gameObject);	
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
	void Start()
	{
		FindInventory();
	}
	void FindInventory()
	{
		// After a scene change, a destroyed inventory compares equal to null in Unity, so
		// OnLevelWasLoaded can find the new one.
		if(_inventory == null)
		{
			_inventory =  FindObjectOfType(typeof(BlackBirdPlayerInventory)) as BlackBirdPlayerInventory;
		}
	}
	void OnLevelWasLoaded(int level)
	{
		FindInventory();
		Utilities.Collec();
	}
	
	
	
	public GameObject GetShip()
	{
		return Ship;
	}
	public GameObject GetPrimaryWeapon()
	{
		return PrimaryWeapon;
	}
	public GameObject GetSecondaryWeapon()
	{
		return SecondaryWeapon;
	}
	public GameObject GetMaterial()
	{
		return ShipMaterial;

	}
	public GameObject GetAbility()
	{
		return Ability;
	}
	/// <summary>
	/// Same field as GetMaterial.
	/// </summary>
	public GameObject GetColor()
	{
		return ShipMaterial;
	}
	
	
	public void SaveShip(GameObject w)
	{
		Ship = w;
	}
	public void SavePrimaryWeapon(GameObject w)
	{
		PrimaryWeapon = w;
	}
	public void SaveSecondaryWeapon(GameObject w)
	{
		SecondaryWeapon = w;
	}
	public void SaveMaterial(GameObject w)
	{
		ShipMaterial = w;
	}
	public void SaveAbility(GameObject w)
	{
		Ability = w;
	}
	
	/// <summary>
	/// Empty slots are skipped, so a loadout with nothing chosen passes. Every filled slot must be
	/// owned, and all five are checked even after one fails.
	/// </summary>
	public bool CanStartBattle()
	{
		bool all = true;
		if(Ship != null )
		{
			if(!ChekForAllowed(Ship))
			{
				all = false;	
			}	
		}
		if(PrimaryWeapon != null)
		{
			if(!ChekForAllowed(PrimaryWeapon))
			{
				all = false;	
			}	
		}
		if(SecondaryWeapon != null)
		{
			if(!ChekForAllowed(SecondaryWeapon))
			{
				all = false;	
			}	
		}
		if(Ability != null)
		{
			if(!ChekForAllowed(Ability))
			{
				all = false;	
			}	
		}
		if(ShipMaterial != null)
		{
			if(!ChekForAllowed(ShipMaterial))
			{
				all = false;	
			}	
		}
		return all;
	}
	public bool ChekForAllowed( GameObject item)
	{
		BB_Item itm = item.GetComponent<BB_Item>();
		if(_inventory.HaveItem(itm.GetDBidx()))
		{
			return true;	
		}
		return false;
	}

	
	/// <summary>
	/// Returns the first prefab in Items whose BB_Item idx matches, or null; GetItemByName compares
	/// _name, not the display name.
	/// </summary>
	public GameObject GetItemById(string id)
	{
		foreach(GameObject g in Items)
		{
			if(g.GetComponent<BB_Item>().GetDBidx() == id)
			{
				return g;	
			}
		}
		return null;	
	}
	public GameObject GetItemByName(string id)
	{
		foreach(GameObject g in Items)
		{
			if(g.GetComponent<BB_Item>()._name == id)
			{
				return g;	
			}
		}
		return null;	
	}
}
