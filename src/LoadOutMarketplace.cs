/*
 * Store screen for the loadout. AddItemToMarket clones an item prefab under the grid and records
 * it in StoryItems. SetSelected fills the detail labels and shows or hides the buttons based on
 * purchase status, funds and level. BuyItem passes the selected item's data to BB_Customizer. Only
 * one instance is reachable through the static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadOutMarketplace : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so the last marketplace to wake replaces any earlier one.
	/// </summary>
	public static LoadOutMarketplace instance;
	public UIGrid StoryGrid;
	public GameObject ItemReference;
	
	public GameObject BuyButton;
	public GameObject DonateButton;
	public GameObject UpgradeButton;
	public GameObject ParamsButton;
	
	public GameObject PriceGold;
	public GameObject PriceMoney;
	
	public GameObject OKMoneyLabel;
	public GameObject NoMoneyLabel;
	
	public MeshRenderer BigIco;
	
	public List<GameObject> StoryItems;
	public GameObject SelectedItem;
	
	public UILabel Item_NamwLabel;
	public UILabel Item_DescLabel;
	public UILabel Item_CostMoneyLabel;
	public UILabel Item_CostGoldLabel;
	
	void Awake() {
		instance = this;	
	}
	
	void Start () {
		// Buying stays hidden until an item is selected.
		BuyButton.active = false;
	}
	
	public void DeselectAll(){
		foreach(GameObject go in StoryItems){
			// SelectMe takes the string "false", not a bool.
			go.GetComponent<UIStoreItem>().SelectMe("false");
		}
		BuyButton.active = false;
	}
	
	private void ClearItemParametr(){
		Item_NamwLabel.text = string.Empty;
        Item_CostMoneyLabel.text = string.Empty;
        Item_CostGoldLabel.text = string.Empty;
        Item_DescLabel.text = string.Empty;
		SelectedItem = null;
	}
	
	public void SetSelected(GameObject selected){
		SelectedItem = selected;
		
		UIStoreItem storeItem = SelectedItem.GetComponent<UIStoreItem>();
		Item_NamwLabel.text = storeItem.GetItemReference().GetItemName();
        Item_CostMoneyLabel.text = storeItem.GetItemReference()._price.ToString();
        Item_CostGoldLabel.text = storeItem.GetItemReference()._priceGold.ToString();
        Item_DescLabel.text = storeItem.GetItemReference().GetItemDesc();
        // Each price row is shown only for a positive price, so a gold-only item hides the money
        // row.
        PriceMoney.SetActive(storeItem.GetItemReference()._price > 0);
        PriceGold.SetActive(storeItem.GetItemReference()._priceGold > 0);
		
        if (!storeItem.GetBuyedStatus())
        {
			// Есть ли средства на покупку?
			if(BB_PlayerInfo.instance.GetMoney(0) - storeItem.GetItemReference()._price >= 0 && BB_PlayerInfo.instance.GetMoney(1)- storeItem.GetItemReference()._priceGold >= 0){
				UpgradeButton.active = false;
				DonateButton.active = false;
				OKMoneyLabel.active = true;
				NoMoneyLabel.active = false;
				BuyButton.active = true;
			}
			else{
				UpgradeButton.active = false;
				DonateButton.active = true;
				BuyButton.active = false;
				OKMoneyLabel.active = false;
				NoMoneyLabel.active = true;
			}
			// Есть ли необходимый левел?
			if(BB_PlayerInfo.instance.GetLevel() < storeItem.GetItemReference().GetItemReqLevel()){
				DonateButton.active = false;
				NoMoneyLabel.active = false;
				OKMoneyLabel.active = false;
				BuyButton.active = false;
				UpgradeButton.active = false;
			}
        }
        else
        {
			// Если вещь куплена
			BuyButton.active = false;
			NoMoneyLabel.active = false;
			OKMoneyLabel.active = false;
			DonateButton.active = false;
			UpgradeButton.SetActive(storeItem.GetItemReference().GetCanUpgrade());
			// The button receives the item object's name as its parameter, so it knows which item
			// to upgrade.
			UpgradeButton.GetComponent<ButtonDriver>()._parametr1 = storeItem.ItemReference.gameObject.name;
        }
		
		// Params visibility follows the upgrade flag whether or not the item is owned.
		ParamsButton.SetActive(storeItem.GetItemReference().GetCanUpgrade());
		ParamsButton.GetComponent<ButtonDriver>()._parametr1 = storeItem.ItemReference.gameObject.name;
	}
	
	public void AddItemToMarket(BB_Item item, string sortNum){		
		GameObject tmpItem = Instantiate(ItemReference, Vector3.zero, Quaternion.identity) as GameObject;
		// The clone's name becomes sortNum, an underscore and the prefab clone name.
		tmpItem.name = sortNum + "_" + tmpItem.name;
		tmpItem.GetComponent<UIStoreItem>().LoadItemReference(item);
		tmpItem.transform.parent = StoryGrid.gameObject.transform;
		// After reparenting, local position and scale are reset so the grid controls placement.
		tmpItem.transform.localPosition = new Vector3(0, 0, 0);
		tmpItem.transform.localScale = new Vector3(1, 1, 1);
		StoryGrid.repositionNow = true;
		StoryItems.Add(tmpItem);
		RecalculateGrid();
	}
	
	public void ClearMarket(){
		if(StoryItems.Count > 0){
			// Destroyed objects are also dropped from the list, so later loops never touch dead
			// entries.
			foreach(GameObject go in StoryItems){Destroy(go);}
			StoryItems.Clear();
		}
		
		ClearItemParametr();
		RecalculateGrid();
	}
	
	public void RecalculateGrid(){
		StoryGrid.repositionNow = true;
	}
	
	void OnEnable(){
		ClearItemParametr();
		RecalculateGrid();
		// Indexes the first entry, so StoryItems must hold at least one item when the screen is
		// enabled.
		SetSelected(StoryItems[0]);
	}
	
	public void BuyItem(){
		Debug.Log("Item buying!");
		// Nothing is bought without a selection. Price, gold price, count and database index all
		// come from the same item reference.
		if(SelectedItem != null){
			BB_Customizer.instance.ItemBuy(
				SelectedItem.GetComponent<UIStoreItem>().GetItemReference().GetDBidx(),
				SelectedItem.GetComponent<UIStoreItem>().GetItemReference().GetItemPrice(),
				SelectedItem.GetComponent<UIStoreItem>().GetItemReference().GetItemPriceGold(),
				SelectedItem.GetComponent<UIStoreItem>().GetItemReference().GetBuyCount() );
		}
	}
}
