/*
 * Connects to Google Play billing through the Android native plugin, loads localized prices into
 * productList for shop buttons, and sends purchases out through two static events. Start creates
 * productList, sets instance and calls InitIAP, which registers the product IDs and connects. A
 * successful setup enables buying and requests product details; the result of that request settles
 * any packs the account already owns. A successful purchase is posted with its signature and
 * receipt to a server by a coroutine, and the reply decides whether _OnCompletePayment or
 * _OnFailPayment fires for listeners such as ItemInapp.
 */
using UnityEngine;
using System.Collections;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine.UI;

public class IapManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Start, so it stays null for scripts that read it before this object has
    /// started.
    /// </summary>
    public static IapManager instance;
    public string currenyCode;
    public Dictionary<string, string> productList;
    /// <summary>
    /// Becomes true only when billing setup reports success; until then PurchaseProduct fires
    /// _OnFailPayment without contacting the store.
    /// </summary>
    bool canPurchaseItem = false;

    /// <summary>
    /// One signature serves both events, and the string passed is the product SKU.
    /// </summary>
    public delegate void OnCompletePayment(string producId);
    public static event OnCompletePayment _OnCompletePayment;
    public static event OnCompletePayment _OnFailPayment;

    /// <summary>
    /// OnEnable runs before Start, so these handlers are already attached when InitIAP calls
    /// Connect.
    /// </summary>
    void OnEnable()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased += onProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += ActionBillingSetupFinished;
    }

    void ActionBillingSetupFinished(BillingResult result)
    {
        if (result.IsSuccess)
        {
            canPurchaseItem = true;
            // The product-details handler is attached only here, after a successful setup, so it
            // can't run before buying is enabled.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += ActionRetrieveProducsFinished;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
    }

    void ActionRetrieveProducsFinished(BillingResult obj)
    {
        if (obj.IsSuccess)
        {
            // Maps each SKU to its localized price string; currenyCode ends up holding the
            // currency code of the last product enumerated.
            foreach (GoogleProductTemplate tmp in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                productList.Add(tmp.SKU, tmp.LocalizedPrice);
                currenyCode = tmp.PriceCurrencyCode; 
            }
        }

        // Runs whether or not the details request succeeded. The else-if chain handles at most one
        // owned product per call, checked in order gems_100, gems_750, first_pack, special_pack,
        // crazy_pack; if gems_100 and crazy_pack are both owned, only gems_100 is consumed in that
        // pass.
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("gems_100"))
        {
            AndroidInAppPurchaseManager.Client.Consume("gems_100");
        }
        else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("gems_750"))
        {
            AndroidInAppPurchaseManager.Client.Consume("gems_750");
        }
        else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("first_pack"))
        {
            // A stored flag of 0 means the pack's reward hasn't been granted yet. Setting it to 1
            // stops later launches from granting it again, and ItemInapp reads and writes the same
            // keys.
            if (ObscuredPrefs.GetInt("first_pack", 0) == 0)
            {
                CoinManager.AddCoin(125000);
                ObscuredPrefs.SetInt("first_pack", 1);
            }
        }
        else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("special_pack"))
        {
            if (ObscuredPrefs.GetInt("special_pack", 0) == 0)
            {
                CoinManager.AddCoin(500000);
                GunData.Unlock(GunData.TYPE.FIRE);
                PlayerData.UnLock(PlayerData.TYPE.GENJI);
                ObscuredPrefs.SetInt("special_pack", 1);

            }
        }
        else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("crazy_pack"))
        {
            if (ObscuredPrefs.GetInt("crazy_pack", 0) == 0)
            {
                CoinManager.AddCoin(750000);
                GunData.Unlock(GunData.TYPE.THUNDER);
                PlayerData.UnLock(PlayerData.TYPE.KAMEN);
                ObscuredPrefs.SetInt("crazy_pack", 1);
            }
        }
    }

    /// <summary>
    /// Left empty: consumption only needs to release the gem SKU on the store side so it can be
    /// bought again.
    /// </summary>
    void OnProductConsumed(BillingResult obj)
    {
    }

    void onProductPurchased(BillingResult obj)
    {
        if (obj.IsSuccess)
        {
            // Only the two gem SKUs are consumed; packs stay owned and are settled through their
            // stored flags.
            if (obj.Purchase.SKU == "gems_100" || obj.Purchase.SKU == "gems_750")
            {
                AndroidInAppPurchaseManager.Client.Consume(obj.Purchase.SKU);
            }
            GoogleAnalyticsV3.instance.LogEvent("Purchase", "success " + obj.Purchase.SKU, "purchase", 0);
            SA.AndroidNative.Firebase.Analytics.LogEvent("purchased");
            // Rewards are not granted here. They wait on the server check, which raises the
            // completion or failure event.
            StartCoroutine(CheckPurchase(obj.Purchase.Signature, obj.Purchase.OriginalJson, obj.Purchase.SKU));
        }
        else
        {
            // On a failed store purchase, listeners receive the SKU so they can hide their loading
            // state.
            if (_OnFailPayment != null)
            {
                _OnFailPayment(obj.Purchase.SKU);
            }
            Constant.LogAnalytics("Purchase", "Pay package fail", obj.Purchase.SKU + "_" + obj.Message, 0);
            Constant.LogFirebaseEvent("Purchase fail");
        }
    }

    /// <summary>
    /// Posts the signature and raw purchase JSON in form fields, then yields until the request
    /// finishes before reading the reply.
    /// </summary>
    IEnumerator CheckPurchase(string signature, string receipt, string productID)
    {
        print("purchase checking");

        WWWForm form = new WWWForm();
        form.AddField("index", "iap");
        form.AddField("signature", signature);
        form.AddField("purchase_data", receipt);

        WWW www = new WWW("http://iap-server.example/index.php", form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            print(www.text);
            // Only a reply body of exactly "0" counts as rejected; any other body, including an
            // empty one, raises _OnCompletePayment.
            if (www.text.Equals("0"))
            {
                if (_OnFailPayment != null)
                {
                    _OnFailPayment(productID);
                }
                Constant.LogAnalytics("Purchase", "Pay package fail", "hack", 0);
            }
            else
            {
                if (_OnCompletePayment != null)
                {
                    _OnCompletePayment(productID);
                }
            }
        }
        else
        {
            // A transport or HTTP error also counts as a failed payment for listeners.
            if (_OnFailPayment != null)
            {
                _OnFailPayment(productID);
            }

            Constant.LogAnalytics("Purchase", "Pay package fail", "service error", 0);
        }
    }

    /// <summary>
    /// Detaches the same three handlers that OnEnable attaches, so a disabled manager receives no
    /// billing callbacks.
    /// </summary>
    void OnDisable()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= onProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= ActionBillingSetupFinished;
    }

    void OnDestroy()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= onProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= ActionBillingSetupFinished;
    }

    // Use this for initialization
    void Start()
    {
        // Created before InitIAP connects, so the product-details callback has a dictionary to
        // fill.
        productList = new Dictionary<string, string>();
        instance = this;
        InitIAP();
    }

    /// <summary>
    /// Entry point for shop buttons: it starts the store flow, and the outcome arrives later
    /// through the static events.
    /// </summary>
    public void PurchaseProduct(string id)
    {
        if (canPurchaseItem)
        {
            AndroidInAppPurchaseManager.Client.Purchase(id);
        }
        else
        {
            if (_OnFailPayment != null)
            {
                _OnFailPayment(id);
            }
        }
    }

    /// <summary>
    /// Sets the plugin's public key and registers all six SKUs before Connect; the setup result
    /// then arrives through ActionBillingSetupFinished.
    /// </summary>
    void InitIAP()
    {
        AndroidNativeSettings.Instance.base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
        AndroidInAppPurchaseManager.Client.AddProduct("gems_100");
        AndroidInAppPurchaseManager.Client.AddProduct("gems_750");
        AndroidInAppPurchaseManager.Client.AddProduct("starter_pack");
        AndroidInAppPurchaseManager.Client.AddProduct("first_pack");
        AndroidInAppPurchaseManager.Client.AddProduct("special_pack");
        AndroidInAppPurchaseManager.Client.AddProduct("crazy_pack");
        AndroidInAppPurchaseManager.Client.Connect();
    }
}
