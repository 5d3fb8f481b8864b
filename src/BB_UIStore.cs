/*
 * Builds the store's scrollable item list and drives its buttons. CreateItemTable scans every
 * loaded GameObject that has a BB_Item of the requested class and that is offered in the store,
 * not hidden and inactive. For each one not already listed by name, it creates a BB_UIStoreItem
 * row under UIPanel. CustomItems holds those rows and Selected holds the chosen one; SelectItem
 * and DeselectAll change the selection and then call OperateButtons, which shows only the actions
 * that fit the player's level, balances and ownership. ProcessBuy, PreviewProcess and BuyOrder
 * pass the selected item on to BB_RequestOperator or BB_Customizer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BB_UIStore : MonoBehaviour
{
    /// <summary>
    /// The row picked with SelectItem, or null after DeselectAll; OperateButtons and ProcessBuy
    /// read it.
    /// </summary>
    public BB_UIStoreItem Selected = null;

    public UILabel ItemType;
    public UILabel ItemTypeInt;
    public UILabel ItemLevelError;

    public static BB_UIStore instance;
    /// <summary>
    /// Rows created by CreateItemTable; DestroyTable empties it, and the row count and duplicate
    /// check are taken from it.
    /// </summary>
    public List<GameObject> CustomItems;
    public GameObject UIStoreItem = null;
    public UIPanel UIPanel = null;

    public UIScrollBar Scroll = null;

    public UIButton Preferences;
    public UIButton Preview;
    public UIButton Buy;
    public UIButton Upgrade;

    public UIButton Donate;

    void Start () {
        // Other code, such as BB_UIStoreItem.Select, reaches the store through this static
        // reference after Start has run.
        instance = this;
	}
	
    void OnEnable()
    {
        Debug.Log("OnEnable Market");
        CreateItemTable("Ship");
    }

    float scrollImp = 0;
    public float scrollSpeed = 3f;
    
    void Update()
	{
		// Dividing by the row count plus one makes each wheel notch move the bar less in a longer
		// list. For example, with 9 rows, a wheel value of 0.1 at speed 3 gives 0.3 / 10 = 0.03.
		float f = this.CustomItems.Count + 1f;
        float speeds = (Input.GetAxis("Mouse ScrollWheel") * this.scrollSpeed) / f;
        if (speeds != 0)
        {
            // Turning the wheel forward gives a positive value, which lowers the bar value; the
            // result is kept within 0 to 1.
            this.scrollImp = Mathf.Clamp(this.scrollImp - speeds, 0f, 1f);
            Scroll.scrollValue = scrollImp;
        }
        else
        {
            // While the wheel is idle, the bar value is copied back, so a drag on the bar is not
            // undone by the next wheel step.
            this.scrollImp = this.Scroll.scrollValue;
        }
	}

    public void CreateItemOthers()
    {
        // The first call clears the table and the second one appends to it, so both classes end up
        // in one list. The header then reads "Color" with the combined count.
        CreateItemTable("Consumables", true);
        CreateItemTable("Color", false);
    }

    public void CreateItemTableSimple(string itemType){
        this.CreateItemTable(itemType);
    }

    public void CreateItemTable(string itemType, bool destroyTable = true)
    {
        if (destroyTable)
        {
            this.DestroyTable();
        }

        // FindObjectsOfTypeAll also returns objects that are inactive or not in a scene, and the
        // filter below keeps only inactive ones.
        UnityEngine.Object[] ItemList = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        foreach (GameObject item in ItemList)
        {
            BB_Item itemClass = item.GetComponent<BB_Item>();
         
            // CheckItemDublicate returns true when no row yet has this item's name, so an item
            // name is listed only once even if several objects carry it.
            if (itemClass != null && itemClass.GetClass() == itemType && itemClass.GetStoreStatus() == true && !itemClass.gameObject.activeInHierarchy && !itemClass.GetHidenStatus() && CheckItemDublicate(itemClass) && !item.gameObject.active)
            {
                GameObject uiItem = Instantiate(UIStoreItem, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                uiItem.GetComponent<BB_UIStoreItem>().SetItemReference(itemClass);
                uiItem.transform.parent = UIPanel.transform;
                uiItem.transform.localPosition = new Vector3(0, 0, 0);
                uiItem.transform.localScale = new Vector3(1, 1, 1);
                this.CustomItems.Add(uiItem.gameObject);
            }
        }
        // Tells the NGUI table to lay out the new rows again.
        UIPanel.GetComponent<UITable>().repositionNow = true;
        UpdatePanel(itemType, CustomItems.Count);
    }


    /// <summary>
    /// Returns false as soon as an existing row has the same item name, and true otherwise,
    /// including when the list is empty.
    /// </summary>
    public bool CheckItemDublicate(BB_Item itemClass){
        foreach(GameObject var in CustomItems){
            if(var.GetComponent<BB_UIStoreItem>().GetItemName() == itemClass.GetItemName()){
                return false;
            }
        }
        return true;
    }

    public void UpdateTable()
    {
        CreateItemTable("Ship");
    }

    public void DestroyTable()
    {
        // Deselecting first clears Selected and hides the buttons before the rows it might point
        // to are destroyed.
        DeselectAll();
        if (CustomItems.Count > 0)
        {
            foreach (GameObject var in CustomItems)
            {
                Destroy(var);
            }
            // Destroy takes effect later in the frame, but the list is cleared at once, so a table
            // built next starts empty.
            CustomItems.Clear();
        }
    }
    


    void UpdatePanel(string item, int count)
    {
        switch (item)
        {
            case "Ship":
                break;
            case "PrimaryWeapon":
                break;
            case "SecondaryWeapon":
                break;
            case "Color":
                break;
            case "Ability":
                break;
        }
        ItemType.text = item;
        // Shows the row count with an "x" prefix, such as "x4".
        ItemTypeInt.text = "x" + count.ToString();
    }

    void DeselectAll()
    {
        if (CustomItems.Count > 0)
        {
            foreach (GameObject var in CustomItems)
            {
                // Resets each row's background to the unselected color.
                var.GetComponent<BB_UIStoreItem>().Selected(false);
            }
        }
        this.Selected = null;
        OperateButtons();
    }

    public void SelectItem(BB_UIStoreItem item)
    {
        DeselectAll();
        item.Selected(true);
        this.Selected = item;
        OperateButtons();
    }

    void OperateButtons()
    {
        // Every button is hidden first, so only those enabled below remain visible for the current
        // selection.
        Preferences.gameObject.SetActive(false);
        Preview.gameObject.SetActive(false);
        Buy.gameObject.SetActive(false);
        Upgrade.gameObject.SetActive(false);
        Donate.gameObject.SetActive(false);
        ItemLevelError.gameObject.SetActive(false);

        if (this.Selected != null) {
            Preferences.gameObject.SetActive(Selected.GetItemReference().GetCanUpgrade());
            // ButtonDriver gets the item's GameObject name as its parameter, so the button acts on
            // that item.
            Preferences.gameObject.GetComponent<ButtonDriver>()._parametr1 = Selected.GetItemReference().gameObject.name;
            
          // Owned items can only offer Upgrade. Otherwise, at the required level, Buy appears only
          // if both money and gold cover their prices, and Donate appears if not. For example,
          // money 100 against price 150 shows Donate. Below the required level, only the level
          // error appears.
          if (Selected.GetBuyStatus()){
              Upgrade.gameObject.SetActive(Selected.GetItemReference().GetCanUpgrade());
              Upgrade.gameObject.GetComponent<ButtonDriver>()._parametr1 = Selected.GetItemReference().gameObject.name;
          }else{
              if (BB_PlayerInfo.instance.GetLevel() >= Selected.GetItemReference().GetItemReqLevel()){
                  if (BB_PlayerInfo.instance.GetMoney(0) - Selected.GetItemReference()._price >= 0 && BB_PlayerInfo.instance.GetMoney(1) - Selected.GetItemReference()._priceGold >= 0){
                      Buy.gameObject.SetActive(!Selected.GetBuyStatus());
                    } else{
                        Donate.gameObject.SetActive(true);
                    }
               }else{
                   ItemLevelError.gameObject.SetActive(true);
               }
            }
            
            Preview.gameObject.SetActive(Selected.GetItemReference().GetPreviewStatus());
        }
    }

    public void ProcessBuy()
    {
        if (this.Selected != null)
        {
            // An item with a gold price is bought with gold, any other with money. The codes 2 and 3
            // tell the request which currency is used.
            if (Selected.GetItemReference().GetItemPriceGold() <= 0 && BB_PlayerInfo.instance.GetMoney(0) - Selected.GetItemReference().GetItemPrice() >= 0 && BB_PlayerInfo.instance.GetLevel() >= Selected.GetItemReference().GetItemReqLevel()){
                // The money branch also needs the player to be at or above the required level.
                BB_RequestOperator.instance.Message_BuyItem(2, Selected.GetItemReference().GetItemName(), Selected.GetItemReference().GetItemPrice().ToString(), Selected);
            } else if(BB_PlayerInfo.instance.GetMoney(1) - Selected.GetItemReference().GetItemPriceGold() >= 0 && BB_PlayerInfo.instance.GetMoney(1) > 0){
                BB_RequestOperator.instance.Message_BuyItem(3, Selected.GetItemReference().GetItemName(), Selected.GetItemReference().GetItemPriceGold().ToString(), Selected);
            }else{
                BB_RequestOperator.instance.Message_NoMoney();
            }
        }
    }

    public void PreviewProcess(){
        if (Selected != null){
            // The preview is keyed by the item's DB index and its second DB value.
            BB_Customizer.instance.PreviewItem(Selected.GetItemReference().GetDBidx(), Selected.GetItemReference().GetDBsmx());
        }
    }

    /// <summary>
    /// The price of the chosen currency is passed, with 0 for the other one, together with the
    /// item's buy count.
    /// </summary>
    public void BuyOrder(BB_UIStoreItem itm, bool gold)
    {
        if (itm != null){
            if (gold){
                BB_Customizer.instance.ItemBuy(itm.GetItemReference().GetDBidx(), 0, itm.GetItemReference().GetItemPriceGold(), itm.GetItemReference().GetBuyCount());
            } else{
                BB_Customizer.instance.ItemBuy(itm.GetItemReference().GetDBidx(), itm.GetItemReference().GetItemPrice(), 0, itm.GetItemReference().GetBuyCount());
            }
        }
    }
}
