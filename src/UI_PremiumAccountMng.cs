/*
 * Offers a premium account for premiumPrice in currency 1, refreshing the panel on every enable.
 * VIPs see only the account label; everyone else sees the buy button or the no-money label,
 * depending on balance. GetPremiumAccount starts the request operator and then sends the purchase.
 */
using UnityEngine;

public class UI_PremiumAccountMng : MonoBehaviour 
{
	public UIButton PremiumButton;
	public UILabel PremiumAccountLabel;
	public UILabel PremiumNoMoney;

  public int premiumPrice = 100;

	void OnEnable () 
	{
	    PremiumButton.gameObject.SetActive(BB_PlayerInfo.instance.GetMoney(1) >= premiumPrice && !BB_PlayerInfo.instance.GetVIPStatus());
        PremiumNoMoney.gameObject.SetActive(BB_PlayerInfo.instance.GetMoney(1) < premiumPrice && !BB_PlayerInfo.instance.GetVIPStatus());	
        PremiumAccountLabel.gameObject.SetActive(BB_PlayerInfo.instance.GetVIPStatus()); 
	}

	public void GetPremiumAccount()
	{
		BB_RequestOperator.instance.StartOperator();
        PhpVersionTest.I.SetPremium(premiumPrice);
	}

}
