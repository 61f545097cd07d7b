/*
 * Button for one real-money shop package. Start maps itemType to a SKU key, shows the localized
 * price from IapManager.instance.productList, and subscribes to IapManager's static payment
 * events. OnClick shows the loading overlay and starts the store purchase. The completion handler
 * ignores SKUs other than its own, grants crystals or coins and unlocks, sets the one-time flag
 * for packs and backs up device data. Packs whose stored flag is already 1 are greyed out and
 * ignore taps.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemInapp : MonoBehaviour
{

    public enum ITEMTYPE { ADS, SMALL_GEM, BIG_GEM, COIN_EXCHANGE, FIRST_PURCHASE, SPECIAL, CRAZY }
    public Text priceTxt;
    public ITEMTYPE itemType;
    /// <summary>
    /// Stays empty for ADS and COIN_EXCHANGE, which skips the price lookup and the store purchase.
    /// </summary>
    string key = string.Empty;
    bool canPurchase = true;

    void Start()
    {
        if (itemType == ITEMTYPE.FIRST_PURCHASE)
        {
            canPurchase = ObscuredPrefs.GetInt("first_pack", 0) == 0;
        }
        else
            if (itemType == ITEMTYPE.SPECIAL)
            {
                canPurchase = ObscuredPrefs.GetInt("special_pack", 0) == 0;
            }
            else
                if (itemType == ITEMTYPE.CRAZY)
                {
                    canPurchase = ObscuredPrefs.GetInt("crazy_pack", 0) == 0;
                }
        switch (itemType)
        {
            case ITEMTYPE.FIRST_PURCHASE:
                key = "first_pack";
                break;

            case ITEMTYPE.SMALL_GEM:
                key = "gems_100";
                break;

            case ITEMTYPE.BIG_GEM:
                key = "gems_750";
                break;

            case ITEMTYPE.SPECIAL:
                key = "special_pack";
                break;
            case ITEMTYPE.CRAZY:
                key = "crazy_pack";
                break;
        }
        string price = string.Empty;
        // If the price list doesn't have the SKU yet, priceTxt keeps its existing text.
        if (key != string.Empty && IapManager.instance.productList.TryGetValue(key, out price))
        {
            priceTxt.text = price;
        }

        // Every button listens to every payment event, which is why the handlers compare the SKU
        // with key; the handlers are removed in OnDestroy.
        IapManager._OnCompletePayment += new IapManager.OnCompletePayment(IapManager__OnCompletePayment);
        IapManager._OnFailPayment += new IapManager.OnCompletePayment(IapManager__OnFailPayment);
        Check();
    }

    /// <summary>
    /// Re-reads the one-time flag and greys the button once it is used up, for example right after
    /// first_pack is granted.
    /// </summary>
    public void Check()
    {
        if (itemType == ITEMTYPE.FIRST_PURCHASE)
        {
            canPurchase = ObscuredPrefs.GetInt("first_pack", 0) == 0;
        }
        else
            if (itemType == ITEMTYPE.SPECIAL)
            {
                canPurchase = ObscuredPrefs.GetInt("special_pack", 0) == 0;
            }
            else
                if (itemType == ITEMTYPE.CRAZY)
                {
                    canPurchase = ObscuredPrefs.GetInt("crazy_pack", 0) == 0;
                }

        if (!canPurchase)
        {
            // Only ever greys the button; nothing here restores the colour when canPurchase is
            // true.
            GetComponent<Image>().color = new Color32(100, 100, 100, 200);
        }
    }

    public void OnClick()
    {
        // Used-up packs ignore taps entirely, so no analytics are logged for them.
        if (!canPurchase) return;
        switch (itemType)
        {
            case ITEMTYPE.SMALL_GEM:
            case ITEMTYPE.BIG_GEM:
            case ITEMTYPE.FIRST_PURCHASE:
            case ITEMTYPE.SPECIAL:
            case ITEMTYPE.CRAZY:
                // The loading overlay stays up until either payment event reaches this button's
                // handlers.
                ShopController.Instance.loading.SetActive(true);
                IapManager.instance.PurchaseProduct(key);
                break;

            case ITEMTYPE.COIN_EXCHANGE:
                // An exchange only reacts when crystals are below 100, by showing the not-enough
                // panel.
                if (CoinManager.instance.TotalCrystal < 100)
                {
                    ShopController.Instance.notEnoughBoard.SetActive(true);
                }
                break;
        }

        // Logged for every tap that passes the canPurchase check, including ADS, where key is
        // empty.
        Constant.LogAnalytics("Shop Screen Action", "Shop tab", "Select a package", 0);
        Constant.LogAnalytics("Purchase", "Select package", key, 0);
    }

    void OnEnable()
    {
    }

    void IapManager__OnCompletePayment(string producId)
    {
        // The event carries the purchased SKU, and other buttons' SKUs are ignored here, so only
        // the button that started the purchase grants the reward.
        if (producId != key) return;


        ShopController.Instance.loading.SetActive(false);
        // Gem packs add their crystal count: 100 or 750.
        if (producId.Equals("gems_100"))
        {
            CoinManager.instance.TotalCrystal += 100;
        }

        if (producId.Equals("gems_750"))
        {
            CoinManager.instance.TotalCrystal += 750;
        }

        if (producId.Equals("special_pack"))
        {
            CoinManager.instance.TotalCoin += 500000;
            GunData.Unlock(GunData.TYPE.FIRE);
            PlayerData.UnLock(PlayerData.TYPE.GENJI);
            // These flag keys match the ones IapManager checks when it settles owned packs, so a
            // pack granted here is not granted again.
            ObscuredPrefs.SetInt("special_pack", 1);
        }

        if (producId.Equals("first_pack"))
        {
            CoinManager.instance.TotalCoin += 125000;
            ObscuredPrefs.SetInt("first_pack", 1);
        }

        if (producId.Equals("crazy_pack"))
        {
            CoinManager.instance.TotalCoin += 750000;
            GunData.Unlock(GunData.TYPE.THUNDER);
            PlayerData.UnLock(PlayerData.TYPE.KAMEN);
            ObscuredPrefs.SetInt("crazy_pack", 1);
        }
        // Backs up device data after the reward and then refreshes the greyed state.
        DeviceStatistics.instance.BackUp();
        Check();
        Constant.LogAnalytics("Purchase", "Pay package success", key, 0);
    }

    void IapManager__OnFailPayment(string producId)
    {
        // No SKU check here: any failed payment hides the shared loading overlay.
        ShopController.Instance.loading.SetActive(false);
    }

    void OnDestroy()
    {
        IapManager._OnCompletePayment -= new IapManager.OnCompletePayment(IapManager__OnCompletePayment);
        IapManager._OnFailPayment -= new IapManager.OnCompletePayment(IapManager__OnFailPayment);
    }
}
