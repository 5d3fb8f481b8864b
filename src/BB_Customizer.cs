/*
 * Keeps the hangar loadout for the player's vehicle: the ship, primary weapon, secondary weapon,
 * colour and ability, each a GameObject carrying a BB_Item. Start copies the current picks from
 * BB_LodoutData. In the hangar, the first FixedUpdate after the profile is ready reapplies the
 * last saved equipment, read either from a comma-joined string of smx values held by BB_PlayerInfo
 * or from BB_LastEquipBehaviour, depending on GlobalSettings.DatabaseMode. Equip requests by
 * database id go through UseItemByDBX, which finds the item object and dispatches by its class
 * string to a Change*Logic method. Those methods update the Vehicle, store the pick in
 * BB_LodoutData and, when asked, persist it with SaveLastEquip. Methods such as OnBuyItem and
 * OnItemParsed request profile reloads, refresh the store and equip a just-bought item, while the
 * preview and pre-launch check methods restore or replace items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 * Handles the customizing of your player vehicle.
 * - Picking secondary and primary weapons from a set of weapons.
 *
 * <p>Information of care includes references to the currently loaded:
 * - Vehicle (craft).
 * - Primary weapon (gun).
 * - Secondary weapon (missiles).
 * - Ship material (skin). 
 *
**/

