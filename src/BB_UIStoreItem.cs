/*
 * Shows one store row for a BB_Item. SetItemReference fills the labels from the item and shows
 * either the gold or the money price, whichever the item uses. It colors the prices and the level
 * label by what the player can afford and has reached, and reads the owned count from
 * BB_PlayerInfo. Allright is shown only when all checks pass and the item isn't owned. The row
 * reports clicks to BB_UIStore.instance, which in turn calls Selected to recolor its background.
 */
using UnityEngine;

public class BB_UIStoreItem : MonoBehaviour {

    public  Color ErrorColor;
    public Color GoldColor;
    public Color DefaultColor;
    public Color GreenColor;
    

    public BB_Item ItemRef = null;

    /// <summary>
    /// The item name is stored separately so BB_UIStore can compare rows by name without going
    /// through ItemRef.
    /// </summary>
    public string Itemname = "";
    public UISprite Background;
    public UILabel ItemName;
    public UILabel ItemDesc;
    public UILabel ItemPriceM;
    public UILabel ItemPriceG;
    public UILabel ItemReqLevel;
    public UILabel ItemCount;
    public UILabel Allright;
    public UILabel UpgradeRight;

    public UITexture Itemlock;
    
    public UITexture ItemIcon;
    public UITexture ItemRankIcon;


    public UISprite ItemMoneyIco;
    public UISprite ItemGoldIco;

    /// <summary>
    /// Set only by SetBuyStatus: true when the player owns one or more of the item.
    /// </summary>
    private bool IsBuyed = false;
    
    public void SetItemReference(BB_Item itemRef){
        bool error = false;
        this.ItemRef = itemRef;
        this.ItemName.text = this.ItemRef.GetItemName();
        this.Itemname = this.ItemRef.GetItemName();
        this.ItemDesc.text = this.ItemRef.GetItemDesc();
        
        // A gold price above zero makes the row a gold item. The money price label and icon are
        // then hidden, and the other way round.
        bool hasGold = this.ItemRef.GetItemPriceGold() > 0;
        if (hasGold){
            this.ItemPriceG.text = this.ItemRef.GetItemPriceGold().ToString();
        }else{
            this.ItemPriceM.text = this.ItemRef.GetItemPrice().ToString();
        }
        ItemPriceM.gameObject.SetActive(!hasGold);
        ItemPriceG.gameObject.SetActive(hasGold);
        ItemMoneyIco.gameObject.SetActive(!hasGold);
        ItemGoldIco.gameObject.SetActive(hasGold);
        this.ItemReqLevel.text = this.ItemRef.GetItemReqLevel().ToString();
        // The required level is appended to the row's GameObject name. For example, a row named
        // "Row" for a level 5 item becomes "Row5".
        this.name = this.name + this.ItemRef.GetItemReqLevel().ToString();
        this.SetBuyStatus(BB_PlayerInfo.instance.FindBuyedItem(this.ItemRef.GetDBidx()));

        // Both currencies are checked even though only one is shown. For a money item with gold
        // price 0, the gold test passes whenever the gold balance is at least zero.
        if (BB_PlayerInfo.instance.GetMoney(0) - ItemRef.GetItemPrice() >= 0)
        {
            this.ItemPriceM.color = DefaultColor;
        }
        else
        {
            this.ItemPriceM.color = ErrorColor;
            error = true;
        }

        if (BB_PlayerInfo.instance.GetMoney(1) - ItemRef.GetItemPriceGold() >= 0)
        {
            this.ItemPriceG.color = GoldColor;
        }
        else
        {
            this.ItemPriceG.color = ErrorColor;
            error = true;
        }

        // The label is turned off, recolored, marked as changed and turned on again, so that NGUI
        // redraws it with the new color.
        NGUITools.SetActive(ItemReqLevel.gameObject, false);
        if (BB_PlayerInfo.instance.GetLevel() < ItemRef.GetItemReqLevel())
        {
            this.ItemReqLevel.color = ErrorColor;
            error = true;
        }
        else{
            this.ItemReqLevel.color = GreenColor;
        }
        ItemReqLevel.MarkAsChanged();
        NGUITools.SetActive(ItemReqLevel.gameObject, true);

        // Allright appears only when money, gold and level all pass and the item is not yet owned.
        Allright.gameObject.SetActive(!error && !this.GetBuyStatus());
    }

    public BB_Item GetItemReference()
    {
        return this.ItemRef;
    }

    public string GetItemName()
    {
        return this.Itemname;
    }

    public void Select()
    {
       BB_UIStore.instance.SelectItem(this);
    }

    public void Selected(bool isTrue){
        if (isTrue)
        {
            // The selected background is light blue; the unselected one is black.
            Background.color = new Color(0f, 0.8f, 1f);
        }
        else
        {
            Background.color = new Color(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// cnt is the owned count. For example, with 3, the lock is hidden and the row shows "+3" with
    /// the upgrade mark; with 0 or less, only the lock shows.
    /// </summary>
    public void SetBuyStatus(int cnt)
    {
        this.Itemlock.gameObject.SetActive((cnt <= 0));
        this.ItemCount.gameObject.SetActive((cnt > 0));
        this.UpgradeRight.gameObject.SetActive((cnt > 0));
        if (cnt > 0)
        {
            this.ItemCount.text = "+" + cnt.ToString();
        }
        this.IsBuyed = cnt > 0;
    }

    public bool GetBuyStatus()
    {
        return IsBuyed;
    }
}
