// Stand-in for the Android in-app purchase plug-in (AndroidInAppPurchaseManager and its Google Play billing records).
// It keeps the store's state in memory and answers a frame later, as the Java side would through the plug-in's object.
// The billing service connects and lists its products, but nobody pays: every purchase is answered "user canceled",
// unless a test has registered a paid purchase of that SKU with SetPurchased.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate
{
	public string SKU;
	public string Title;
	public string Description;
	public string LocalizedPrice = "";
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string OrderId;
	public string PurchaseToken;
	public string DeveloperPayload;
	public string OriginalJson;
}

public class BillingResult
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		Response = response;
		Message = message;
		Purchase = purchase;
	}

	public int Response { get; private set; }
	public string Message { get; private set; }
	public GooglePurchaseTemplate Purchase { get; private set; }
	public bool IsSuccess { get { return Response == BILLING_RESPONSE_RESULT_OK; } }
	public bool IsFailure { get { return !IsSuccess; } }
}

public class AndroidInventory
{
	readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public List<GoogleProductTemplate> Products { get { return products; } }
	public List<GooglePurchaseTemplate> Purchases { get { return purchases; } }

	/// <summary>The product of the store's list; a SKU the store does not list is answered with its SKU and no price.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		foreach (GoogleProductTemplate product in products)
			if (product.SKU == SKU) return product;
		return new GoogleProductTemplate { SKU = SKU, Title = SKU, LocalizedPrice = "" };
	}

	public bool IsProductPurchased(string SKU) { return GetPurchaseDetails(SKU) != null; }

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		foreach (GooglePurchaseTemplate purchase in purchases)
			if (purchase.SKU == SKU) return purchase;
		return null;
	}

	internal void AddProduct(string SKU)
	{
		foreach (GoogleProductTemplate product in products)
			if (product.SKU == SKU) return;
		products.Add(new GoogleProductTemplate { SKU = SKU, Title = SKU, LocalizedPrice = "" });
	}
}

public class AndroidInAppPurchaseManager : MonoBehaviour
{
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	static AndroidInAppPurchaseManager client;
	static readonly Dictionary<string, int> paidPurchases = new Dictionary<string, int>();
	static readonly AndroidInventory inventory = new AndroidInventory();
	static int orderNumber;

	readonly List<Action> answers = new List<Action>();

	public static AndroidInAppPurchaseManager Client
	{
		get
		{
			if (client == null)
			{
				var go = new GameObject("AndroidInAppPurchaseManager");
				DontDestroyOnLoad(go);
				client = go.AddComponent<AndroidInAppPurchaseManager>();
			}
			return client;
		}
	}

	public AndroidInventory Inventory { get { return inventory; } }

	/// <summary>For tests only: the next purchase of this SKU is paid (one purchase per call).</summary>
	public static void SetPurchased(string sku)
	{
		int count;
		paidPurchases.TryGetValue(sku, out count);
		paidPurchases[sku] = count + 1;
		inventory.AddProduct(sku);
	}

	public void Connect()
	{
		Debug.Log("[billing] connect");
		Answer(() => Raise(ActionBillingSetupFinished, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Setup successful.")));
	}

	public void RetrieveProducDetails()
	{
		Debug.Log("[billing] retrieve product details");
		Answer(() => Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Inventory refresh successful.")));
	}

	public void Purchase(string SKU, string DeveloperPayload = "")
	{
		Debug.Log("[billing] purchase " + SKU);
		Answer(() =>
		{
			BillingResult result;
			int paid;
			if (inventory.IsProductPurchased(SKU))
			{
				result = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED, "Item already owned", inventory.GetPurchaseDetails(SKU));
			}
			else if (paidPurchases.TryGetValue(SKU, out paid) && paid > 0)
			{
				paidPurchases[SKU] = paid - 1;
				orderNumber++;
				var purchase = new GooglePurchaseTemplate
				{
					SKU = SKU,
					OrderId = "GPA.stand-in." + orderNumber,
					PurchaseToken = "token." + orderNumber,
					DeveloperPayload = DeveloperPayload,
				};
				purchase.OriginalJson = "{\"orderId\":\"" + purchase.OrderId + "\",\"productId\":\"" + SKU + "\",\"purchaseState\":0,\"developerPayload\":\"" + DeveloperPayload + "\",\"purchaseToken\":\"" + purchase.PurchaseToken + "\"}";
				inventory.Purchases.Add(purchase);
				result = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Success", purchase);
			}
			else
			{
				result = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_USER_CANCELED, "User canceled", new GooglePurchaseTemplate { SKU = SKU });
			}
			Debug.Log("[billing] purchase " + SKU + ": " + result.Message);
			Raise(ActionProductPurchased, result);
		});
	}

	public void Consume(string SKU)
	{
		Debug.Log("[billing] consume " + SKU);
		Answer(() =>
		{
			GooglePurchaseTemplate purchase = inventory.GetPurchaseDetails(SKU);
			BillingResult result;
			if (purchase != null)
			{
				inventory.Purchases.Remove(purchase);
				result = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Successful consume of sku " + SKU, purchase);
			}
			else
			{
				result = new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned", new GooglePurchaseTemplate { SKU = SKU });
			}
			Raise(ActionProductConsumed, result);
		});
	}

	void Answer(Action answer) { answers.Add(answer); }

	void Update()
	{
		if (answers.Count == 0) return;
		var due = answers.ToArray();
		answers.Clear();
		foreach (var answer in due) answer();
	}

	/// <summary>Handlers of destroyed objects (left from an earlier run of the engine) are dropped, not called.</summary>
	static void Raise(Action<BillingResult> handlers, BillingResult result)
	{
		if (handlers == null) return;
		foreach (Action<BillingResult> handler in handlers.GetInvocationList())
		{
			var owner = handler.Target as UnityEngine.Object;
			if (!ReferenceEquals(owner, null) && owner == null) continue;
			handler(result);
		}
	}
}
