/*
 * Runs the shop's ability tab. Enabling it waits 0.3 s, then opens each ItemAbility 0.1 s apart.
 * Close shuts them all and hands back to the target view 0.3 s later. OnOpenDetail shows the
 * detail popup and registers it with ShopController as the current popupView.
 */
using UnityEngine;
using System.Collections;

public class AbilityView : MonoBehaviour
{
    public static AbilityView instance;
    public ItemAbility[] abilities;
    private ItemGun selected;
    public PopupAbility popupAbility;
    // Use this for initialization
    void Start()
    {
        // Set in Start, so instance is null until this view has started once.
        instance = this;
    }

    private void OnEnable()
    {
        StartCoroutine(Starting()); 
        Constant.LogAnalytics("Shop Screen Action", "Ability tab", "Show ability tab", 0L); 
    }

    public void Close()
    {
        // Stops Starting so items still queued to open are not opened after closing.
        StopAllCoroutines();
        for (int i = 0; i < abilities.Length; i++)
        {
            abilities[i].Close();
        }
        Invoke("OnCloseDone", 0.3f); 
    }
    public void OnCloseDone()
    {
        ShopController.Instance.OpenTargetView();
    }

    IEnumerator Starting()
    {
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < abilities.Length; i++)
        {
            abilities[i].Open();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void OnOpenDetail(ItemAbility item)
    {
        popupAbility.gameObject.SetActive(true);
        popupAbility.Init(item);
        ShopController.Instance.popupView = popupAbility.gameObject;
        Constant.LogAnalytics("Upgrade ability", "Show popup", item.abilityType.ToString(), 0L);
    }
}
