using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class BillingManager : MonoBehaviour
{
    private const string cProduct1 = "product_1";
    private const string cCoinsPack1 = "coins_pack_1";

    private static readonly RandomNumberGenerator PayloadRandom = RandomNumberGenerator.Create();

    public static BillingManager instance;

    private bool mBillingInited;
    private bool mWaitingForConsuming;
    private string mLatestPayload;
    private MainMenuUiMessageBox _messageBox;

    private MainMenuUiMessageBox MessageBox
    {
        get
        {
            if (_messageBox == null)
            {
                _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
            }
            return _messageBox;
        }
    }

    private void Awake()
    {
        Debug.Log("+++ BillingManager.Awake()");
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }
        Destroy(gameObject);
    }

    private void Start()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AddMesage("Connecting");
        AndroidInAppPurchaseManager.Client.Connect();
    }

    private void OnBillingConnected(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.IsSuccess)
        {
            AddMesage("Billing connected successfully", result.Message, result.Response);
            AddMesage("Retrieving products...");
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            return;
        }
        AddMesage("Billing connection failed", result.Message, result.Response);
    }

    private void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (!result.IsSuccess)
        {
            AddMesage("Product retrieve fail", result.Message, result.Response);
            return;
        }

        mBillingInited = true;
        AddMesage("Products retrieved successfully", result.Message, result.Response);
        var inventory = AndroidInAppPurchaseManager.Client.Inventory;
        AddMesage("Inventory contains " + inventory.Products.Count + " products");
        foreach (GoogleProductTemplate product in inventory.Products)
        {
            AddMesage("\t" + product.Title + ", " + product.LocalizedPrice);
            if (inventory.IsProductPurchased(product.SKU))
            {
                AddMesage("Consuming old unconsumed purchase: " + product.Title + ", " + product.LocalizedPrice);
                mWaitingForConsuming = true;
                AndroidInAppPurchaseManager.Client.Consume(product.SKU);
            }
        }
    }

    private void OnProductPurchased(BillingResult result)
    {
        if (!result.IsSuccess)
        {
            AddMesage("Product purchase failed", result.Message, result.Response);
            return;
        }

        var purchase = result.Purchase;
        if (purchase.DeveloperPayload != mLatestPayload)
        {
            AddMesage("Product " + purchase.SKU + " purchased successfully but it is fake");
            return;
        }

        AddMesage("Product purchased successfully - " + purchase.SKU + ", " + purchase.OriginalJson, result.Message, result.Response);
        AddMesage("Consuming our " + purchase.SKU + " purchase...");
        mWaitingForConsuming = true;
        AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
    }

    private void OnProductConsumed(BillingResult result)
    {
        string sku = result.Purchase.SKU;
        Debug.LogError("On product consumed: " + sku);
        mWaitingForConsuming = false;

        if (!result.IsSuccess)
        {
            AddMesage("Failed to consume product", result.Message, result.Response);
            MessageBox.ShowMessageBox(ScriptLocalization.Get("Warning", false, 0),
                ScriptLocalization.Get("BillingIsFailed", false, 0) + " " + result.Message,
                MainMenuUiMessageBoxType.Message, null, null, true);
            return;
        }

        UOW_PremiumShop shop = FindObjectOfType<UOW_PremiumShop>();
        if (shop == null)
        {
            throw new NullReferenceException("Premium shop is null");
        }

        PremiumPackagesItem package = shop.GetPackageByName(sku);
        if (package != null)
        {
            GrantPackage(package, "获取奖励成功");
        }
        else
        {
            foreach (PremiumShopItem shopItem in shop._allItemList)
            {
                if (shopItem.Name != sku)
                {
                    continue;
                }

                if (shopItem.RewardCategory == PremiumRewardCategory.Ships)
                {
                    AddItem(shopItem.Name);
                    continue;
                }

                ObscuredInt count = shopItem.Count;
                if (UOW_PremiumShop.HastPaymentBonus)
                {
                    count = (int)count * 3;
                }
                GrantCurrency(shopItem, count, "金币，谢谢你！");
            }
        }

        Debug.LogError("Succes! " + sku);
    }

    private void GrantPackage(PremiumPackagesItem package, string rewardText)
    {
        foreach (BB_Item ship in package.Ships)
        {
            AddItem(ship.GetDBidx());
        }
        foreach (BB_Item item in package.Items)
        {
            AddItem(item.GetDBidx());
        }

        CurrencyBehaviour currency = FindObjectOfType<CurrencyBehaviour>();
        foreach (CurrencyCost cost in package.Currencies)
        {
            currency.AddCurrency(cost.Type, (int)cost.Cost);
        }
        package.PackageClaimed = true;

        MainMenuUiSpecialOfferBehaviour specialOffer = FindObjectOfType<MainMenuUiSpecialOfferBehaviour>();
        if (specialOffer != null)
        {
            specialOffer.CloseWindow();
        }

        MainMenuUiPackagesBehaviour packages = FindObjectOfType<MainMenuUiPackagesBehaviour>();
        if (packages != null)
        {
            packages.CheckPackages();
        }

        MessageBox.ShowMessageBox("奖励", rewardText, MainMenuUiMessageBoxType.Message, null, null, true);
    }

    private void GrantCurrency(PremiumShopItem shopItem, ObscuredInt count, string suffix)
    {
        CurrencyBehaviour currency = FindObjectOfType<CurrencyBehaviour>();
        string color = shopItem.CurrencyType != CurrencyType.HARD ? "white" : "orange";
        MessageBox.ShowMessageBox("奖励",
            "你获得" + " <color=" + color + "><size=40>" + count.ToString() + "</size></color> " + suffix,
            MainMenuUiMessageBoxType.Message, null, null, true);
        currency.AddCurrency(shopItem.CurrencyType, (int)count);
        UOW_PremiumShop.MarkPaymentReward();
    }

    private void AddItem(string shipId)
    {
        GameObject itemObject = BB_LodoutData.instance.GetItemById(shipId);
        Debug.Log("====>BillingManager.AddItem0000====" + shipId);
        FindObjectOfType<BlackBirdPlayerInventory>().AddPlayerItem(shipId, 1, true);

        MainMenuUiAircraftSliderMenu sliderMenu = FindObjectOfType<MainMenuUiAircraftSliderMenu>();
        if (sliderMenu != null)
        {
            ((MainMenuUiScrollViewBehaviour)sliderMenu).GenerateScrollView();
        }

        MainMenuUiBuyEffect buyEffect = FindObjectOfType<MainMenuUiBuyEffect>();
        if (buyEffect != null)
        {
            buyEffect.gameObject.SetActive(true);
            buyEffect.StartEffect(itemObject.GetComponent<BB_Item>());
        }
    }

    public void OnPurchaseProduct1ButtonTriggered()
    {
        if (!mWaitingForConsuming)
        {
            AndroidInAppPurchaseManager.Client.Purchase(cProduct1, GenerateRandomPayload());
        }
    }

    public void OnPurchaseCoinsPack1ButtonTriggered()
    {
        if (!mWaitingForConsuming)
        {
            AndroidInAppPurchaseManager.Client.Purchase(cCoinsPack1, GenerateRandomPayload());
        }
    }

    public void OnPurchaseCallByProductID(string productID)
    {
        PurChaseCallBack(productID);
    }

    private void AddMesage(string description)
    {
        Debug.Log(description);
    }

    private void AddMesage(string description, string resultMessage, int resultCode)
    {
        Debug.Log(description + " " + resultMessage + " " + resultCode);
    }

    private static int SecureRange(int min, int max)
    {
        byte[] bytes = new byte[4];
        PayloadRandom.GetBytes(bytes);
        uint value = BitConverter.ToUInt32(bytes, 0);
        return min + (int)(value % (uint)(max - min));
    }

    private string GenerateRandomPayload()
    {
        string payload = string.Empty;
        int length = SecureRange(10, 15);
        for (int i = 0; i < length; i++)
        {
            int kind = SecureRange(0, 3);
            if (kind == 0)
            {
                payload += ((char)SecureRange(65, 91)).ToString();
            }
            else if (kind == 1)
            {
                payload += ((char)SecureRange(97, 123)).ToString();
            }
            else
            {
                payload += ((char)SecureRange(48, 58)).ToString();
            }
        }
        mLatestPayload = payload;
        return payload;
    }

    public void PurChaseCallBack(string payId)
    {
        Debug.LogError("On product consumed: " + payId);
        mWaitingForConsuming = false;

        UOW_PremiumShop shop = FindObjectOfType<UOW_PremiumShop>();
        if (shop == null)
        {
            throw new NullReferenceException("Premium shop is null");
        }

        PremiumPackagesItem package = shop.GetPackageByName(payId);
        if (package != null)
        {
            GrantPackage(package, "获得奖励成功");
        }
        else
        {
            foreach (PremiumShopItem shopItem in shop._allItemList)
            {
                if (shopItem.Name != payId)
                {
                    continue;
                }

                if (shopItem.RewardCategory == PremiumRewardCategory.Ships)
                {
                    AddItem(shopItem.Name);
                    continue;
                }

                GrantCurrency(shopItem, shopItem.Count, "金币");
            }
        }

        Debug.LogError("Succes! " + payId);
    }

    public void ZjzBuyPlane(string re)
    {
        Debug.Log("====>BillingManager.ZjzBuyPlane===="+re);
        if (re.Contains("buyplane"))
        {
            string re2= PlayerPrefs.GetString("zjzbuyplane", "");
            PurChaseCallBack(re2);
        }
        else if (re.Contains("adfail"))
        {
            AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");
            jc.CallStatic("toast", new object[] {"暂无广告" });
        }
    }
}
