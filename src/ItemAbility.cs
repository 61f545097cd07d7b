/*
 * Shop tile for one ability upgrade, built on ItemShop's shared UI fields. CheckUpdate reads the
 * stored upgrade count, shows the next price from Constant.luckyPrice, switches the buy button
 * sprite by whether the player has enough coins, and labels the ability Active or Inactive. A
 * count of 5 or more hides the buy panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemAbility : ItemShop
{
    public enum ABILITY_TYPE
    {
        LUCK, MAGNET, NONSTOP, SHIELD, TIME, DASH, MAX
    }

    public ABILITY_TYPE abilityType;
    public bool isSelect;
    public GameObject bgbuy;
    public Sprite btDisable;
    public Sprite btEnable;
    private bool isLock;
    /// <summary>
    /// Locking hides all three buttons except the lock; unlocking shows select but leaves
    /// btSelected as it was.
    /// </summary>
    public bool IsLock
    {
        get { return isLock; }
        set
        {
            isLock = value;
            if (isLock)
            {
                btLock.SetActive(true);
                btSelect.SetActive(false);
                btSelected.SetActive(false);
            }
            else
            {
                btLock.SetActive(false);
                btSelect.SetActive(true);
            }

        }
    }
    void Start()
    {
        botText.gameObject.SetActive(true);
        CheckUpdate();
    }

    public void CheckUpdate()
    {
        Init();
        // Only four types get a name here; the other types leave nameTxt unchanged.
        switch (abilityType)
        {
            case ABILITY_TYPE.LUCK:
                nameTxt.text = "Luck";
                break;

            case ABILITY_TYPE.SHIELD:
                nameTxt.text = "Shield";
                break;

            case ABILITY_TYPE.NONSTOP:
                nameTxt.text = "Combo\nkeeper";
                break;

            case ABILITY_TYPE.TIME:
                nameTxt.text = "Time\nFrozen";
                break;
        }

        // The stored count doubles as an index into Constant.luckyPrice. For example, a count of 2
        // shows and compares against luckyPrice[2], and a count of 5 or more skips the price
        // entirely.
        int value = GetUpgradeTime(abilityType);
        if (value >= 5)
        {
            bgbuy.SetActive(false);
        }
        else
        {
            bgbuy.SetActive(true);
            unlockValue.text = Constant.luckyPrice[value].ToString("N0");

            // The enabled or disabled sprite goes on the first child of btSelected, which acts as
            // the buy button.
            Image btImage = btSelected.transform.GetChild(0).GetComponent<Image>();


            if (CoinManager.instance.TotalCoin < Constant.luckyPrice[value])
            {
                btImage.sprite = btDisable;
            }
            else
            {
                btImage.sprite = btEnable;
            }
        }

        // A count of 0 shows Inactive. Any higher count shows Active with the level, and
        // btSelected stays visible only below 5: a count of 3 keeps it, a count of 5 hides it.
        if (value == 0)
        {
            botText.text = "Inactive";
            botText.color = Color.white;
            btSelected.SetActive(false);
            selectEffect.SetActive(false);
            btSelect.SetActive(true);
        }
        else
        {
            botText.text = "Active";
            botText.color = Color.green;
            nameTxt.text += "\nLv." + GetUpgradeTime(abilityType);
            selectEffect.SetActive(true);
            btSelected.SetActive(value < 5);
            btSelect.SetActive(false);

        }
    }

    /// <summary>
    /// Key is "upgrade" plus the enum name, for example "upgradeSHIELD"; a missing key reads as 0.
    /// </summary>
    public static int GetUpgradeTime(ABILITY_TYPE type)
    {
        return ObscuredPrefs.GetInt("upgrade" + type, 0);
    }

    public void Init()
    {

    }

    public override void OnOpenDone()
    {
        base.OnOpenDone();
    }

    /// <summary>
    /// Select is not overridden in this class, so it runs ItemShop's empty version and the click
    /// only plays the select sound.
    /// </summary>
    public override void OnClickSelect()
    {
        base.OnClickSelect();
        Select();
    }

    public override void OnClickInfo()
    {
        base.OnClickInfo();
        // Hands this tile to the ability detail view so it can show and act on this ability.
        AbilityView.instance.OnOpenDetail(this);
    }

    public override void UnSelect()
    {
        base.UnSelect();
        // Restores the buttons from the current lock state instead of assuming the tile is
        // unlocked.
        btLock.SetActive(IsLock);
        btSelect.SetActive(!IsLock);
        btSelected.SetActive(false);
        selectEffect.SetActive(false);
        isSelect = false;
    }

    public void OnClickBuy()
    {
    }
}
