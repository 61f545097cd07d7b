/*
 * Drives the hero upgrade popup: Init or InitLock loads the hero's level table from GameData, sets
 * the icon and display name, and calls UpgradeStats, which fills three stat bars, the ability line
 * and the upgrade button state. The state these methods share is data plus currentUpgrade, which
 * is one above the stored upgrade count, so listLevel[currentUpgrade - 1] is shown as the current
 * level and listLevel[currentUpgrade] as the level an upgrade would reach. OnUpgrade spends coins,
 * stores the new count and re-runs UpgradeStats, while OnUnlock spends coins or gems and hands
 * control back to the ItemHero row. While the shop tutorial dialog plays, only the default hero
 * can be upgraded, and UpgradeStats prices that upgrade at zero when the tutorial upgrade flag is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopupCharacter : MonoBehaviour
{
    public Text nameTxt;
    public Text[] statTxt;
    public GameObject[] grid;
    public Text ability;
    public Text nextUpgrade;
    public Sprite[] imageIcon;
    public Sprite[] currency;
    public Image characterIcon;
    public Image currencyIcon;
    public Image currencyIconUnlock;
    public Text price;
    public Text priceUnlock;
    public GameObject btUpgrade;
    public GameObject btUpgradeMax;
    public GameObject btUpgradeDis;
    public GameObject nextLevel;
    public GameObject btUnlock;
    public GameObject btLockDis;
    public GameObject[] upgradeArrow;
    /// <summary>
    /// One above PlayerData.GetUpgradeTime; it serves both as the 1-based level shown and as the
    /// index of the next level in data.listLevel.
    /// </summary>
    private int currentUpgrade;
    /// <summary>
    /// Price of the next level as last set by UpgradeStats, zeroed in the tutorial case; OnUpgrade
    /// charges this cached value, so UpgradeStats must have run before it.
    /// </summary>
    private int cost;
    private PlayerData.TYPE playerType;
    private PlayerDataConstant data;
    public ItemHero heroItem;
    public SkeletonAnimation eff;

    public void Init(PlayerData.TYPE pType, ItemHero item)
    {
        // The table is keyed by the enum's name, so each TYPE value passed in needs a matching
        // entry in GameData.Instance.listChar.
        data = GameData.Instance.listChar[pType.ToString()];
        heroItem = item;
        // Example: a stored count of 0 gives currentUpgrade 1, so entry 0 is shown as current and
        // entry 1 as the next upgrade.
        currentUpgrade = PlayerData.GetUpgradeTime(pType) + 1;
        // Indexed by the enum's integer value, so imageIcon must list its sprites in TYPE order.
        characterIcon.sprite = imageIcon[(int)pType];
        playerType = pType;
        // A type with no case here leaves the label holding whatever name it showed before.
        switch (pType)
        {
            case PlayerData.TYPE.DEFAULT:
                nameTxt.text = "Zet-man";
                break;
            case PlayerData.TYPE.IRON:
                nameTxt.text = "Argent";
                break;
            case PlayerData.TYPE.MONEY:
                nameTxt.text = "Noir";
                break;
            case PlayerData.TYPE.STORM:
                nameTxt.text = "Troop";
                break;
            case PlayerData.TYPE.CYBORG:
                nameTxt.text = "Hammer";
                break;
            case PlayerData.TYPE.RAMBO:
                nameTxt.text = "Bracer";
                break;
            case PlayerData.TYPE.KAMEN:
                nameTxt.text = "Axel";
                break;
            case PlayerData.TYPE.GENJI:
                nameTxt.text = "Jin";
                break;
        }
        // Runs last because it reads data, currentUpgrade and playerType set above.
        UpgradeStats();
    }

    /// <summary>
    /// Recomputes everything that depends on currentUpgrade; it is called from Init, InitLock and
    /// after each upgrade, and each bar compares entry currentUpgrade - 1 with entry
    /// currentUpgrade.
    /// </summary>
    public void UpgradeStats()
    {
        //Upgrade
        cost = data.listLevel[currentUpgrade].upgradeCost;
        // In the shop tutorial the default hero's upgrade costs nothing, but only while the dialog
        // is still playing.
        if (TalkDialogShop.tutUpgrade && playerType == PlayerData.TYPE.DEFAULT)
        {
            if (TalkDialogShop.Instance.isPlaying)
            {
                cost = 0;
            }
            
        }

        // The grid order is fixed: child 0 is the health bar, 1 speed and 2 fire rate, matching
        // upgradeArrow indices 0 to 2.
        CheckHealth(grid[0].transform);
        CheckSpeed(grid[1].transform);
        CheckFireRate(grid[2].transform);
        //Ability
        if (data.listLevel[currentUpgrade - 1].abilityType == string.Empty)
        {
            ability.text = "Ability: None";
            nextUpgrade.text = "No special ability";
        }
        else
        {
            var abi = data.listLevel[currentUpgrade - 1].abilityType.ToString();
            ability.text = "Ability: " + abi;
            nextUpgrade.text = abi + " lv." + data.listLevel[currentUpgrade - 1].level + ": ";
            // Fractional rates are multiplied by 100 for percentage wording, e.g. abilityRate 0.15
            // becomes 15 in the [VALUE] slot, while EXTRA HP, FLASH, COMBO UP, ARMOR and TIME
            // CONTROL show the raw rate; unknown names fall through to N/A.
            switch (abi)
            {
                case "BOOST POINT":
                    nextUpgrade.text += CustomLocalization.Get("boost_point").Replace("[VALUE]", (data.listLevel[currentUpgrade - 1].abilityRate * 100).ToString());
                    break;
                case "BOOST COIN":
                    nextUpgrade.text += CustomLocalization.Get("boost_coin").Replace("[VALUE]", (data.listLevel[currentUpgrade - 1].abilityRate * 100).ToString());
                    break;
                case "EXTRA HP":
                    nextUpgrade.text += CustomLocalization.Get("extra_hp").Replace("[VALUE]", data.listLevel[currentUpgrade - 1].abilityRate.ToString());
                    break;
                case "DOUBLE DAMAGE":
                    // Replaces the prefix built above, so this ability is labelled Critical rather
                    // than by its data name.
                    nextUpgrade.text = "Critical lv." + data.listLevel[currentUpgrade - 1].level + ": ";
                    nextUpgrade.text += CustomLocalization.Get("double_damage").Replace("[VALUE]", (data.listLevel[currentUpgrade - 1].abilityRate * 100).ToString());
                    break;
                case "MAGNET":
                    nextUpgrade.text += CustomLocalization.Get("magnet");
                    break;
                case "DOUBLE COIN":
                    nextUpgrade.text += CustomLocalization.Get("double_coin").Replace("[VALUE]", (data.listLevel[currentUpgrade - 1].abilityRate * 100).ToString());
                    break;
                case "SPEED UP":
                    nextUpgrade.text += CustomLocalization.Get("speed_up").Replace("[VALUE]", (data.listLevel[currentUpgrade - 1].abilityRate * 100).ToString());
                    break;
                case "EVADE ATTACK":
                    nextUpgrade.text += "Chance " + data.listLevel[currentUpgrade - 1].abilityRate * 100 + "%.";
                    break;
                case "LAST STAND":
                    nextUpgrade.text += "Fire rate increase " + data.listLevel[currentUpgrade - 1].abilityRate * 100 + "% when low HP.";
                    break;
                case "FLASH":
                    nextUpgrade.text += CustomLocalization.Get("flash").Replace("[VALUE]", data.listLevel[currentUpgrade - 1].abilityRate.ToString());
                    break;
                case "COMBO UP":
                    nextUpgrade.text += CustomLocalization.Get("combo_up").Replace("[VALUE]", data.listLevel[currentUpgrade - 1].abilityRate.ToString());
                    break;
                case "QUICK CHARGE":
                    nextUpgrade.text += CustomLocalization.Get("quick_charge").Replace("[VALUE]", (data.listLevel[currentUpgrade - 1].abilityRate * 100).ToString());
                    break;
                case "ARMOR":
                    nextUpgrade.text += CustomLocalization.Get("armor").Replace("[VALUE]", data.listLevel[currentUpgrade - 1].abilityRate.ToString());
                    break;
                case "TIME CONTROL":
                    nextUpgrade.text += "Shield create after " + data.listLevel[currentUpgrade - 1].abilityRate + " untouch seconds.";
                    break;
                default:
                    nextUpgrade.text += "N/A.";
                    break;
            }
        }
        // Upgrades are paid in coins, currency[0]; btUnlock is hidden here and InitLock turns it
        // back on after this method returns.
        currencyIcon.sprite = currency[0];
        btUnlock.SetActive(false);
        //Check max level
        if (currentUpgrade >= data.maxUpgrade)
        {
            btUpgradeMax.SetActive(true);
            btUpgradeDis.SetActive(false);
            btUpgrade.SetActive(false);
        } else
        {

            // N0 formats with group separators and no decimals in the current culture, e.g. 12500
            // as 12,500 under an English culture.
            price.text = cost.ToString("N0");
            //Check enough cost
            if (CoinManager.instance.TotalCoin < cost)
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
    /// Same setup as Init, then it overrides the button state UpgradeStats chose with the unlock
    /// controls; the order matters because UpgradeStats hides btUnlock.
    /// </summary>
    public void InitLock(PlayerData.TYPE pType, ItemHero item)
    {
        data = GameData.Instance.listChar[pType.ToString()];
        heroItem = item;
        currentUpgrade = PlayerData.GetUpgradeTime(pType) + 1;
        characterIcon.sprite = imageIcon[(int)pType];
        playerType = pType;
        switch (pType)
        {
            case PlayerData.TYPE.DEFAULT:
                nameTxt.text = "Zet-man";
                break;
            case PlayerData.TYPE.IRON:
                nameTxt.text = "Argent";
                break;
            case PlayerData.TYPE.MONEY:
                nameTxt.text = "Noir";
                break;
            case PlayerData.TYPE.STORM:
                nameTxt.text = "Troop";
                break;
            case PlayerData.TYPE.CYBORG:
                nameTxt.text = "Hammer";
                break;
            case PlayerData.TYPE.RAMBO:
                nameTxt.text = "Bracer";
                break;
            case PlayerData.TYPE.KAMEN:
                nameTxt.text = "Axel";
                break;
            case PlayerData.TYPE.GENJI:
                nameTxt.text = "Jin";
                break;
        }
        UpgradeStats();
        // Casts costType to an index, so the currency array must be ordered like
        // Constant.COST_TYPE.
        currencyIconUnlock.sprite = currency[(int)GameData.Instance.listChar[pType.ToString()].costType];
        btUpgradeMax.SetActive(false);
        btUpgradeDis.SetActive(false);
        btUpgrade.SetActive(false);
        btUnlock.SetActive(true);
        priceUnlock.text = data.unlockCost.ToString("N0");
        // btLockDis shows when the matching balance is below unlockCost; a cost type other than
        // COIN or GEM leaves it in its previous state.
        if (data.costType == Constant.COST_TYPE.COIN)
        {
            if (CoinManager.instance.TotalCoin >= data.unlockCost)
            {
                btLockDis.SetActive(false);
            }
            else
            {
                btLockDis.SetActive(true);
            }
        }
        else if (data.costType == Constant.COST_TYPE.GEM)
        {
            if (CoinManager.instance.TotalCrystal >= data.unlockCost)
            {
                btLockDis.SetActive(false);
            }
            else
            {
                btLockDis.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows at most six health cells, hiding children past index 5; the arrow is cleared first and
    /// only re-enabled when a cell lies between the current and next value. Example: current health
    /// 3 and next 4 mark cells 0 to 2 current, cell 3 as the upgrade with the arrow on, and cells 4
    /// and 5 inactive.
    /// </summary>
    private void CheckHealth(Transform grid)
    {
        upgradeArrow[0].SetActive(false);
        for (var i = 0; i < grid.childCount; i++)
        {
            if (i > 5)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < data.listLevel[currentUpgrade - 1].health)
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else if (i < data.listLevel[currentUpgrade].health)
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
    /// Maps move speed to a cell count as RoundToInt((speed - 2) / 0.4), and the final level's
    /// speed sets how many cells are visible. Example: a final speed of 4.0 shows 5 cells; current
    /// 3.2 fills 3 and next 3.6 marks cell 3 as the upgrade. Rounding instead of truncating keeps a
    /// float result such as 2.9999 at 3.
    /// </summary>
    private void CheckSpeed(Transform grid)
    {
        upgradeArrow[1].SetActive(false);
        int max = Mathf.RoundToInt((data.listLevel[data.maxUpgrade - 1].moveSpeed - 2) / 0.4f);
        for (int i = 0; i < grid.childCount; i++)
        {
            if (i >= max)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < Mathf.RoundToInt((data.listLevel[currentUpgrade - 1].moveSpeed - 2) / 0.4f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else if (i < Mathf.RoundToInt((data.listLevel[currentUpgrade].moveSpeed - 2) / 0.4f))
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
    /// Fire rate counts down: cells = RoundToInt((0.25 - fireRate) / 0.01), so a smaller value
    /// fills more cells. Example: a final rate of 0.15 shows 10 cells; current 0.20 fills 5 and
    /// next 0.18 marks cells 5 and 6 as the upgrade.
    /// </summary>
    private void CheckFireRate(Transform grid)
    {
        upgradeArrow[2].SetActive(false);
        int max = Mathf.RoundToInt((0.25f - data.listLevel[data.maxUpgrade - 1].fireRate) / 0.01f);
        for (int i = 0; i < grid.childCount; i++)
        {
            if (i >= max)
            {
                grid.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                grid.GetChild(i).gameObject.SetActive(true);
                if (i < Mathf.RoundToInt((0.25f - data.listLevel[currentUpgrade - 1].fireRate) / 0.01f))
                {
                    grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
                }
                else if (i < Mathf.RoundToInt((0.25f - data.listLevel[currentUpgrade].fireRate) / 0.01f))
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
        // The popup cannot be closed while the tutorial dialog plays.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying) return;

        gameObject.SetActive(false);
        Constant.LogAnalytics("Upgrade Character", "Dismiss popup", playerType.ToString());
    }

    public void OnUpgrade()
    {
        // During the tutorial only the default hero may be upgraded, and the dialog step is set
        // before the coin check, whether or not the purchase then succeeds.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
        {
            if (playerType != PlayerData.TYPE.DEFAULT) return;
            TalkDialogShop.Instance.Step = 25;
        }

        // Charges the cost cached by the last UpgradeStats call, which is zero in the tutorial
        // case.
        if (CoinManager.instance.TotalCoin >= cost)
        {
            CoinManager.instance.TotalCoin -= cost;
            SoundManager.PlaySound("Launch");
            // Saves the value before the increment, one above the count read in Init; e.g. a count
            // of 2 gives currentUpgrade 3, which is written as 3 and then becomes 4.
            ObscuredPrefs.SetInt("UpgradeTime" + playerType.ToString(), currentUpgrade);
            currentUpgrade = currentUpgrade + 1;
            heroItem.CheckUpdate();
            // Refreshes after the increment so the bars, ability text, cost and buttons reflect
            // the new level.
            UpgradeStats();
            eff.gameObject.SetActive(true);
            // Resetting to the setup pose lets the one-shot effect replay from its start on
            // repeated upgrades.
            eff.Skeleton.SetToSetupPose();
            eff.state.SetAnimation(0, "animation", false);
            Constant.LogAnalytics("Shop Screen Action", "Hero tab", "Upgrade hero"+ playerType.ToString() + "level " + currentUpgrade);
            Constant.LogAnalytics("Upgrade Character", "Upgrade succes", playerType.ToString() + "_" + currentUpgrade);
            Constant.LogFirebaseEvent("Upgrade character");
        }
    }

    /// <summary>
    /// Reads the same GameData entry as data; payment is taken before Unlock runs, and a cost type
    /// other than COIN or GEM does nothing.
    /// </summary>
    public void OnUnlock()
    {
        if (GameData.Instance.listChar[playerType.ToString()].costType == Constant.COST_TYPE.COIN)
        {
            if (CoinManager.instance.TotalCoin >= GameData.Instance.listChar[playerType.ToString()].unlockCost)
            {
                CoinManager.instance.TotalCoin -= GameData.Instance.listChar[playerType.ToString()].unlockCost;
                Unlock();
            }
        } else if (GameData.Instance.listChar[playerType.ToString()].costType == Constant.COST_TYPE.GEM)
        {
            if (CoinManager.instance.TotalCrystal >= GameData.Instance.listChar[playerType.ToString()].unlockCost)
            {
                CoinManager.instance.TotalCrystal -= GameData.Instance.listChar[playerType.ToString()].unlockCost;
                Unlock();
                Constant.LogAnalytics("Gem", "Unlock hero", playerType.ToString());
            }
        }
    }

    /// <summary>
    /// Records the unlock through PlayerData, closes the popup, then refreshes and selects the
    /// ItemHero row that opened it.
    /// </summary>
    private void Unlock()
    {
        SoundManager.PlaySound("Unlock");
        PlayerData.UnLock(playerType);
        gameObject.SetActive(false);
        heroItem.CheckUpdate();
        heroItem.OnOpenDone();
        heroItem.Select();
        Constant.LogAnalytics("Upgrade Character", "Unlock hero", playerType.ToString());
        
        Constant.LogFirebaseEvent("Unlock character");
    }
}
