/*
 * One marketplace tile bound to a BB_Item. LoadItemReference fills in the name and price and sets
 * the bought mark from the player's records. SelectMe toggles the selection frame, clearing the
 * other tiles through LoadOutMarketplace first so only one stays selected.
 */
using UnityEngine;

public class UIStoreItem : MonoBehaviour 
{
	public GameObject SelectorRect;
    public GameObject BuyedStatus;

	public BB_Item ItemReference;
	

	public UILabel  Item_NamwLabel;
	public UILabel  Item_CostLabel;

	public MeshRenderer Item_Icon;

   
    public bool _buyedStatus;

    void Start() 
    {
    }

    void Update()
    {
    }

	public void SelectMe(string status)
	{
		// Convert.ToBoolean accepts "true" or "false" in any letter case; any other text throws
		// FormatException.
		bool statusContainer = System.Convert.ToBoolean (status);

		if (statusContainer == true) {
			
			LoadOutMarketplace.instance.DeselectAll();
			LoadOutMarketplace.instance.SetSelected(gameObject);
		}

		SelectorRect.active =  statusContainer;

	}



	public  void SetItemName(string name)
    {
	Item_NamwLabel.text = name;
    }

	public void SetItemCost(int cost)
	{
		Item_CostLabel.text = cost.ToString();
	}

	public void LoadItemReference(BB_Item item)
	{
		ItemReference = item;

		SetItemName (ItemReference._name);
		SetItemCost (ItemReference._price);
        // Any positive FindBuyedItem result counts as bought.
        SetBuyedStatus((BB_PlayerInfo.instance.FindBuyedItem(item.GetDBidx()) > 0 ));

	}

	public BB_Item GetItemReference()
	{

		return ItemReference;
	}

    public void SetBuyedStatus(bool status)
    {
        _buyedStatus = status;
        BuyedStatus.active = status;
    }

    public bool GetBuyedStatus()
    {
        return _buyedStatus;
    }

}
