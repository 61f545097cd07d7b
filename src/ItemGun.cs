/*
 * Shop tile for one gun, built on ItemShop. Each time it is enabled, it refreshes lock state,
 * display name, level, unlock cost and currency icon from GameData.Instance.listGun, keyed by the
 * enum name. The static selected field keeps a single chosen gun: Select unselects the previous
 * tile and stores the choice through GunData.SetIndex. While the shop tutorial in TalkDialogShop
 * is playing, only the FIRE gun reacts to taps, and taps move the tutorial to later steps.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class ItemGun : ItemShop
{

    public bool isSelect;
    public Sprite[] currency;
    private bool isLock;

    /// <summary>
    /// Shared by every ItemGun, so selecting any tile can unselect the one chosen before.
    /// </summary>
    public static ItemGun selected;
    public GunData.TYPE gunType;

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
    }
    void OnEnable()
    {
        CheckUpdate();
    }

    public void CheckUpdate()
    {
        Init();
        switch (gunType)
        {
            case GunData.TYPE.FIRE:
                nameTxt.text = "Lazer Beam";
                break;

            case GunData.TYPE.ICE:
                nameTxt.text = "Blizzard\nGun";

                break;

            case GunData.TYPE.POISON:
                nameTxt.text = "Explosive\nBazooka";

                break;

            case GunData.TYPE.ROCKET:
                nameTxt.text = "Fusion\nCanon";

                break;

            case GunData.TYPE.THUNDER:
                nameTxt.text = "Thunder\nCannon";

                break;

            case GunData.TYPE.MELEE:
                nameTxt.text = "Saw Gun";

                break;

            case GunData.TYPE.PLASMA:
                nameTxt.text = "Rocket\nLauncher";

                break;
        }

        // Shown level is the stored upgrade count plus one, so 0 upgrades shows "Lv.1". With a
        // listLevel.Count of 5, 4 upgrades give lv 5 and the text "Max".
        int lv = GunData.GetUpgradeTime(gunType) + 1;
        nameTxt.text += "\nLv." + lv;

        // currency[1] is the gem icon and currency[0] covers every other cost type.
        if (GameData.Instance.listGun[gunType.ToString()].costType == Constant.COST_TYPE.GEM)
        {
            unlockCurrency.sprite = currency[1];
        }
        else
        {
            unlockCurrency.sprite = currency[0];
        }

        unlockValue.text = GameData.Instance.listGun[gunType.ToString()].unlockCost.ToString("N0");
        if (lv >= GameData.Instance.listGun[gunType.ToString()].listLevel.Count)
        {
            selectedText.text = "Max";
        }

    }

    public void Init()
    {
        // Goes through the IsLock setter so the lock and select buttons follow GunData.
        IsLock = GunData.IsLock(gunType);
    }

    public override void OnOpenDone()
    {
        base.OnOpenDone();
        // Unselected tiles are dimmed to grey (100,100,100); the selected one stays white.
        if (!this.isSelect)
        {
            imageContent.color = new Color32(100, 100, 100, 255);
        }
        else
            imageContent.color = Color.white;
    }

    public override void Select()
    {

        base.Select();
        // The previous tile is unselected before selected is reassigned. Reselecting the same tile
        // unselects it and then selects it again, so it still ends selected.
        if (selected != null)
        {
            selected.UnSelect();
        }
        selected = this;
        selectEffect.SetActive(true);
        GunData.SetIndex((int)gunType);
        imageContent.color = Color.white;
        isSelect = true;
        btLock.SetActive(false);
        btSelect.SetActive(false);
        btSelected.SetActive(true);
        Constant.LogAnalytics("Shop Screen Action", "Gun tab", "Select gun" + gunType.ToString(), 0);
    }

    public override void OnClickSelect()
    {
        // At tutorial step 3, only the FIRE gun can be selected, and selecting it moves the
        // tutorial to step 4.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying && TalkDialogShop.Instance.Step == 3)
        {
            if (gunType != GunData.TYPE.FIRE)
            {
                return;
            }
            else
            {
                TalkDialogShop.Instance.Step = 4;
                base.OnClickSelect();
                Select();
            }
        }
        else
        {
            base.OnClickSelect();
            Select();
        }
    }

    public override void OnClickInfo()
    {
        // While the tutorial plays, at any step, info taps on guns other than FIRE are ignored.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
        {
            if (gunType != GunData.TYPE.FIRE)
            {
                return;
            }
        }
        base.OnClickInfo();
        // The first tap on an unlocked tile selects it, and a second tap opens its details, which
        // moves a running tutorial to step 7. A tap on a locked tile goes to the buy dialog
        // instead.
        if (!IsLock)
        {
            if (selected != this)
            {
                OnClickSelect();
            }
            else
            {
                GunView.instance.OnOpenDetail((int)gunType, this);
                if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
                {
                    TalkDialogShop.Instance.Step = 7;
                }
            }
        }
        else
        {
            OnClickBuy();
        }
    }

    public override void UnSelect()
    {
        base.UnSelect();
        btLock.SetActive(IsLock);
        btSelect.SetActive(!IsLock);
        btSelected.SetActive(false);
        selectEffect.SetActive(false);
        isSelect = false;
        imageContent.color = new Color32(100, 100, 100, 255);
    }

    /// <summary>
    /// Declared without override, so it hides ItemShop.OnClickBuy and plays no sound; calls made
    /// through an ItemShop reference run the base version instead.
    /// </summary>
    public void OnClickBuy()
    {
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
        {
            if (gunType != GunData.TYPE.FIRE)
            {
                return;
            }
        }
        GunView.instance.OnOpenDetailBuy((int)gunType, this);
    }
}
