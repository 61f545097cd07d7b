/*
 * Base class for shop tiles that holds the UI references the subclasses fill in, with virtual
 * hooks for open, close, select and the click handlers. Most hooks are empty or only play a sound,
 * and subclasses override them to add behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemShop : MonoBehaviour {

    public Text nameTxt;
    public Text upgradeValue;
    public Text unlockValue;
    public Text selectedText;
    public Image unlockCurrency;
    public Image imageContent;
    public GameObject content;
    public GameObject selectEffect;
    public GameObject btSelected;
    public GameObject btSelect;
    public GameObject btLock;
    public Text botText;
    public Animator anim;

    public virtual void Open()
    {
        // Needs anim to have an "Open" state; the matching close hook plays "Close".
        anim.Play("Open");
        SoundManager.PlaySound("open");
    }

    public virtual void Close()
    {
        anim.Play("Close");
        SoundManager.PlaySound("close");
    }
    public virtual void OnClickButton()
    {
    }

    public virtual void OnClickInfo()
    {
        SoundManager.PlaySound("Button");
    }

    public virtual void OnOpenDone()
    {
    }

    public virtual void Select()
    {
    }

    public virtual void UnSelect()
    {
    }

    /// <summary>
    /// Subclasses call this first so the select sound plays before they change selection state.
    /// </summary>
    public virtual void OnClickSelect()
    {
        SoundManager.PlaySound("Select");
    }

    public virtual void OnClickBuy()
    {
        SoundManager.PlaySound("Select");
    }
}
