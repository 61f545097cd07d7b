// Stand-in for Stan's Assets Android Native in-app billing: no store here, every purchase fails unless a test sets TestPurchaseSucceeds.
using System;
using System.Collections.Generic;

public static class AndroidInAppPurchaseManager
{
	// Test-only switch: a test's own call may set it so that purchases succeed; nothing in the game or host sets it.
	public static bool TestPurchaseSucceeds;

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	public static readonly AN_InAppClient Client = new AN_InAppClient();

	// Handlers of objects gone with an earlier start of the game (Engine.Reset sends no OnDisable) are skipped.
	internal static void Raise(Action<BillingResult> action, BillingResult result)
	{
		if (action == null) return;
		foreach (Action<BillingResult> a in action.GetInvocationList())
			if (!(a.Target is UnityEngine.Object) || (UnityEngine.Object)a.Target != null) a(result);
	}
	internal static void Purchased(BillingResult r) { Raise(ActionProductPurchased, r); }
	internal static void Consumed(BillingResult r) { Raise(ActionProductConsumed, r); }
	internal static void SetupFinished(BillingResult r) { Raise(ActionBillingSetupFinished, r); }
	internal static void RetrieveFinished(BillingResult r) { Raise(ActionRetrieveProducsFinished, r); }
}

public class AN_InAppClient
{
	readonly List<string> skus = new List<string>();
	public AndroidInventory Inventory = new AndroidInventory();

	public void AddProduct(string sku) { if (!skus.Contains(sku)) skus.Add(sku); }

	/// <summary>
	/// Reports setup success at once, inside this call; the plugin connects to Google Play billing
	/// and reports the result later.
	/// </summary>
	public void Connect() { AndroidInAppPurchaseManager.SetupFinished(new BillingResult(0, "Setup successful.")); }

	// No store to ask: no product details; the inventory holds only purchases made in this run.
	public void RetrieveProducDetails() { AndroidInAppPurchaseManager.RetrieveFinished(new BillingResult(0, "Inventory refresh done.")); }

	/// <summary>
	/// Opens no store dialog and fails with response 3 unless the test switch is set and the sku
	/// was added; the plugin runs Google Play's purchase flow.
	/// </summary>
	public void Purchase(string sku)
	{
		var purchase = new GooglePurchaseTemplate { SKU = sku };
		if (!AndroidInAppPurchaseManager.TestPurchaseSucceeds || !skus.Contains(sku))
		{
			AndroidInAppPurchaseManager.Purchased(new BillingResult(3, "Billing Unavailable", purchase));
			return;
		}
		purchase.orderId = "TEST." + Guid.NewGuid().ToString("N");
		// Left empty, whereas Google Play signs each purchase.
		purchase.Signature = "";
		purchase.OriginalJson = "{\"orderId\":\"" + purchase.orderId + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
		Inventory.Purchases.Add(purchase);
		AndroidInAppPurchaseManager.Purchased(new BillingResult(0, "Purchase successful.", purchase));
	}

	public void Consume(string sku)
	{
		var purchase = Inventory.Purchases.Find(p => p.SKU == sku);
		if (purchase == null)
		{
			AndroidInAppPurchaseManager.Consumed(new BillingResult(8, "Item not owned", new GooglePurchaseTemplate { SKU = sku }));
			return;
		}
		Inventory.Purchases.Remove(purchase);
		AndroidInAppPurchaseManager.Consumed(new BillingResult(0, "Consume successful.", purchase));
	}
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
	public bool IsProductPurchased(string sku) { return Purchases.Exists(p => p.SKU == sku); }
}

public class GoogleProductTemplate
{
	public string SKU, LocalizedPrice, PriceCurrencyCode;
}

public class GooglePurchaseTemplate
{
	public string SKU, orderId, Signature, OriginalJson;
}

public class BillingResult
{
	public int Response;
	public string Message;
	public GooglePurchaseTemplate Purchase;
	public bool IsSuccess { get { return Response == 0; } }
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		Response = response;
		Message = message;
		Purchase = purchase;
	}
}

public class AndroidNativeSettings
{
	public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();
	public string base64EncodedPublicKey;
}
