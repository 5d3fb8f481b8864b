/*
 * Builds the upgrade screen for one item. SetUpgradeTo clears the panel, then finds the item's
 * inactive GameObject by name and reads the owned level from BB_PlayerInfo. From the item's
 * BB_Modifications it fills the level highlight, four stat rows and the price row. It then
 * compares the next level's price with both balances and shows either the upgrade button or the
 * shortfall with a donate button. Upgrade buys that next level using the itemClass and
 * _upgradeLevel left by SetUpgradeTo, so it must run after it.
 */
using UnityEngine;

public class UIUpgrades : MonoBehaviour 
{
    public UITexture Icon;

    public GameObject UpgradeButton;
    public GameObject DonateButton;

    public GameObject[] CurentUpgradeSlider;

    public UILabel UICurretItemName;
    public UILabel UICurretModifyLevel;

    public GameObject[] NoMoneyIco;
    public UILabel NoMoney;
    public UILabel NoMoneyCount;
    public UILabel CanUpgrade;
		public UIStatParametrs[] StatParametrs;
		public UIStatPrice StatPrice;

    public UILabel[] LevelNames;

    /// <summary>
    /// Owned upgrade level, 0 when the item isn't owned. Purchase is offered only below 5.
    /// </summary>
    public int _upgradeLevel = 0;

    public BB_Item itemClass;


	
    void Start() 
    {
    }

    void Update() 
    {
    }

