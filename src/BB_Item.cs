/*
 * Holds the editor-set data of one shop item (names, prices, level requirement, store flags and
 * icon) and hands it out through plain getters. The only derived answers are the icon, which
 * camouflage items take from a sibling component, and the upgrade flag, which also needs store
 * availability.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Game/BB_Item")]
public class BB_Item : MonoBehaviour
{
	public ItemClass _itemClass;
	[HeaderAttribute("Text")]
	public string _name = "ItemName";
	public string _displayName;
    public string _description = "<Item Description>";
	public string _class = "Class";
	
    [HeaderAttribute("Uniques tupe")]
    public ItemUniqueType _unique;
	public NationType _nation = NationType.AMERICAN;
	
	[HeaderAttribute("Icon")]
	public Sprite _icon;
	public string _dBidx = "idx";
	public string _dBsmx = "smx";
	
	public int _price = 1000;
	public int _priceGold;
	
	public int _reqLevel = 0;
	
	public int _buyCount = 1;
	
	public bool _enbleInStore = true;
	public bool _canUpgrade = true;
    public bool _previewable = true;   
	
	public bool _hidden = false;
	public bool _hiddenEffect = false;	
	
	public bool _autoCalculateGoldPrice = true;
	
	public string GetItemName()
	{
		return _name;
	}
	public string GetItemDesc()
	{
		return _description;
	}
	public int GetItemPrice()
	{
		return _price;
	}
	public int GetItemPriceGold()
	{
		return _priceGold;
	}
	public int GetItemReqLevel()
	{
		return _reqLevel;
	}
	public bool GetStoreStatus()
	{
		return _enbleInStore;
	}
	/// <summary>
	/// For ItemClass.COLOR the icon comes from the ItemShipCamouflage component on the same object,
	/// which must then exist; every other class returns _icon as set.
	/// </summary>
	public Sprite GetIcon()
	{
		Sprite spr = _icon;		
		if(_itemClass == ItemClass.COLOR)
		{
			spr = this.GetComponent<ItemShipCamouflage>().CamoIcon;
		}
		return spr;
	}
	public string GetDBidx()
	{
		return _dBidx;
	}
	public string GetDBsmx()
	{
		return _dBsmx;
	}
	public int GetBuyCount()
	{
		return _buyCount;
	}
	public string GetClass()
	{
		return _class;
	}
	/// <summary>
	/// Every item fits every ship.
	/// </summary>
	public bool ShipSupport(GameObject Ship)
	{
		return true;
	}
    public void SetCanUpgrade(bool Is)
    {
        _canUpgrade = Is;
    }
	/// <summary>
	/// True only when both _canUpgrade and _enbleInStore are set, so an item kept out of the store
	/// reports false even after SetCanUpgrade(true).
	/// </summary>
	public bool GetCanUpgrade()
	{
        if (_canUpgrade)
        {
            if (_enbleInStore)
            {
                return true;
            }
        }
        return false;
	}
	public bool GetHidenStatus()
	{
		return _hidden;
	}
    public bool GetPreviewStatus()
    {
        return _previewable;
    }
	
	public string GetDisplayName()
	{
		return _displayName;
	}
}
