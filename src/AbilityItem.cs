/*
 * Displays and sells the upgrade levels of one ability. Start reads the saved level from
 * ObscuredPrefs and either shows the max button (level 5 or more) or the next price, then lights
 * one grid child per level. While enabled, the item listens to CoinManager.On_UpdateCoin to grey
 * out the upgrade button when the player cannot afford it. OnClickUpgrade charges coins, raises
 * and saves the level, mirrors it into the static abilitys cache and redraws the same UI.
 */
using UnityEngine;

public class AbilityItem : MonoBehaviour
{
    public enum ABILITY_TYPE
    {
        LUCK,
        MAGNET,
        NONSTOP,
        SHIELD,
        TIME,
        DASH,
        /// <summary>
        /// Count sentinel, not a real ability; it sizes the abilitys array.
        /// </summary>
        MAX
    }

    /// <summary>
    /// One slot per ability before MAX, created lazily by SetUpgradeTime.
    /// </summary>
    public static int[] abilitys;

    public ABILITY_TYPE type;
    public UIGrid gridLevel;

    public GameObject btUpgrade;
    public GameObject btMax;

    public UILabel upgradeCoin;

    private int upgradeTime;

    /// <summary>
    /// Reads the saved prefs value through GetUpgradeTime, not the abilitys array.
    /// </summary>
    public static int GetAbility(AbilityItem.ABILITY_TYPE type)
    {
        return GetUpgradeTime(type);
    }
    public static void SetUpgradeTime(AbilityItem.ABILITY_TYPE type, int time)
    {
        if (AbilityItem.abilitys == null)
        {
            // On first use every slot is filled from saved prefs before the requested slot is
            // overwritten.
            AbilityItem.abilitys = new int[(int)AbilityItem.ABILITY_TYPE.MAX];
            for (int i = 0; i < AbilityItem.abilitys.Length; i++)
            {
                AbilityItem.abilitys[i] = AbilityItem.GetUpgradeTime((AbilityItem.ABILITY_TYPE)(i));
            }
        }
        AbilityItem.abilitys[(int)type] = time;
       
    }
    public static int GetUpgradeTime(AbilityItem.ABILITY_TYPE type)
    {
        // The key is "upgrade" plus the enum name, e.g. "upgradeSHIELD"; it yields 0 for a
        // never-upgraded ability.
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("upgrade" + type, 0);
    }

    void Start()
    {
        upgradeTime = GetUpgradeTime(type);
        
        if (upgradeTime >= 5)
        {
            btUpgrade.SetActive(false);
            btMax.SetActive(true);
        }
        else
        {
            // Price rises 500 per level: level 0 costs 500, level 4 costs 2500.
            int coin = 500 + upgradeTime * 500;
            upgradeCoin.text = coin + "";
        }

        // Children with an index below the level are shown; at level 2, children 0 and 1 are
        // active and the rest hidden.
        for (int i = 0; i < gridLevel.transform.childCount; i++)
        {
            if (i < upgradeTime)
            {
                gridLevel.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                gridLevel.transform.GetChild(i).gameObject.SetActive(false);
            }
            
        }
    }
    

    private void OnEnable()
    {
        CoinManager.On_UpdateCoin += CoinManager_On_UpdateCoin;
    }

    private void CoinManager_On_UpdateCoin()
    {
        int coin = 500 + upgradeTime * 500;
        // The button and its collider are both switched, so a disabled button also stops receiving
        // clicks.
        if (coin > (int)CoinManager.instance.TotalCoin)
        {
            btUpgrade.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            btUpgrade.GetComponent<Collider>().enabled = false;
        }
        else
        {
            btUpgrade.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            btUpgrade.GetComponent<Collider>().enabled = true;
        }
    }
    private void OnDisable()
    {
        CoinManager.On_UpdateCoin -= CoinManager_On_UpdateCoin; 
    }
    public void OnDestroy()
    {
        CoinManager.On_UpdateCoin -= CoinManager_On_UpdateCoin;
    }
    public void OnClickUpgrade()
    {
        int coin = 500 + upgradeTime * 500;


        // Re-checks the balance here, since the button state only changes when a coin update event
        // fires.
        if (coin <= (int)CoinManager.instance.TotalCoin)
        {
            SoundManager.PlaySound("Launch");
            CoinManager.instance.TotalCoin -= coin;
            upgradeTime++;
            // Persisting the level lets Start and GetUpgradeTime see it on later loads.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("upgrade" + type, upgradeTime);
            SetUpgradeTime(type, upgradeTime);

            coin = 500 + upgradeTime * 500;
            upgradeCoin.text = coin + "";

            for (int i = 0; i < gridLevel.transform.childCount; i++)
            {
                if (i < upgradeTime)
                {
                    gridLevel.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    gridLevel.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (upgradeTime >= 5)
            {
                btUpgrade.SetActive(false);
                btMax.SetActive(true);
            }
        }
    }
}
