/*
 * Shop tile for one hero character, built on ItemShop, showing a 3D model in content. Start and
 * CheckUpdate set the hero name and level from PlayerData; Start also fills the unlock cost and
 * currency icon from GameData.Instance.listChar, keyed by the enum name. The static selected field
 * keeps one chosen hero: Select unselects the previous tile, tints this model white and stores the
 * choice through PlayerData.SetIndex. While the shop tutorial is at step 21, only the DEFAULT hero
 * reacts to select and info taps, and those taps move the tutorial to step 22.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class ItemHero : ItemShop
{
    public bool isSelect;
    private bool isLock;

    /// <summary>
    /// Shared by every ItemHero, so only one hero tile is marked as selected at a time.
    /// </summary>
    public static ItemHero selected;
    public Sprite[] currency;
    public GameObject bgPrice;
    public Sprite btDisable;
    public Sprite btEnable;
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
    /// <summary>
    /// Used both for the name switch and as the string key into GameData.Instance.listChar.
    /// </summary>
    public PlayerData.TYPE playerType;

    void Start()
    {
        switch (playerType)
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

        // Shown level is the stored upgrade count plus one, so 0 upgrades shows "Lv.1".
        int lv = PlayerData.GetUpgradeTime(playerType) + 1;
        nameTxt.text += "\nLv." + lv;

        unlockValue.text = GameData.Instance.listChar[playerType.ToString()].unlockCost.ToString("N0");
        // Clamps the cost type to 0 or 1: type 0 picks currency[0], and any higher type, such as
        // 2, picks currency[1].
        int index = Mathf.Min(1, (int)GameData.Instance.listChar[playerType.ToString()].costType);
        unlockCurrency.sprite = currency[index];

        // Once lv reaches maxUpgrade, the selected label is replaced; with a maxUpgrade of 3, 2
        // upgrades give lv 3 and trigger it.
        if (lv >= GameData.Instance.listChar[playerType.ToString()].maxUpgrade)
        {
            selectedText.text = "Selected";
        }
    }

    void OnEnable()
    {
        // Refreshes name and level on every enable, so upgrades bought elsewhere show up when the
        // tab reopens; unlike Start, it leaves cost and currency untouched.
        CheckUpdate();
    }

    public void CheckUpdate()
    {
        switch (playerType)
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

        int lv = PlayerData.GetUpgradeTime(playerType) + 1;
        nameTxt.text += "\nLv." + lv;
        if (lv >= GameData.Instance.listChar[playerType.ToString()].maxUpgrade)
        {
            selectedText.text = "Selected";
        }

    }

    public void Init()
    {
        IsLock = PlayerData.IsLock(playerType);
    }

    public override void OnOpenDone()
    {
        base.OnOpenDone();
        // With a model present, the flat image is hidden and the model goes to layer 0. The tint
        // is applied to sharedMaterial, so it changes every renderer that uses that material, not
        // just this tile.
        if (content != null)
        {
            imageContent.gameObject.SetActive(false);
            content.layer = 0;
            if (!this.isSelect)
            {
                content.GetComponent<MeshRenderer>().sharedMaterial.color = new Color32(100, 100, 100, 255);
            }
            else
                content.GetComponent<MeshRenderer>().sharedMaterial.color = Color.white;
        }

        // Lock state is applied after opening, so buttons match PlayerData whenever the tab
        // finishes its open animation.
        Init();
    }

    void Update()
    {
        // Pressing Space re-greys the model of any unselected tile, reapplying the dim tint to the
        // shared material.
        if (Input.GetKeyDown(KeyCode.Space) && content != null && !this.isSelect)
        {
            content.GetComponent<MeshRenderer>().sharedMaterial.color = new Color32(100, 100, 100, 255);
        }
    }

    public override void Select()
    {

        // Clears the previous hero before reassigning selected. Reselecting the same tile
        // unselects it first and then reselects it.
        base.Select();
        if (selected != null)
        {
            selected.UnSelect();
        }
        selected = this;
        selectEffect.SetActive(true);
        PlayerData.SetIndex((int)playerType);
        content.GetComponent<MeshRenderer>().sharedMaterial.color = Color.white;
        isSelect = true;
        btLock.SetActive(false);
        btSelect.SetActive(false);
        btSelected.SetActive(true);
        Constant.LogAnalytics("Shop Screen Action", "Hero tab", "Select hero_" + playerType.ToString(), 0);
    }

    public override void OnClickSelect()
    {
        // At tutorial step 21, only the DEFAULT hero can be selected, and selecting it moves the
        // tutorial to step 22.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying && TalkDialogShop.Instance.Step == 21)
        {
            if (playerType != PlayerData.TYPE.DEFAULT)
            {
                return;
            }
            else
            {
                TalkDialogShop.Instance.Step = 22;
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
        // The step moves to 22 before the later OnClickSelect call, so that call no longer matches
        // step 21 and takes the normal path.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying && TalkDialogShop.Instance.Step == 21)
        {
            if (playerType != PlayerData.TYPE.DEFAULT)
            {
                return;
            }
            else
            {
                TalkDialogShop.Instance.Step = 22;

            }
        }

        base.OnClickInfo();
        // The first tap on an unlocked tile selects it and a second tap opens details; a tap on a
        // locked tile opens the buy dialog.
        if (!IsLock)
        {
            if (selected != this)
            {
                OnClickSelect();
            }
            else
            {
                HeroView.instance.OnOpenDetail((int)playerType, this);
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
        // Writes to the shared material, so the grey tint applies to every renderer using it.
        content.GetComponent<MeshRenderer>().sharedMaterial.color = new Color32(100, 100, 100, 255);
    }

    /// <summary>
    /// Declared without override, so it hides ItemShop.OnClickBuy and plays no sound; calls through
    /// an ItemShop reference run the base version.
    /// </summary>
    public void OnClickBuy()
    {
        HeroView.instance.OnOpenDetailBuy((int)playerType, this);
    }
}
