/*
 * Handles the three menu tabs, each wired to a UIToggle in menuList, by showing or hiding item
 * lists, fading detail widgets and tweening the shared PanelPlayer into place for the chosen tab.
 * Turning a tab on moves the player and, for hero and ability, rescales its effects; turning it
 * off hides that tab's views, and leaving the weapon tab puts back the previously chosen gun
 * sprite.
 */
using UnityEngine;

public class PanelTop : MonoBehaviour {
    public GameObject[] itemList;
    public GameObject[] detailList;
    public UIToggle[] menuList;
    public GameObject scroolView;
    public GameObject itemListView;
	// Use this for initialization
	void Start () {

    }
	
    public void OnHeroToggle() {
        if (menuList[0].value) {
            itemList[0].SetActive(true);
            
            // Resets the scroll view to local y 0 while keeping its x and z.
            scroolView.transform.localPosition = new Vector3(scroolView.transform.localPosition.x, 0, scroolView.transform.localPosition.z);
            detailList[1].GetComponent<UIWidget>().alpha = 1;
            LeanTween.moveLocal(PanelPlayer.instance.gameObject, Vector3.right * 38, 0.5f);
            LeanTween.scale(PanelPlayer.instance.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
            // The factor brings every effect's startSize back to 1.9 whatever size it had,
            // matching the player's return to scale 1.
            float factor = 1.9f / PanelPlayer.instance.normalEff.startSize;
            PanelPlayer.instance.normalEff.Scale(factor, 0.5f);
            PanelPlayer.instance.upgradeEff.Scale(factor, 0.5f);
            PanelPlayer.instance.redEff.Scale(factor, 0.5f);
        }
        else {

            itemList[0].SetActive(false);
            detailList[0].SetActive(false);
        }
    }
    public void OnWeaponToggle() {
        if(menuList[1].value) {
            itemList[1].SetActive(true);
            
            scroolView.transform.localPosition = new Vector3(scroolView.transform.localPosition.x, 0, scroolView.transform.localPosition.z);
            detailList[0].GetComponent<UIWidget>().alpha = 1;
            LeanTween.moveLocalX(PanelPlayer.instance.gameObject, 38, 0.2f);
        }
        else {

            itemList[1].SetActive(false);
            detailList[1].SetActive(false);
            if(GunDetail.instance.prevvousGun != null) {
                // The guns array is indexed by the GunData.TYPE value, so its order must match the
                // enum.
                PanelPlayer.instance.gun.sprite = PanelPlayer.instance.guns[(int)GunDetail.instance.prevvousGun.type];
            }
        }
    }
    public void OnAbilityToggle() {
        if (menuList[2].value) {
            itemListView.GetComponent<TweenAlpha>().PlayForward();
            LeanTween.moveLocalX(detailList[2], -200, 0.7f).setEase(LeanTweenType.easeInQuint);
            // Moves the player to x -340 while the ability detail slides in to x -200 and both
            // hero and weapon details drop to alpha 0.
            LeanTween.moveLocal(PanelPlayer.instance.gameObject, Vector3.right * -340, 0.5f);
            LeanTween.scale(PanelPlayer.instance.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
            float factor = 1.9f / PanelPlayer.instance.normalEff.startSize;
            PanelPlayer.instance.normalEff.Scale(factor, 0.5f);
            PanelPlayer.instance.upgradeEff.Scale(factor, 0.5f);
            PanelPlayer.instance.redEff.Scale(factor, 0.5f);
            detailList[0].GetComponent<UIWidget>().alpha=0;
            detailList[1].GetComponent<UIWidget>().alpha = 0;
        }
        else {
            // The 0.3 second delay lets the ability detail start sliding out to x 640 before the
            // item list's alpha tween reverses.
            itemListView.GetComponent<TweenAlpha>().delay = 0.3f;
            itemListView.GetComponent<TweenAlpha>().PlayReverse();
            LeanTween.moveLocalX(detailList[2], 640, 0.7f).setEase(LeanTweenType.easeOutBack);
        }
    }
    public void OnBonusToggle() {
        scroolView.transform.localPosition = new Vector3(scroolView.transform.localPosition.x, 0, scroolView.transform.localPosition.z);
    }
    public void OnClickTab() {
        SoundManager.PlaySound("Select");
    }
}