    public void SetUpgradeTo(string itemIdx)
    {
		 // Must come first: the later steps only switch highlights and hints on, so without this,
		 // those left from the previous item would stay visible.
		 RevertUI();

	    // FindObjectsOfTypeAll also returns inactive objects, which the activeInHierarchy test
	    // requires. If nothing matches, itemClass stays null from RevertUI and the panel stays
	    // cleared.
	    Object[] goArray  = Resources.FindObjectsOfTypeAll(typeof(GameObject));
		
		foreach (Object o in goArray)
		{
			
			GameObject g = o as GameObject;
			if (g.gameObject.name == itemIdx && (g.gameObject.activeInHierarchy == false) && (g.gameObject.GetComponent<BB_Modifications>() != null))
			{
				itemClass = g.GetComponent<BB_Item>();
				Debug.Log("FOUNDED: "+g.gameObject.name);
				break;
			}
		}

        if ((itemClass != null) && (itemClass.GetComponent<BB_Modifications>() != null))
		{     
			
			// The FindBuyedItem result for this item is used directly as its upgrade level.
			_upgradeLevel = BB_PlayerInfo.instance.FindBuyedItem(itemClass._dBidx);

            
            // Level n lights slider n-1, so level 3 lights index 2; an item not owned lights none
            // and shows no level name.
            if (_upgradeLevel > 0) CurentUpgradeSlider[Mathf.Clamp(_upgradeLevel-1,0,_upgradeLevel-1)].SetActive(true);
            UICurretItemName.text = itemClass._name;
            UICurretModifyLevel.text = _upgradeLevel > 0 ? LevelNames[Mathf.Clamp(_upgradeLevel - 1, 0, _upgradeLevel - 1)].text : string.Empty;

            BB_Modifications m = itemClass.GetComponent<BB_Modifications>();

			/*Name*/for (int i=0;i<m.params_names.Length;i++)
			{StatParametrs[i].SetStatName(m.params_names[i]);}

			 /*HP/DMG*/for (int i=0; i<m.params_hp_dmg.Length; i++) 			 
							   {StatParametrs[0].SetStatParamets(i,m.params_hp_dmg[i]);}
			 /*R/DMG*/ for (int i=0; i<m.params_hp_dmg.Length; i++)  
							   {StatParametrs[1].SetStatParamets(i,m.params_regen_dmg[i]);}
			 /*S/AMMO*/for (int i=0; i<m.params_hp_dmg.Length; i++)   
							   {StatParametrs[2].SetStatParamets(i,m.params_spd_ammo[i]);}
			 /*O/OP*/ for (int i=0;i<m.params_hp_dmg.Length;i++)   
							   {StatParametrs[3].SetStatParamets(i,m.params_orient_ops[i]);}
            /*PRICE*/for (int i=0;i<m.params_hp_dmg.Length;i++) 
							   {StatPrice      .SetStatParamets(i,m.params_prices[i][0],m.params_prices[i][1],
	                             (i==(_upgradeLevel-1))&&(_upgradeLevel!=0) ? true : false );}

            // Upgrading is offered only for owned items below level 5. The next level's price is
            // at index _upgradeLevel, because index _upgradeLevel-1 is the current level, which
            // the price row marks as ok.
            bool IsUpgradeAvaliable = false;
            if (_upgradeLevel<5 && _upgradeLevel!=0) 
            {

			
		        // Balance left after paying. For example, with 300 money and a next price of 500,
		        // this is -200.
		        int getMoneyNow 		= BB_PlayerInfo.instance.GetMoney(0) - m.params_prices[Mathf.Clamp(_upgradeLevel,0,4)][0];
		        int getMoneyGoldenNow 	= BB_PlayerInfo.instance.GetMoney(1) - m.params_prices[Mathf.Clamp(_upgradeLevel,0,4)][1];

		        IsUpgradeAvaliable = getMoneyNow >= 0 && getMoneyGoldenNow >= 0 ? true : false;

		        if (IsUpgradeAvaliable)
                    {
                        UpgradeButton.SetActive(IsUpgradeAvaliable);
                        CanUpgrade.gameObject.SetActive(IsUpgradeAvaliable);
                    }
                    else
                    {
                        // If both currencies fall short, the gold figure overwrites the money one,
                        // so only one shortfall number shows, as an absolute value. The -200 above
                        // shows as 200.
                        int remainMoneyAmount = 0;
                        NoMoneyIco[0].SetActive(getMoneyNow < 0);
                        NoMoneyIco[1].SetActive(getMoneyGoldenNow < 0);

                        if (getMoneyNow < 0)
                        {
                            remainMoneyAmount = getMoneyNow;
                        }
                        if (getMoneyGoldenNow < 0)
                        {
                            remainMoneyAmount = getMoneyGoldenNow;
                        }

                        NoMoneyCount.text = Mathf.Abs(remainMoneyAmount).ToString();
                        NoMoneyCount.gameObject.SetActive(!IsUpgradeAvaliable);
                        NoMoney.gameObject.SetActive(!IsUpgradeAvaliable);
                        DonateButton.SetActive(!IsUpgradeAvaliable);
                    }
			}
            else
            {
			   // Items that are not owned or already at level 5 show no purchase controls.
			   UpgradeButton.SetActive(false);
                CanUpgrade.gameObject.SetActive(false);
                NoMoneyIco[0].SetActive(false);
                NoMoneyCount.gameObject.SetActive(false);
                NoMoneyIco[1].SetActive(false);
                NoMoney.gameObject.SetActive(false);
                DonateButton.gameObject.SetActive(false);
			}


		}
    }


    void RevertUI()
    {
        itemClass = null;
        _upgradeLevel = 0;

        foreach (GameObject go in CurentUpgradeSlider)
        {
            go.SetActive(false);
        }
        CanUpgrade.gameObject.SetActive(false);
        NoMoney.gameObject.SetActive(false);
        NoMoneyCount.gameObject.SetActive(false);
        NoMoneyIco[0].gameObject.SetActive(false);
        NoMoneyIco[1].gameObject.SetActive(false);
        UpgradeButton.gameObject.SetActive(false);
        DonateButton.gameObject.SetActive(false);
        
    }
    	
	/// <summary>
	/// Buys level _upgradeLevel+1 at the same prices the screen showed, storing the item's index
	/// with SetLastItemDbx before the purchase call.
	/// </summary>
	public void Upgrade()
	{
		if (itemClass != null) {
			BB_Customizer.instance.SetLastItemDbx(itemClass.GetDBidx());
              BB_Customizer.instance.ItemBuy(itemClass.GetDBidx(),
                 itemClass.GetComponent<BB_Modifications>().params_prices[_upgradeLevel][0],
                 itemClass.GetComponent<BB_Modifications>().params_prices[_upgradeLevel][1], 1);
			
		}
	}
}
