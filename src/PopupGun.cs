/*
 * Drives the gun upgrade popup in the same shape as the hero popup: Init or InitLock loads the
 * gun's level table from GameData.Instance.listGun and calls UpgradeStats, which sets the name and
 * description, fills the damage, charge and ultimate bars, and picks the upgrade button.
 * currentUpgrade is one above the stored upgrade count, so listLevel[currentUpgrade - 1] is shown
 * as current and listLevel[currentUpgrade] is priced as the next upgrade. The number of table
 * entries is the level cap, and the last entry sets each bar's length. OnUpgrade pays coins and
 * saves the count, while OnUnlock pays gems or coins and hands control back to the ItemGun row.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopupGun : MonoBehaviour
{
    public Text nameTxt;
    public Text[] statTxt;
    public GameObject[] grid;
    public Text nextUpgrade;
    public Sprite[] imageIcon;
    public Sprite[] currency;
    public Image characterIcon;
    public Image currencyIcon;
    public Image currencyIconUnlock;
    public Text price;
    public Text nextLevelTxt;
    public Text priceUnlock;
    public GameObject btUpgrade;
    public GameObject btUpgradeMax;
    public GameObject btUpgradeDis;
    public GameObject nextLevel;
    public GameObject btUnlock;
    public GameObject btUnlockDis;
    public GameObject[] upgradeArrow;
    private int currentUpgrade;
    private int cost;
    private GunData.TYPE gunType;
    private GunDataConstant data;
    public ItemGun itemGun;
    public SkeletonAnimation eff;

    public void Init(GunData.TYPE pType, ItemGun item)
    {
        data = GameData.Instance.listGun[pType.ToString()];
        itemGun = item;
        // A stored count of 0 gives currentUpgrade 1: entry 0 is current and entry 1 is the next
        // purchase.
        currentUpgrade = GunData.GetUpgradeTime(pType) + 1;
        // The sprite is chosen by the enum's integer value, so imageIcon must follow GunData.TYPE
        // order.
        characterIcon.sprite = imageIcon[(int)pType];
        gunType = pType;
        UpgradeStats();
    }

    /// <summary>
    /// Also sets the name and description, so it depends only on data, gunType and currentUpgrade;
    /// a type with no case keeps the previous labels.
    /// </summary>
    public void UpgradeStats()
    {
        switch (gunType)
        {
            case GunData.TYPE.FIRE:
                nameTxt.text = "Lazer Beam";
                nextLevelTxt.text = CustomLocalization.Get("gun_fire");
                break;
            case GunData.TYPE.ICE:
                nameTxt.text = "Blizzard Gun";
                nextLevelTxt.text = CustomLocalization.Get("gun_ice");
                break;
            case GunData.TYPE.POISON:
                nameTxt.text = "Explosive\nBazooka";
                nextLevelTxt.text = CustomLocalization.Get("gun_poison");
                break;
            case GunData.TYPE.ROCKET:
                nameTxt.text = "Fusion Canon";
                nextLevelTxt.text = CustomLocalization.Get("gun_rocket");
                break;
            case GunData.TYPE.THUNDER:
                nameTxt.text = "Thunder\nCannon";
                nextLevelTxt.text = CustomLocalization.Get("gun_thunder");
                break;
            case GunData.TYPE.MELEE:
                nameTxt.text = "Saw Gun";
                nextLevelTxt.text = CustomLocalization.Get("gun_saw");
                break;
            case GunData.TYPE.PLASMA:
                nameTxt.text = "Rocket\nLauncher";
                nextLevelTxt.text = CustomLocalization.Get("gun_plasma");
                break;
        }

        
        CheckHealth(grid[0].transform);
        CheckSpeed(grid[1].transform);
        CheckFireRate(grid[2].transform);
        
        btUnlock.SetActive(false);
        //Check max level
        if (currentUpgrade >= data.listLevel.Count)
        {
            btUpgradeMax.SetActive(true);
            btUpgradeDis.SetActive(false);
            btUpgrade.SetActive(false);
        }
        else
        {
                currencyIcon.sprite = currency[0];
                // The price is read from the next level's entry on every call instead of being
                // cached.
                price.text = data.listLevel[currentUpgrade].cost.ToString("N0");
                // When coins fall short, btUpgradeDis is shown alongside btUpgrade.
                if (CoinManager.instance.TotalCoin < data.listLevel[currentUpgrade].cost)
                {
                    btUpgradeMax.SetActive(false);
                    btUpgradeDis.SetActive(true);
                    btUpgrade.SetActive(true);
                }
                else
                {
                    btUpgradeMax.SetActive(false);
                    btUpgradeDis.SetActive(false);
                    btUpgrade.SetActive(true);
                }

        }

    }

    /// <summary>
    /// Runs UpgradeStats first and then replaces its buttons with the unlock controls, since
    /// UpgradeStats hides btUnlock.
    /// </summary>
    public void InitLock(GunData.TYPE pType, ItemGun item)
    {
        data = GameData.Instance.listGun[pType.ToString()];
        itemGun = item;
        currentUpgrade = GunData.GetUpgradeTime(pType) + 1;
        characterIcon.sprite = imageIcon[(int)pType];
        gunType = pType;
        UpgradeStats();
        btUpgradeMax.SetActive(false);
        btUpgradeDis.SetActive(false);
        btUpgrade.SetActive(false);
        btUnlock.SetActive(true);
        priceUnlock.text = data.unlockCost.ToString("N0");
        // btUnlockDis appears when the matching balance is below unlockCost; other cost types
        // leave it unchanged.
        if (data.costType == Constant.COST_TYPE.COIN)
        {
            if (CoinManager.instance.TotalCoin >= data.unlockCost)
            {
                btUnlockDis.SetActive(false);
            }
            else
            {
                btUnlockDis.SetActive(true);
            }
        }
        else if (data.costType == Constant.COST_TYPE.GEM)
        {
            if (CoinManager.instance.TotalCrystal >= data.unlockCost)
            {
                btUnlockDis.SetActive(false);
            }
            else
            {
                btUnlockDis.SetActive(true);
            }
        }

        // The icon is chosen by comparison: GEM uses currency[1] and every other type uses
        // currency[0].
        if (GameData.Instance.listGun[gunType.ToString()].costType == Constant.COST_TYPE.GEM)
        {
            currencyIconUnlock.sprite = currency[1];
        }
        else
        {
            currencyIconUnlock.sprite = currency[0];
        }
    }
    
    /// <summary>
    /// Fills the first bar from damage values with no fixed cap: the final level's damage sets how
    /// many cells show. Example: final damage 8, current 4 and next 5 give cells 0 to 3 current,
    /// cell 4 as the upgrade with the arrow on, cells 5 to 7 inactive, and every later child
    /// hidden.
    /// </summary>
    private void CheckHealth(Transform grid)
    {
        upgradeArrow[0].SetActive(false);
        for (var i = 0; i < grid.childCount; i++)
        {
            if (i >= data.listLevel[data.listLevel.Count - 1].damage)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < data.listLevel[currentUpgrade - 1].damage)
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else if (i < data.listLevel[currentUpgrade].damage)
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveUpgrade();
                    upgradeArrow[0].SetActive(true);
                }
                else
                {
                    grid.GetChild(i).GetComponent<BlockStat>().Deactive();
                }
            }
            
        }
    }

    /// <summary>
    /// A shorter charge time fills more cells: RoundToInt((35 - chargeTime) / 3). Example: a final
    /// charge time of 20 shows 5 cells; current 29 fills 2 and next 26 marks cell 2 as the upgrade.
    /// </summary>
    private void CheckSpeed(Transform grid)
    {
        upgradeArrow[1].SetActive(false);
        var max = Mathf.RoundToInt((35 - data.listLevel[data.listLevel.Count - 1].chargeTime) / 3f);
        for (var i = 0; i < grid.childCount; i++)
        {
            if (i >= max)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < Mathf.RoundToInt((35 - data.listLevel[currentUpgrade - 1].chargeTime) / 3f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else if (i < Mathf.RoundToInt((35 - data.listLevel[currentUpgrade].chargeTime) / 3f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveUpgrade();
                    upgradeArrow[1].SetActive(true);
                }
                else
                {
                    grid.GetChild(i).GetComponent<BlockStat>().Deactive();
                }
            }
        }
    }

    /// <summary>
    /// Uses ultimateLevel directly as the cell count, with the last entry setting how many cells
    /// are visible.
    /// </summary>
    private void CheckFireRate(Transform grid)
    {
        upgradeArrow[2].SetActive(false);
        var max = data.listLevel[data.listLevel.Count - 1].ultimateLevel;
        for (var i = 0; i < grid.childCount; i++)
        {
            if (i >= max)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < data.listLevel[currentUpgrade - 1].ultimateLevel)
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else if (i < data.listLevel[currentUpgrade].ultimateLevel)
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveUpgrade();
                    upgradeArrow[2].SetActive(true);
                }
                else
                {
                    grid.GetChild(i).GetComponent<BlockStat>().Deactive();
                }
            }
        }
    }

    public void OnBack()
    {
        // Closing is blocked while the tutorial dialog plays.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying) return;

        gameObject.SetActive(false);
        Constant.LogAnalytics("Upgrade gun", "Dismiss popup");
    }

    public void OnUpgrade()
    {

        // In the tutorial only the FIRE gun may be upgraded; the dialog step is set before the
        // coin check and stays set even if coins are short.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
        {
            if (gunType != GunData.TYPE.FIRE) return;
            TalkDialogShop.Instance.Step = 8;
        }


        // There is no tutorial discount here: the table price is charged as it stands.
        if (CoinManager.instance.TotalCoin >= data.listLevel[currentUpgrade].cost)
        {
            CoinManager.instance.TotalCoin -= data.listLevel[currentUpgrade].cost;
            SoundManager.PlaySound("Launch");
            // Writes the value before the increment, one above the count Init read.
            ObscuredPrefs.SetInt("UpgradeTime" + gunType.ToString(), currentUpgrade);
            currentUpgrade = currentUpgrade + 1;
            itemGun.CheckUpdate();
            // Re-runs after the increment so the next price, bars and buttons follow the new
            // level.
            UpgradeStats();
            eff.gameObject.SetActive(true);
            eff.Skeleton.SetToSetupPose();
            eff.state.SetAnimation(0, "animation", false);
            Constant.LogAnalytics("Upgrade gun", "Upgrade success", gunType.ToString() + "_" + currentUpgrade);
            Constant.LogFirebaseEvent("Upgrade Gun");
        }
    }

    /// <summary>
    /// Cost types other than GEM are paid in coins; only the gem path logs an extra event.
    /// </summary>
    public void OnUnlock()
    {
        if (data.costType == Constant.COST_TYPE.GEM)
        {
            if (CoinManager.instance.TotalCrystal >= data.unlockCost)
            {
                CoinManager.instance.TotalCrystal -= data.unlockCost;
                Unlock();
                Constant.LogAnalytics("Gem", "Unlock gun", gunType.ToString());
            }
        }
        else
        {
            if (CoinManager.instance.TotalCoin >= data.unlockCost)
            {
                CoinManager.instance.TotalCoin -= data.unlockCost;
                Unlock();
            }
        }
    }

    /// <summary>
    /// Marks the gun unlocked by writing 1 under its unlockgun key, then closes the popup and
    /// refreshes and selects the ItemGun row.
    /// </summary>
    private void Unlock()
    {
        SoundManager.PlaySound("Unlock");
        ObscuredPrefs.SetInt("unlockgun" + gunType.ToString(), 1);
        gameObject.SetActive(false);
        itemGun.CheckUpdate();
        itemGun.OnOpenDone();
        itemGun.Select();
        Constant.LogAnalytics("Upgrade gun", "Unlock success", gunType.ToString());
        Constant.LogFirebaseEvent("Unlock gun");
    }

}
