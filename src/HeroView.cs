/*
 * Runs the hero tab of the shop, a row of ItemHero entries inside a ScrollRect. Start initialises
 * each item and selects the one matching the saved hero index. OnEnable opens the items in turn,
 * and Close resets and closes them before handing control back to ShopController after 0.3 s. The
 * detail methods open PopupCharacter in normal or locked mode and log which hero was viewed.
 */
using UnityEngine;
using System.Collections;



public class HeroView : MonoBehaviour
{

    public static HeroView instance;
    public ItemHero[] heroes;
    ItemHero selected;
    public PopupCharacter popupCharacter;
    public UnityEngine.UI.ScrollRect scroll;



    public void OnLeft()
    {
        float temp = scroll.horizontalNormalizedPosition;
        // Moves 0.25 of the normalized range over 0.2 s, clamped at 0 (at 1 on the right). From
        // 0.1 the target is 0. Unlike the gun tab, this has no dialog guard.
        LeanTween.value(this.gameObject, temp, Mathf.Max(0, temp - 0.25f), 0.2f).setOnUpdate((float value) =>
        {
            scroll.horizontalNormalizedPosition = value;
            }).setEase(LeanTweenType.easeOutBack);
    }
    public void OnRight()
    {
        float temp = scroll.horizontalNormalizedPosition;
        LeanTween.value(this.gameObject, temp, Mathf.Min(1, temp + 0.25f), 0.2f).setOnUpdate((float value) =>
        {
            scroll.horizontalNormalizedPosition = value;
        }).setEase(LeanTweenType.easeOutBack);
    }

    void Start()
    {
        instance = this;
        int i = PlayerData.GetIndex();
        for (int ii = 0; ii < heroes.Length; ii++)
        {
            heroes[ii].Init();
            if ((int)heroes[ii].playerType == i)
            {
				selected = heroes[ii];
                selected.Select();
            }
            else
            {
                heroes[ii].UnSelect();
            }
        }
    }

    void OnEnable()
    {
        // Cancels a pending OnCloseDone, so reopening the tab within 0.3 s of closing does not
        // switch to the target view.
        CancelInvoke();
        StartCoroutine(Starting());
        Constant.LogAnalytics("Shop Screen Action", "Hero tab", "Show hero tab", 0);
    }

    public void Close()
    {
        // Stops Starting so that unopened items stay closed.
        StopAllCoroutines();
        for (int i = 0; i < heroes.Length; i++)
        {
			// Each hero's content returns to layer 9 and shows its image before closing.
			heroes[i].content.layer = 9;
			heroes[i].imageContent.gameObject.SetActive(true);
            heroes[i].Close();
        }

        Invoke("OnCloseDone", 0.3f);

    }
    public void OnCloseDone()
    {
        ShopController.Instance.OpenTargetView();
    }

    IEnumerator Starting()
    {

        // Items open 0.1 s apart after a 0.3 s wait.
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < heroes.Length; i++)
        {
            heroes[i].Open();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void OnOpenDetail(int aType, ItemHero item)
    {
        popupCharacter.gameObject.SetActive(true);
        popupCharacter.Init((PlayerData.TYPE)aType, item);
        ShopController.Instance.popupView = popupCharacter.gameObject;


        // Logs two events, both carrying the hero type.
        Constant.LogAnalytics("Shop Screen Action", "Hero tab", "View hero detail_" +  item.playerType.ToString(), 0);
        Constant.LogAnalytics("Upgrade Character", "Show popup", item.playerType.ToString(), 0);
    }
    public void OnOpenDetailBuy(int aType, ItemHero item)
    {
        popupCharacter.gameObject.SetActive(true);
        popupCharacter.InitLock((PlayerData.TYPE)aType, item);
        ShopController.Instance.popupView = popupCharacter.gameObject;

        Constant.LogAnalytics("Shop Screen Action", "Hero tab", "View hero detail_" + item.playerType.ToString(), 0);
        Constant.LogAnalytics("Upgrade Character", "Show popup", item.playerType.ToString(), 0);
    }


}
