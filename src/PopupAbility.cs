/*
 * Shows one ability's upgrade popup. Init takes the selected ItemAbility. UpdateStats reads its
 * saved upgrade count from ObscuredPrefs, fills in the level blocks, name, current and next-level
 * descriptions and price, and sets which upgrade buttons are visible. OnUpgradeClick spends coins,
 * saves the raised count, refreshes the item and the popup, and plays an effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAbility : MonoBehaviour {

    public GameObject btUpgrade;
    public GameObject btUpgradeMax;
    public GameObject btUpgradeDis;
    public Text name;
    public Text des;
    public Text desNext;
    public Text price;
    public Text textUpgrade;
    public Transform grid;
    public Image icon;
    ItemAbility selected;

    int upgradeTime = 0;

    int priceValue = 0;

    public Spine.Unity.SkeletonAnimation eff;

    public void Init(ItemAbility aItem)
    {
        selected = aItem;
        icon.sprite = selected.imageContent.sprite;

        UpdateStats();
    }

    void UpdateStats()
    {
        // The count is stored under "upgrade" plus the ability type name. A count of 0 means the
        // ability is not owned yet, hence the "Unlock" label.
        upgradeTime = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("upgrade" + selected.abilityType, 0);
        if (upgradeTime == 0)
        {
            textUpgrade.text = "Unlock";
        }
        else
        {
            textUpgrade.text = "Upgrade";
        }   

        // Blocks whose index is below the count are lit; for example, a count of 2 lights the
        // first two.
        for (int i = 0; i < grid.childCount; i ++)
        {
            if (i >= upgradeTime)
            {
                grid.GetChild(i).GetComponent<BlockStat>().Deactive();
            }
            else
            {
                grid.GetChild(i).GetComponent<BlockStat>().ActiveCurrent();
            }
        }

        bool max = false;
        // Five upgrades is the cap: the max button replaces the upgrade button, and no next level
        // or new price is computed.
        if (upgradeTime >= 5)
        {
            max = true;
            btUpgrade.SetActive(false);
            btUpgradeMax.SetActive(true);
        }
        
        switch (selected.abilityType)
        {
            case ItemAbility.ABILITY_TYPE.LUCK:
                name.text = "Lucky Leaf";
                des.text = "Description: ";
                // The luck rate is shown as a percentage; for example, 0.05 shows as 5.
                des.text += CustomLocalization.Get("ability_coin").Replace("[VALUE]", 
                    (Constant.luckyRate[upgradeTime] * 100).ToString());
                if (!max)
                {
                    desNext.text = "Next level: ";
                    // Below the cap this reads index upgradeTime + 1, up to 5, so the rate tables
                    // need at least six entries.
                    desNext.text += CustomLocalization.Get("ability_coin").Replace("[VALUE]", 
                        (Constant.luckyRate[upgradeTime + 1] * 100).ToString());
                    priceValue = Constant.luckyPrice[upgradeTime];
                }
                else
                {
                    desNext.text = string.Empty;
                }
                break;
            case ItemAbility.ABILITY_TYPE.SHIELD:
                name.text = "Shield";

                des.text = "Description: ";
                des.text += CustomLocalization.Get("ability_shield").Replace("[VALUE]",
                    Constant.shieldRate[upgradeTime].ToString());
                if (!max)
                {
                    desNext.text = "Next level: ";
                    desNext.text += CustomLocalization.Get("ability_shield").Replace("[VALUE]",
                        Constant.shieldRate[upgradeTime + 1].ToString());
                    priceValue = Constant.luckyPrice[upgradeTime];
                }
                else
                {
                    desNext.text = string.Empty;
                }
                break;
            case ItemAbility.ABILITY_TYPE.NONSTOP:
                name.text = "Nonstop Combo";

                des.text = "Description: ";
                des.text += CustomLocalization.Get("ability_combo").Replace("[VALUE]",
                    Constant.comboRate[upgradeTime].ToString());
                if (!max)
                {
                    desNext.text = "Next level: " + CustomLocalization.Get("ability_combo").Replace("[VALUE]",
                        Constant.comboRate[upgradeTime + 1].ToString());
                    priceValue = Constant.luckyPrice[upgradeTime];
                }
                else
                {
                    desNext.text = string.Empty;
                }
                break;
            case ItemAbility.ABILITY_TYPE.TIME:
                name.text = "Time Bonus";
                des.text = "Description: " + CustomLocalization.Get("ability_time").Replace("[VALUE]",
                    Constant.timeRate[upgradeTime].ToString());
                if (!max)
                {
                    desNext.text = "Next level: " + CustomLocalization.Get("ability_time").Replace("[VALUE]",
                        Constant.timeRate[upgradeTime + 1].ToString());
                    priceValue = Constant.luckyPrice[upgradeTime];
                }
                else
                {
                    desNext.text =string.Empty;
                }
                break;
        }
        price.text = priceValue.ToString("N0");
        if (!max)
        {
            // When coins fall short, btUpgradeDis is shown together with btUpgrade; otherwise it
            // is hidden.
            if (priceValue > CoinManager.instance.TotalCoin)
            {
                btUpgrade.SetActive(true);
                btUpgradeDis.SetActive(true);
                btUpgradeMax.SetActive(false);
            }
            else
            {
                btUpgrade.SetActive(true);
                btUpgradeDis.SetActive(false);
                btUpgradeMax.SetActive(false);
            }
        }
       
    }

    public void OnUpgradeClick()
    {
        // The coin check is repeated here, so a click without enough coins does nothing.
        if (CoinManager.instance.TotalCoin >= priceValue)
        {
            CoinManager.instance.TotalCoin -= priceValue;
            SoundManager.PlaySound("Launch");
            upgradeTime++;
            // The new count is saved before UpdateStats runs, because UpdateStats reads it back
            // from ObscuredPrefs.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("upgrade"+selected.abilityType, upgradeTime);
            selected.CheckUpdate();
            UpdateStats();


            eff.gameObject.SetActive(true);
            // Resetting to the setup pose lets the effect replay from its start on every upgrade.
            eff.Skeleton.SetToSetupPose();
            eff.state.SetAnimation(0, "animation", false);

            // The label joins the type and the new count, for example "SHIELD_3".
            Constant.LogAnalytics("Upgrade ability", "Upgrade success", selected.abilityType.ToString() + "_" + upgradeTime, 0);
            Constant.LogFirebaseEvent("Upgrade ability");
        }
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
    }
}
