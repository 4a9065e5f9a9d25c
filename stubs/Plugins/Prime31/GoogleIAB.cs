// Stand-in for Prime31's GoogleIAB (Google IAB plugin for Android, not served): the billing service of a machine with no store account.
// It answers at once through GoogleIABManager's events: billing is there, the store lists the products of its catalog (Prime31/store.json,
// the products and prices set up in the store) or those a test put in testSkus, and a purchase is never paid ("UNPAID") unless a
// test's own call put the purchase to grant in testPendingPurchase.
using System.Collections.Generic;

public static partial class GoogleIAB
{
	/// <summary>Response code of a purchase that is not paid (the store's BILLING_RESPONSE_RESULT_ERROR).</summary>
	public const int UNPAID_RESPONSE = 6;

	/// <summary>Test hook, set only by tests: the products the store lists in place of its catalog. Empty: the store lists nothing.</summary>
	public static List<GoogleSkuInfo> testSkus;

	/// <summary>Test hook, set only by tests: the purchase the next purchaseProduct of its productId grants. Null: unpaid.</summary>
	public static GooglePurchase testPendingPurchase;

	/// <summary>Purchases paid and not consumed yet.</summary>
	private static List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
		// Billing is always supported here and the key is unused; Prime31 reports
		// billingNotSupportedEvent on devices that cannot bill.
		GoogleIABManager.OnBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		List<GoogleSkuInfo> catalog = testSkus ?? Newtonsoft.Json.JsonConvert.DeserializeObject<List<GoogleSkuInfo>>(
			System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Prime31Store.json")));
		foreach (GoogleSkuInfo info in catalog)
		{
			if (System.Array.IndexOf(skus, info.productId) >= 0)
			{
				found.Add(info);
			}
		}
		GoogleIABManager.OnQueryInventorySucceeded(new List<GooglePurchase>(ownedPurchases), found);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		GooglePurchase purchase = testPendingPurchase;
		if (purchase == null || purchase.productId != sku)
		{
			GoogleIABManager.OnPurchaseFailed("UNPAID", UNPAID_RESPONSE);
			return;
		}
		testPendingPurchase = null;
		purchase.developerPayload = developerPayload;
		purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		ownedPurchases.Add(purchase);
		GoogleIABManager.OnPurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = ownedPurchases.Find(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.OnConsumePurchaseFailed("Item not owned");
			return;
		}
		ownedPurchases.Remove(purchase);
		GoogleIABManager.OnConsumePurchaseSucceeded(purchase);
	}
}