[AddComponentMenu("Black Bird/Game/BB_Customizer")]
public class BB_Customizer : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the most recently awakened customizer, so other scripts can reach it
    /// statically.
    /// </summary>
    public static BB_Customizer instance; 

    #region pool

    /// <summary>
    /// Per-slot storage of the last equipment; LoadLastEquip uses it outside GameSetted mode and
    /// SaveLastEquip uses it in Local mode.
    /// </summary>
    private BB_LastEquipBehaviour _lastEquipBehaviour;
    /// <summary>
    /// Found in the scene in Awake and may stay null, in which case the pre-launch checks still
    /// return false but show no dialog.
    /// </summary>
    private MainMenuUiMessageBox _messageBox;
    /// <summary>
    /// The player's owned items, read by ChangeToBestEquipment and asked per category whether the
    /// selected item is owned.
    /// </summary>
    private BlackBirdPlayerInventory _inventory; 
    /// <summary>
    /// When false, Start stops after copying the loadout references, FixedUpdate does nothing and
    /// SetPlaneCusimozeMode leaves the camera alone.
    /// </summary>
    public bool isHangar= true;
    
    
    /// <summary>
    /// Ship in the scene that shows each change; each Change*Logic skips the visual update when
    /// this is null but still records the pick in BB_LodoutData.
    /// </summary>
    public VehShip Vehicle;

    /// <summary>
    /// Current picks, filled in Start from BB_LodoutData; LoadFirsGameQuip equips these as the
    /// starting loadout and needs all five to be set.
    /// </summary>
    public GameObject Ship;
    public GameObject PrimaryWeapon;
    public GameObject SecondaryWeapon;
    public GameObject Ability;
    public GameObject ShipMaterial;
    public List<GameObject> CustomItems;

    /// <summary>
    /// Played for both ship and primary weapon changes; each sound is skipped when unassigned or
    /// when the change runs with useFx false.
    /// </summary>
    public AudioClip _ChangePrimarySound;
    public AudioClip _ChangeSecondarySound;
    public AudioClip _ColorPrimarySound;

    /// <summary>
    /// Captured from Vehicle in Awake, before any equip runs, and returned by the getters further
    /// down; both stay zero when Vehicle is unassigned.
    /// </summary>
    private Vector3 _defaultAircraftPosition = Vector3.zero;
    private Vector3 _defaultAircraftRotation = Vector3.zero;

    /// <summary>
    /// Database id of the item last sent to ItemBuy; OnItemParsed equips it once the refreshed
    /// profile is parsed and then clears it.
    /// </summary>
    public string lastItemBuyIdx;
    
    /// <summary>
    /// One-shot guard so FixedUpdate loads the last equipment only once.
    /// </summary>
    bool  vehicleLoaded = false;
    /// <summary>
    /// Set by OnFleetCreated so the next OnItemParsed forwards the fleet notification.
    /// </summary>
    bool  updateFleets = false;
    /// <summary>
    /// Database id of the item that was equipped before a preview; OnPreviewStop restores it.
    /// </summary>
    public string LastPewviewableItemIdx;
    /// <summary>
    /// Set by OnGetLeaders; until then every GetAllLeaders call sends a new request.
    /// </summary>
    bool  LeadersSeted = false;

    #endregion

    #region pool functions

    void  Awake ()
	{
        instance = this;

        if (Vehicle != null)
		{
			_defaultAircraftPosition = Vehicle.transform.position;
			_defaultAircraftRotation = Vehicle.transform.rotation.ToEuler();
		}

	    // Looked up on this same GameObject, so the component must sit next to the customizer for
	    // LoadLastEquip to work outside GameSetted mode.
	    _lastEquipBehaviour = GetComponent<BB_LastEquipBehaviour > ();
	    _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
	    _inventory = FindObjectOfType<BlackBirdPlayerInventory >();
	}

    void  Start ()
	{
        Debug.Log("Start");
        // Copies the selection BB_LodoutData already holds into the local fields; without it the
        // fields keep their Inspector values.
        if (BB_LodoutData.instance != null)
        {
            SetShip(BB_LodoutData.instance.GetShip());
            SetPrimaryWeapon(BB_LodoutData.instance.GetPrimaryWeapon());
            SetSecondaryWeapon(BB_LodoutData.instance.GetSecondaryWeapon());
            SetMaterial(BB_LodoutData.instance.GetMaterial());
            SetAbility(BB_LodoutData.instance.GetAbility());
        }
        else
        {
            Debug.Log("BB_LodoutData not Loaded");
        }

        if (!isHangar) return;

        Debug.Log("Start 2");
	    LodoutItems_Reload();
	    SetPlaneCusimozeMode();

	    // BB_PlayerInfo.instance must exist in the hangar; when it flags a reset, a fresh profile
	    // is requested if PhpVersionTest.I is present.
	    if (BB_PlayerInfo.instance._needToresetProfile)
	    {
	        if (PhpVersionTest.I != null)
	        {
                PhpVersionTest.I.GetProfile(string.Empty, true);
	        }
	    }
	}

    /// <summary>
    /// Returns the field that ends at separator number num, counting separators from zero, in the
    /// separator-wrapped string SaveLastEquip writes. Example: for ",ab,cd," and num 1, the comma
    /// at index 0 raises i to 1, and the comma at index 3 matches. The walk back over 'b' and 'a'
    /// gives j 2, and the result is Substring(1, 2), "ab". An empty list, num 0 or a num past the
    /// last separator gives an empty string.
    /// </summary>
    string GetEq(string eqlist, int num,string separator = ",")
    {
        int i = 0;
        int j = 0;
        string res = string.Empty;

        if (eqlist.Length > 0)
        {
            for (int c = 0; c < eqlist.Length; c++)
            {
                if (eqlist[c].ToString() == separator)
                {
                    if (i == num)
                    {
                        // Walks left from just before the matching separator, counting characters
                        // until the previous separator; j ends as the field length and c - j as
                        // its start.
                        int s = c - 1;

                        while (s > 0 && eqlist[s].ToString() != separator)
                        {
                            j++; s--;
                        }

                        res = eqlist.Substring(c - j, j);
                        break;
                    }

                    i++;
                }
            }
        }

        return res;
    }

    private void LodoutItems_Reload()
    {
    }

    void  FixedUpdate (){
	    if (!isHangar) return;

        // This is a one-shot load on the first physics tick after the server's profile has loaded,
        // which always comes after Start has set the references.
        if (!vehicleLoaded && (PhpVersionTest.I == null || PhpVersionTest.I.profile_loaded))
		{
			vehicleLoaded = true;
			LoadLastEquip ();
			// The slider's scroll view is regenerated only after the saved equipment has been
			// applied.
			MainMenuUiAircraftSliderMenu sliderMenu = FindObjectOfType<MainMenuUiAircraftSliderMenu>();
			if (sliderMenu != null) sliderMenu.GenerateScrollView();
		}
	}

    /// <summary>
    /// Re-equips the current Ship, PrimaryWeapon, SecondaryWeapon, Ability and ShipMaterial by
    /// their database ids, with no camera move or sound but with saving, so they become the stored
    /// starting loadout.
    /// </summary>
    private void LoadFirsGameQuip()
    {
        Debug.LogError("Load Fist");
        UseItemByDBX(Ship.GetComponent<BB_Item>().GetDBidx(),string.Empty, false, false, true);
        UseItemByDBX(PrimaryWeapon.GetComponent<BB_Item>().GetDBidx(), string.Empty, false, false, true);
        UseItemByDBX(SecondaryWeapon.GetComponent<BB_Item>().GetDBidx(), string.Empty, false, false, true);
        UseItemByDBX(Ability.GetComponent<BB_Item>().GetDBidx(), string.Empty, false, false, true);
        UseItemByDBX(ShipMaterial.GetComponent<BB_Item>().GetDBidx(), string.Empty, false, false, true);
    }
   
    /// <summary>
    /// Restores saved equipment. In GameSetted mode it reads the comma-joined smx string from
    /// BB_PlayerInfo; any other mode reads BB_LastEquipBehaviour. With nothing stored it falls back
    /// to LoadFirsGameQuip, and the local path then saves all slots so the next load finds them.
    /// </summary>
    public void LoadLastEquip()
    {
        if (GlobalSettings.DatabaseMode == DatabaseMode.GameSetted)
        {
            if (BB_PlayerInfo.instance == null)
            {
                LoadFirsGameQuip();
            }
            else
            {
                string smx = BB_PlayerInfo.instance.GetLastEquip();

                if (string.IsNullOrEmpty(smx))
                {
                    LoadFirsGameQuip();
                }
                else
                {
                    // Passing "noDbx" as idx leaves matching to the smx field. Indices 1 to 5 give
                    // ship, primary, secondary, material and ability in the order SaveLastEquip
                    // wrote them; the ship goes first because ChangeShipLogic reapplies the
                    // current colour, which the material step then replaces.
                    UseItemByDBX("noDbx", GetEq(smx, 1), false, false, true);
                    UseItemByDBX("noDbx", GetEq(smx, 2), false, false, true);
                    UseItemByDBX("noDbx", GetEq(smx, 3), false, false, true);
                    UseItemByDBX("noDbx", GetEq(smx, 4), false, false, true);
                    UseItemByDBX("noDbx", GetEq(smx, 5), false, false, true);
                }
            }
        }
        else
        {
            if (_lastEquipBehaviour.CheckAllEmpty())
            {
                LoadFirsGameQuip();
                _lastEquipBehaviour.SaveAll();
            }
            else
            {
                // Each stored value is a database id. Restoring passes save false so the load does
                // not write the slots back, and an empty value throws and leaves the later slots
                // unapplied.
                foreach (var s in _lastEquipBehaviour.GetLastEquip())
                {
                    string item = s._value;
                    if (string.IsNullOrEmpty(item)) throw new NullReferenceException("Equip is null: " + s.Type);
                    UseItemByDBX(item, string.Empty, false, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Reads the smx value that SaveLastEquip puts into the equipment string.
    /// </summary>
    private string GetItemDBsmxFromGO(GameObject item)
    {
        {
            return item.GetComponent<BB_Item>().GetDBsmx();
        }
    }

    /// <summary>
    /// Local mode saves per slot through BB_LastEquipBehaviour. Other modes build
    /// ",ship,primary,secondary,material,ability," from the BB_LodoutData picks so that GetEq
    /// indices 1 to 5 read them back; smx values s, p, q, m, a give ",s,p,q,m,a,". The string goes
    /// to BB_PlayerInfo and PhpVersionTest.I, and in GameSetted mode also into
    /// Kostyl.profile_from_json.
    /// </summary>
    public void  SaveLastEquip (){
        if (GlobalSettings.DatabaseMode == DatabaseMode.Local)
        {
            if (_lastEquipBehaviour != null) _lastEquipBehaviour.SaveAll();
        }
        else
        {
            string divider = ",";
            string res = string.Empty;
    
            res +=
                divider + GetItemDBsmxFromGO(BB_LodoutData.instance.GetShip()) + divider +
                GetItemDBsmxFromGO(BB_LodoutData.instance.GetPrimaryWeapon()) + divider +
                GetItemDBsmxFromGO(BB_LodoutData.instance.GetSecondaryWeapon()) + divider +
                GetItemDBsmxFromGO(BB_LodoutData.instance.GetMaterial()) + divider + 
                GetItemDBsmxFromGO(BB_LodoutData.instance.GetAbility()) + divider;
            
            BB_PlayerInfo.instance.SetLastEquip(res);
            PhpVersionTest.I.SetSMX(res);

            if (GlobalSettings.DatabaseMode == DatabaseMode.GameSetted)
            {
                Kostyl.profile_from_json.smx = res;
            }
        }

    
    }

    /// <summary>
    /// Equips with sound and saving and skipBuyed false; ChangePrimary, ChangeSecondary,
    /// ChangeColor and ChangeAbility wrap their Logic methods the same way.
    /// </summary>
    public  bool ChangeShip(string c){
       return ChangeShipLogic(c,true, false,true);
    }

    /// <summary>
    /// Finds the lodout item whose GameObject name equals c and makes it the ship. Unlike the other
    /// Change*Logic methods, it checks neither the item class nor whether the object is active.
    /// Returns false when no name matches.
    /// </summary>
    public bool ChangeShipLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true){
		
	    foreach (var o in BB_LodoutData.instance.Items)
	    {
	       var sharedItem = o.gameObject;
	        
	        if (sharedItem.GetComponent<BB_Item>() != null&&sharedItem.name == c){
				if (Vehicle!=null) 
				{
					Vehicle.Vehicle_ChangeShip(sharedItem, c);	
				}
				// Stored in BB_LodoutData before SaveLastEquip runs, because SaveLastEquip reads
				// the picks from there.
				BB_LodoutData.instance.SaveShip(sharedItem);

                if (useFx && _ChangePrimarySound != null)
                {
                    BB_AudioSys.instance.Play(_ChangePrimarySound, Camera.main.transform, 0.5f, 1, true);
                }
				
				LodoutItems_Reload();
				if (save) SaveLastEquip ();
				
                Utilities.Collec ();
                // The current colour is reapplied to the new ship silently; when save is true this
                // saves the loadout a second time.
                var color = BB_LodoutData.instance.GetColor();
                if (color != null) ChangeColorLogic(color.GetComponent<BB_Item>().name, false, skipBuyed, save);

                return true;
            }
			
		}
		
		return false;
	}
	
	/// <summary>
	/// Asks the item whether it fits the ship that BB_LodoutData currently holds.
	/// </summary>
	private bool CheckSupportItem(GameObject CurItem){
		return CurItem.GetComponent<BB_Item>().ShipSupport (BB_LodoutData.instance.GetShip ());
	}

    public  bool ChangePrimary(string c)
	{
	    return ChangePrimaryLogic(c,true, false, true);
    }

	/// <summary>
	/// Equips the primary weapon named c. Only an item of class "PrimaryWeapon" whose GameObject is
	/// inactive in the hierarchy qualifies, so an active match is passed over and the method
	/// returns false if no other item qualifies.
	/// </summary>
	public bool ChangePrimaryLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
	{
	    foreach (var o in BB_LodoutData.instance.Items)
	    {
	       var sharedItem = o.gameObject;
	        
	        if (sharedItem.GetComponent<BB_Item>() != null&&sharedItem.GetComponent<BB_Item>().GetClass ()=="PrimaryWeapon")
            {
            	var item = sharedItem.GetComponent<BB_Item>();
            	if (!item.gameObject.activeInHierarchy&&sharedItem.name==c){
					if (Vehicle!=null) Vehicle.Vehicle_ChangePrimaryWeapon(sharedItem,1);		
					BB_LodoutData.instance.SavePrimaryWeapon(sharedItem);

	                if (useFx && _ChangePrimarySound != null)
	                {
	                    BB_AudioSys.instance.Play(_ChangePrimarySound, Camera.main.transform, 0.5f, 1, true);
	                }

                    if (save) SaveLastEquip();
					
					return true;
				}
			}
		}
		return false;
	}
	
	public bool ChangeSecondary(string c){
       return ChangeSecondaryLogic(c,true, false,true);
    }

	/// <summary>
	/// Same rules as ChangePrimaryLogic for class "SecondaryWeapon", with its own sound.
	/// </summary>
	public bool ChangeSecondaryLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
	{
	    foreach (var o in BB_LodoutData.instance.Items)
	    {
	       var sharedItem = o.gameObject;
	        
	        if (sharedItem.GetComponent<BB_Item>() != null && sharedItem.GetComponent<BB_Item>().GetClass() == "SecondaryWeapon")
	        {
	            var item = sharedItem.GetComponent<BB_Item>();
	            if (!item.gameObject.activeInHierarchy && sharedItem.name == c)
	            {
	                if (Vehicle != null) Vehicle.Vehicle_ChangeSecondaryWeapon(sharedItem, 1);
					BB_LodoutData.instance.SaveSecondaryWeapon(sharedItem);
                    if (useFx && _ChangeSecondarySound != null)
	                {
	                    BB_AudioSys.instance.Play(_ChangeSecondarySound, Camera.main.transform, 0.5f, 1, true);
	                }

	                if (save) SaveLastEquip();
	                return true;
	            }
	        }
	    }
		return false;
	}
	
	public  bool ChangeColor(string c){
        return ChangeColorLogic(c,true, false,true);
    }

	/// <summary>
	/// Same matching as the weapons for class "Color"; the vehicle receives the item's database id
	/// rather than the object, and the loadout is saved before Utilities.Collec runs.
	/// </summary>
	public bool ChangeColorLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
	{
	    foreach (var o in BB_LodoutData.instance.Items)
	    {
	       var sharedItem = o.gameObject;

	        if (sharedItem.GetComponent<BB_Item>() != null&&sharedItem.GetComponent<BB_Item>().GetClass ()=="Color") {
				var item=sharedItem.GetComponent<BB_Item>();
				if (!item.gameObject.activeInHierarchy&&sharedItem.name == c){
					if (Vehicle != null) Vehicle.Vehicle_ChangeMaterial_MP(item.GetDBidx(), null);
					BB_LodoutData.instance.SaveMaterial(sharedItem);
				    if (useFx && _ColorPrimarySound != null)
				    {
				        BB_AudioSys.instance.Play(_ColorPrimarySound, Camera.main.transform, 0.6f, 1, true);
				    }

					if (save) SaveLastEquip();
					Utilities.Collec();
					return true;
				}
				
			}
		}
		return false;
	}

	public bool ChangeAbility(string c){
		
        return ChangeAbilityLogic(c,true, false,true);

	}
	
	/// <summary>
	/// Equips the ability named c by passing its name to the vehicle. With useFx, the vehicle also
	/// triggers the ability at once in place of a sound, and nothing happens there when Vehicle is
	/// null.
	/// </summary>
	public bool ChangeAbilityLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
	{
		
	    foreach (var o in BB_LodoutData.instance.Items)
	    {
	       var sharedItem = o.gameObject;
	        
	        if (sharedItem.GetComponent<BB_Item>() == null || sharedItem.GetComponent<BB_Item>().GetClass () != "Ability")
	            continue;

            var item = sharedItem.GetComponent<BB_Item>();
            if (!item.gameObject.activeInHierarchy&&sharedItem.name==c){
				if (Vehicle!=null)
				{
					Vehicle.Vehicle_ChangeAbility_MP(sharedItem.name,null);
				    if (useFx)
				    {
				        Vehicle.Vehicle_UseAbility_MP(sharedItem.name, null);
				    }
				}
				
				BB_LodoutData.instance.SaveAbility(sharedItem);
				if (save) SaveLastEquip ();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Sets the standard look, only in the hangar and only when a lodout camera exists.
	/// </summary>
	public void  SetPlaneCusimozeMode (){
	    if (!isHangar) return;
        if (BB_LodoutCamera.instance != null)
		BB_LodoutCamera.instance.SetCameraLookMode (BB_LodoutCamera.LOOK_STD);
	}
	
    /// <summary>
    /// The secondary and plane modes tolerate a missing camera; the primary, ability and colour
    /// modes below expect BB_LodoutCamera.instance to exist.
    /// </summary>
    public void  SetSecondaryWeaponsCusimozeMode (){
	    
        if (BB_LodoutCamera.instance != null)
		BB_LodoutCamera.instance.SetCameraLookMode (BB_LodoutCamera.LOOK_MISSILES);
	}
	
    public void  SetPrimaryWeaponCusimozeMode (){
	    
        BB_LodoutCamera.instance.SetCameraLookMode (BB_LodoutCamera.LOOK_GUNS);
	}
	
    /// <summary>
    /// Ability and colour share the decal view.
    /// </summary>
    public void  SetAbilityCusimozeMode (){
	    
        BB_LodoutCamera.instance.SetCameraLookMode (BB_LodoutCamera.LOOK_DECALS);
	}
	
    public void  SetColorCusimozeMode (){
	    
        BB_LodoutCamera.instance.SetCameraLookMode (BB_LodoutCamera.LOOK_DECALS);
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
    /// These setters only replace references; they do not touch the vehicle or BB_LodoutData.
    /// </summary>
    public void  SetShip (GameObject w){Ship=w;}
	
    public void  SetPrimaryWeapon (GameObject w){PrimaryWeapon=w;}
	
    public void  SetSecondaryWeapon (GameObject w){SecondaryWeapon=w;}
	
    public void  SetMaterial (GameObject w){ShipMaterial=w;}
	
    public void  SetAbility (GameObject w){Ability=w;}
	
	/// <summary>
	/// Matches by GameObject name, not by class: returns the first lodout item with a BB_Item whose
	/// name equals name, or null.
	/// </summary>
	public GameObject GetItemFromClass(string name){
		foreach (var o in BB_LodoutData.instance.Items) {
		    var t = o.gameObject;
			if (t.GetComponent<BB_Item>()!=null && t.name==name) return t;
		}
		return null;
	}
	
    /// <summary>
    /// Refreshes the store table if one exists and re-points the upgrades panel at its current item
    /// class so it redraws.
    /// </summary>
    public  void  MarketItems_Reload (){
        if (BB_UIStore.instance != null) BB_UIStore.instance.UpdateTable();
        UIUpgrades upgrades = FindObjectOfType<UIUpgrades>();
        if (upgrades != null && upgrades.itemClass != null) upgrades.SetUpgradeTo(upgrades.itemClass.name);
    }



    /// <summary>
    /// Remembers the id before sending the purchase so OnItemParsed can equip the item once the new
    /// profile is parsed.
    /// </summary>
    public void  ItemBuy ( string itemIdx = "item_h_m201",int price = 0 ,int priceGold = 0 ,int cnt = 1 ){
        lastItemBuyIdx = itemIdx;
        PhpVersionTest.I.BuyItem (itemIdx,price,priceGold,cnt);
	}

    /// <summary>
    /// The flag makes the next OnItemParsed notify the fleet system after the profile reload
    /// started here.
    /// </summary>
    public void OnFleetCreated()
    {
        updateFleets = true;
        PhpVersionTest.I.GetProfile(string.Empty, true);
    }

    public void  OnBuyItem ()
	{
        Debug.Log("OnBuyItem: ");
        PhpVersionTest.I.GetProfile(string.Empty, true);
    }

	public Vector3 GetDefaultAircraftPosition()
	{
		return _defaultAircraftPosition;
	}

	public Vector3 GetDefaultAircraftRotation()
	{
		return _defaultAircraftRotation;
	}

	/// <summary>
	/// Forwards a pending fleet notice and refreshes the store and upgrades. It then equips the
	/// last bought item with camera and saving and clears it. Finally it lets BB_PlayerInfo check
	/// operations and reset the main UI, and ends an active request operator.
	/// </summary>
	public void  OnItemParsed (){

	    if (updateFleets)
	    {
	        BB_FleetSystem.instance.SendMessage("OnFleetCreated");
	        updateFleets=false;
	    }
	    MarketItems_Reload ();
        LodoutItems_Reload ();

        if (lastItemBuyIdx != string.Empty)
	    {
	        UseItemByDBX(lastItemBuyIdx, string.Empty, true, false, true);
            lastItemBuyIdx = string.Empty;
            Debug.Log("TES REPARSED");
	    }
	    BB_PlayerInfo.instance.CheckOperation();
	    BB_PlayerInfo.instance.ResetMainUI();
	    if (BB_RequestOperator.instance != null && BB_RequestOperator.instance.GetActivateStatus()) BB_RequestOperator.instance.EndOperator();
    }

    /// <summary>
    /// Expects Vehicle to be assigned.
    /// </summary>
    public void  UpdateUpgrades ()
    {
        Vehicle.Vehicle_UpdateUpgrade();
    }

    public void SetLastItemDbx(string idx)
    {
        lastItemBuyIdx = idx;
    }

	/// <summary>
	/// Scans every loaded GameObject, inactive ones included, for a BB_Item whose database id
	/// equals idx or whose smx equals smx. The first match that is inactive in the hierarchy is
	/// dispatched by class and the scan ends, whether or not the change succeeded; active matches
	/// are passed over. useCamera drives both the sound and the camera mode.
	/// </summary>
	public void UseItemByDBX(string idx, string smx ="",bool useCamera = true, bool skipBuyed = false, bool save = true){
        foreach (var o in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            GameObject item = ((GameObject)o);
            if (item.GetComponent<BB_Item>() != null)
            {
               BB_Item cmp = item.GetComponent<BB_Item>();
               if(cmp.GetDBidx() == idx || cmp.GetDBsmx() == smx)
               {
                    if (!cmp.gameObject.activeInHierarchy)
                    {
                        // The Change*Logic call sits inside the condition, so it runs only for the
                        // matching class, and the camera mode needs both its success and
                        // useCamera.
                        if (cmp.GetClass() == "Ship" && ChangeShipLogic(item.name, useCamera, skipBuyed, save) && useCamera)
                        {
                            SetPlaneCusimozeMode();
                        }
                        else if (cmp.GetClass() == "PrimaryWeapon" && ChangePrimaryLogic(item.name, useCamera, skipBuyed, save) && useCamera)
                        {
                            SetPrimaryWeaponCusimozeMode();
                        }
                        else if (cmp.GetClass() == "SecondaryWeapon" && ChangeSecondaryLogic(item.name, useCamera, skipBuyed, save) && useCamera)
                        {
                            SetSecondaryWeaponsCusimozeMode();
                        }
                        else if (cmp.GetClass() == "Color" && ChangeColorLogic(item.name, useCamera, skipBuyed, save) && useCamera)
                        {
                            SetColorCusimozeMode();
                        }
                        else if (cmp.GetClass() == "Ability" && ChangeAbilityLogic(item.name, useCamera, skipBuyed, save) && useCamera)
                        {
                            SetAbilityCusimozeMode();
                        }
                        return;
                    }
               }
            }
        }
    }

	public void  OnPreviewStart (){
	}

	/// <summary>
	/// If a preview saved an id, it is re-equipped with camera and saving and then forgotten, so a
	/// second stop does nothing.
	/// </summary>
	public void  OnPreviewStop (){
        if (GetLastPreviewable() != string.Empty)
        {
            UseItemByDBX(LastPewviewableItemIdx, string.Empty, true, false, true);
            LastPewviewableItemIdx = string.Empty;
        }
    }

	/// <summary>
	/// Before equipping the previewed item, records the id of whatever BB_LodoutData holds for the
	/// same class, found by matching the previewed item's database id among all loaded objects.
	/// </summary>
	public void  PreviewItem (string idx, string smx) {
        foreach (var o in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            GameObject item = ((GameObject)o);
            if (item.GetComponent<BB_Item>() != null)
            {
                BB_Item cmp = item.GetComponent<BB_Item>();
                if (cmp.GetDBidx() == idx)
                {
                    // The classes are exclusive, so at most one branch runs for each matching
                    // object.
                    if (cmp.GetClass() == "Ship")
                    {
                        LastPewviewableItemIdx = BB_LodoutData.instance.GetShip().GetComponent<BB_Item>().GetDBidx();
                    }
                    if (cmp.GetClass() == "PrimaryWeapon")
                    {
                        LastPewviewableItemIdx = BB_LodoutData.instance.GetPrimaryWeapon().GetComponent<BB_Item>().GetDBidx();
                    }
                    if (cmp.GetClass() == "SecondaryWeapon")
                    {
                        LastPewviewableItemIdx = BB_LodoutData.instance.GetSecondaryWeapon().GetComponent<BB_Item>().GetDBidx();
                    }
                    if (cmp.GetClass() == "Color")
                    {
                        LastPewviewableItemIdx = BB_LodoutData.instance.GetMaterial().GetComponent<BB_Item>().GetDBidx();
                    }
                    if (cmp.GetClass() == "Ability")
                    {
                        LastPewviewableItemIdx = BB_LodoutData.instance.GetAbility().GetComponent<BB_Item>().GetDBidx();
                    }
                }
            }
        }

        Debug.Log("Preview Process: Saved Last: " + LastPewviewableItemIdx);

        // skipBuyed is true here, and the preview goes through the normal equip path without
        // saving.
        UseItemByDBX(idx,smx, true,true,false);
		// Expects the lodout camera to exist and switches it to rotate mode for the preview.
		BB_LodoutCamera.instance.SetCustomizeRotateMode (true);
	}

    public string GetLastPreviewable()
    {
        return LastPewviewableItemIdx;
    }

    /// <summary>
    /// Requests leaders until OnGetLeaders has run once; after that, calls go straight to
    /// OnGetLeaders.
    /// </summary>
    public void  GetAllLeaders (){
	    if (!LeadersSeted)
	    {
	        PhpVersionTest.I.GetLeads();
	    }
        else
        {
            OnGetLeaders();
        }
	}

    public void  OnGetLeaders (){
        LeadersSeted = true;
	}

	public void  OnNameChanged ()
	{
	    // Loads build scene 0, discarding this scene's state.
	    Application.LoadLevel(0);
    }

    public void OnPremiumGeted()
    {
        PhpVersionTest.I.GetProfile(string.Empty,true);
    }

    /// <summary>
    /// Returns true when BB_LodoutData allows a battle. Otherwise it shows a choice dialog whose
    /// accept swaps in owned equipment and starts the game, and it returns false even when no
    /// dialog is available.
    /// </summary>
    public bool CheckPlayerInventory()
    {
        if (BB_LodoutData.instance.CanStartBattle()) return true;

        if (_messageBox != null)
        {
            _messageBox.ShowMessageBox("提示", "该装备暂未解锁，请选择已拥有的战机",
                MainMenuUiMessageBoxType.MessageChoose, OnAcceptRemoveAllUnhaveItems, null);
        }
        return false;
    }

    /// <summary>
    /// Without a VehShip in the scene the aircraft counts as ready; otherwise its fuel decides, and
    /// a ship that is not ready gets a dialog offering quick refuelling.
    /// </summary>
    public bool CheckPlayerAircraft()
    {
        bool aircraftReady = true;

        VehShip ship = FindObjectOfType<VehShip>();
        if (ship != null) aircraftReady = ship._ship.Fuel.IsReadyForLaunch();

        if (!aircraftReady)
        {
            if (_messageBox != null)
            {
                _messageBox.ShowMessageBox("燃料警告", "燃料不足",
                    MainMenuUiMessageBoxType.MessageChoose, OnAcceptFuelFast, null);
            }
            return false;
        }

        return true;
    }

    private void OnAcceptRemoveAllUnhaveItems()
    {
        ChangeToBestEquipment();

        MainMenuUiPlayerPanelBehaviour panel = FindObjectOfType<MainMenuUiPlayerPanelBehaviour>();
        if (panel != null) panel.PlayGame();
    }

    /// <summary>
    /// Re-checks equipment first; if that check fails, CheckPlayerInventory shows its own dialog
    /// and no refuel happens.
    /// </summary>
    private void OnAcceptFuelFast()
    {
        if (CheckPlayerInventory())
        {
            MainMenuUiAircraftFuel _MainMenuUiAircraftFuel = FindObjectOfType<MainMenuUiAircraftFuel>();
            if (_MainMenuUiAircraftFuel != null) _MainMenuUiAircraftFuel.OnCallRefuelNow();
            MainMenuUiPlayerPanelBehaviour panel = FindObjectOfType<MainMenuUiPlayerPanelBehaviour>();
            if (panel != null) panel.PlayGame();
        }
    }

    /// <summary>
    /// Turns inventory entries into lodout BB_Items, skipping empty ids and ids BB_LodoutData
    /// cannot resolve, and throws if none remain. Each category is then handled in the order ship,
    /// primary, secondary, ability, colour.
    /// </summary>
    public void ChangeToBestEquipment()
    {
        List<InventoryItem> allItems = _inventory.GetAllPlayerItems();

        #region Shared
        var lodout = BB_LodoutData.instance;
        List<BB_Item> _allItems = new List<BB_Item>();
        foreach (var item in allItems)
        {
            if (string.IsNullOrEmpty(item._id)) continue;

            GameObject go = lodout.GetItemById(item._id);
            if (go != null)
            {
                var bbItem = go.GetComponent<BB_Item>();
                if (bbItem != null) _allItems.Add(bbItem);
            }
        }

        if (_allItems.Count == 0) throw new NullReferenceException("Mo items matches ships");
        #endregion

        UseBestItemFromListByCategory(_allItems, ItemClass.SHIP);
        UseBestItemFromListByCategory(_allItems, ItemClass.PRIMARYWEAPON);
        UseBestItemFromListByCategory(_allItems, ItemClass.SECONDARYWEAPON);
        UseBestItemFromListByCategory(_allItems, ItemClass.ABILITY);
        UseBestItemFromListByCategory(_allItems, ItemClass.COLOR);
    }

    /// <summary>
    /// Acts only when the currently selected item of the category is not owned. It then takes the
    /// costliest owned item of that category; owned ships costing 100 and 250 give the one costing
    /// 250.
    /// </summary>
    private void UseBestItemFromListByCategory(List<BB_Item> _allItems,ItemClass category = ItemClass.SHIP)
    {
        var sliderMenu = FindObjectOfType<MainMenuUiAircraftSliderMenu>();
        var lodout = BB_LodoutData.instance;
        GameObject curItem = null;
        switch (category)
        {
            case ItemClass.SHIP: curItem = lodout.GetShip();
                break;
            case ItemClass.PRIMARYWEAPON: curItem = lodout.GetPrimaryWeapon();
                break;
            case ItemClass.SECONDARYWEAPON: curItem = lodout.GetSecondaryWeapon();
                break;
            case ItemClass.ABILITY: curItem = lodout.GetAbility();
                break;
            case ItemClass.COLOR: curItem = lodout.GetColor();
                break;
            default:break;
        }

        // The default case leaves curItem null, so a category outside the five throws here, as
        // does an empty slot.
        if (curItem == null)throw new NullReferenceException("No selected item"); 

        if (!_inventory.HaveItem(curItem.GetComponent<BB_Item>().GetDBidx()))
        {
            List<BB_Item> sortedListByType =
                _allItems.Where(go => go._itemClass == category).ToList();


            var selectedInSlider = false;

            // Ascending sort by cost and then Last picks the most expensive owned item; every item
            // needs a CurrencyOffer. When nothing of this category is owned the category is left as
            // it is.
            BB_Item item =
                sortedListByType.OrderBy(go => go.GetComponent<CurrencyOffer>().GetCostMagnitude()).ToList().LastOrDefault();
            if (item == null) return;

            // When the slider shows this category, the replacement is selected through the slider
            // instead of being equipped directly.
            if (sliderMenu != null && sliderMenu.SortCategory == category)
            {
                sliderMenu.SelectScrollViewitem(sliderMenu.GetScrollViewWithItem(item));
                selectedInSlider = true;
            }

            if (!selectedInSlider)
            {
                // Direct equip with default arguments, so the camera moves and the loadout is
                // saved.
                UseItemByDBX(item.GetComponent<BB_Item>().GetDBidx());
            }
        }
    }

    #endregion
}
