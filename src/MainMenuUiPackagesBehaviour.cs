using UnityEngine;

/// <summary>
/// The packages panel: one child of the container per package of the premium shop, named after it, shown while the
/// package can be bought (not claimed yet, level reached). A purchase goes to the Android side, which answers the
/// billing manager's ZjzBuyPlane; the package is granted there.
/// </summary>
public class MainMenuUiPackagesBehaviour : MainMenuUiPanelBase
{
	public const string PURCHASE_PRODUCT_KEY = "zjzbuyplane";

	public Transform _packagesContainer;

	private MainMenuUiState _uiStateBehaviour;
	private UOW_PremiumShop _shop;

	private void Awake()
	{
		_uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
	}

	private void OnEnable()
	{
		CheckPackages();
	}

	public void CheckPackages()
	{
		if(_shop == null) _shop = FindObjectOfType<UOW_PremiumShop>();
		if(_shop == null || _packagesContainer == null) return;

		foreach(PremiumPackagesItem package in _shop._packagesList)
		{
			Transform view = _packagesContainer.Find(package.Name);
			if(view != null)
			{
				view.gameObject.SetActive(IsPackageAvailable(package));
			}
		}
	}

	public void BuyPackage(string packageName)
	{
		if(_shop == null) _shop = FindObjectOfType<UOW_PremiumShop>();
		PremiumPackagesItem package = _shop != null ? _shop.GetPackageByName(packageName) : null;
		if(package == null || !IsPackageAvailable(package))
		{
			Debug.LogError("Package " + packageName + " can't be bought");
			return;
		}
		RequestPurchase(package.Name);
	}

	/// <summary>
	/// Asks the Android side to pay for the product; when it is paid the billing manager's ZjzBuyPlane grants it.
	/// </summary>
	public static void RequestPurchase(string productId)
	{
		if(BillingManager.instance == null)
		{
			Debug.LogError("No billing manager for " + productId);
			return;
		}
		PlayerPrefs.SetString(PURCHASE_PRODUCT_KEY, productId);
		new AndroidJavaClass(AdsBehaviour.ADS_CLASS).CallStatic("showKds", "video", 17, BillingManager.instance.name + ",ZjzBuyPlane,buyplane");
	}

	public static bool IsPackageAvailable(PremiumPackagesItem package)
	{
		return !package.PackageClaimed && GetPlayerLevel() >= (int)package.RequiredLevel;
	}

	/// <summary>
	/// The level of the player's experience, as the shop reckons it.
	/// </summary>
	public static int GetPlayerLevel()
	{
		CurrencyBehaviour currencies = FindObjectOfType<CurrencyBehaviour>();
		Currency experience = currencies != null ? currencies.GetCurency(CurrencyType.EXPIRIENCE) : null;
		if(experience == null || BB_PlayerInfo.instance == null) return 0;
		return BB_PlayerInfo.instance.RecalculateLevel(experience.Value);
	}

	public override void ReturnBack()
	{
		base.ReturnBack();
		_uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, true);
	}

	public override void OnTryReturnByEscape()
	{
		base.OnTryReturnByEscape();
		ReturnBack();
	}
}
