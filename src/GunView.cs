/*
 * Runs the gun tab of the shop, a row of ItemGun entries inside a ScrollRect. Start initialises
 * each item and selects the one matching the saved gun index. OnEnable opens the items one after
 * another, and Close closes them, then after 0.3 s hands control back to ShopController. The two
 * detail methods open the same PopupGun, in normal or locked mode, and register it as the shop's
 * current popup.
 */
using UnityEngine;
using System.Collections;

public class GunView:MonoBehaviour
{

    public static GunView instance;
    public ItemGun[] guns;
    ItemGun selected;
    public PopupGun popupGun;
    public UnityEngine.UI.ScrollRect scroll;

    public void OnLeft()
    {
        // Scrolling is ignored while the shop dialog is playing.
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
            return;
        float temp = scroll.horizontalNormalizedPosition;
        // Each press moves 0.2857143 of the normalized range over 0.2 s, clamped at 0; from 0.1
        // the target is max(0, -0.186) = 0. easeOutBack overshoots slightly before settling.
        LeanTween.value(this.gameObject, temp, Mathf.Max(0, temp - 0.2857143f), 0.2f).setOnUpdate((float value) =>
        {
            scroll.horizontalNormalizedPosition = value;
        }).setEase(LeanTweenType.easeOutBack);
    }
    public void OnRight()
    {
        if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
            return;
        float temp = scroll.horizontalNormalizedPosition;
        LeanTween.value(this.gameObject, temp, Mathf.Min(1, temp + 0.2857143f), 0.2f).setOnUpdate((float value) =>
        {
            scroll.horizontalNormalizedPosition = value;
        }).setEase(LeanTweenType.easeOutBack);
    }

    void Start()
    {
        instance = this;
        int i = GunData.GetIndex();
        for (int ii = 0; ii < guns.Length; ii++)
        {
            guns[ii].Init();
            if ((int)guns[ii].gunType == i)
            {
                selected = guns[ii];
                selected.Select();
            }
            else
            {
                guns[ii].UnSelect();
            }
        }
    }

    void OnEnable()
    {
        StartCoroutine(Starting());
        Constant.LogAnalytics("Shop Screen Action", "Gun tab", "Show gun tab", 0);
    }

    public void Close()
    {
        // Stops Starting so that items still waiting to open stay closed.
        StopAllCoroutines();
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].Close();
        }

        Invoke("OnCloseDone", 0.3f);
    }

    public void OnCloseDone()
    {
        ShopController.Instance.OpenTargetView();
    }

    IEnumerator Starting()
    {

        // Waits 0.3 s, then opens the items 0.1 s apart; with four items the last one opens at 0.6
        // s.
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].Open();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void OnOpenDetail(int aType, ItemGun item)
    {
        popupGun.gameObject.SetActive(true);
        popupGun.Init((GunData.TYPE)aType, item);
        ShopController.Instance.popupView = popupGun.gameObject;

        Constant.LogAnalytics("Upgrade gun", "Show popup", string.Empty, 0);
    }
    public void OnOpenDetailBuy(int aType, ItemGun item)
    {
        popupGun.gameObject.SetActive(true);
        popupGun.InitLock((GunData.TYPE)aType, item);
        ShopController.Instance.popupView = popupGun.gameObject;
        Constant.LogAnalytics("Upgrade gun", "Show popup", string.Empty, 0);
    }
}
