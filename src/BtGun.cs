/*
 * Drives one gun entry in the gun selection list. Start writes the gun's display name and shows
 * its lock or upgrade state from GunData. OnEnable turns the toggle on when GunData's stored index
 * matches this type. A click with the toggle on does four things: it points PanelPlayer at this
 * gun, opens GunDetail, and stores the index if the gun is unlocked. It then shrinks the player
 * preview to half scale before firing a demo shot.
 */
using UnityEngine;

public class BtGun : MonoBehaviour {
	public GunData.TYPE type;
	public UILabel nameTxt;
	public UILabel upgrade;
	public GameObject model;
	public UIToggle toggle;
	public bool isLock;

	void Start () {
		switch (type) {
		case GunData.TYPE.FIRE:
			nameTxt.text = "Flame\nThrower";
			break;
		case GunData.TYPE.ICE:
			nameTxt.text = "Frezze Gun";
			break;
		case GunData.TYPE.POISON:
			nameTxt.text = "Posion Gun";
			break;
		case GunData.TYPE.ROCKET:
			nameTxt.text = "Rocket\nLauncher";
			break;
		}
		UpgradeStats ();
	}

	public void UpgradeStats(){
		isLock = GunData.IsLock (type);
		if (isLock) {
			upgrade.text = "Not Avaiable";
			upgrade.color = Color.red;
		}else{
			int time = GunData.GetUpgradeTime(type);
			// Upgrade counts at or above GunData.MAX_UPGRADE show as Max rather than a number.
			if (time >= GunData.MAX_UPGRADE) {
				upgrade.text = "Upgrade: Max";
			}else{
				upgrade.text = "Upgrade: " + time;
			}
			upgrade.color = Color.yellow;
		}
	}

	public void OnValueChange(){
	}

	void FireDemo(){
		PanelPlayer.instance.OnFire ();
	}

	public void Selected(){
		if (!isLock) {
			GunData.SetIndex((int)type);
		}
	}

	void OnEnable(){
		int index = GunData.GetIndex ();
		if (index == (int)type) {
			toggle.Set (true);
		}
		OnValueChange ();
	}

	void OnDisable(){
		if (isLock) {
			toggle.Set (false);
		}
	}

	public void OnClickBt(){
		SoundManager.PlaySound ("Button");
		if (toggle.value) {
			PanelPlayer.instance.gunType = type;
			PanelPlayer.instance.gun.sprite = PanelPlayer.instance.guns[(int)type];
			GunDetail.instance.Init (type, this);
			Selected ();
			// The preview is tweened to 0.5 scale only when it is not already there. In that case
			// the demo fires 0.3 s later, after the 0.2 s tweens end. Otherwise it fires at once.
			if (PanelPlayer.instance.transform.localScale.x != 0.5f) {
				LeanTween.cancel(PanelPlayer.instance.gameObject);
				LeanTween.moveLocal (PanelPlayer.instance.gameObject, Vector3.right * 38 + Vector3.up* -200, 0.2f);
				LeanTween.scale (PanelPlayer.instance.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);
				// Effect sizes are scaled so that each effect's start size becomes 0.95.
				float size = 0.95f / PanelPlayer.instance.normalEff.startSize;
				PanelPlayer.instance.normalEff.Scale(size, 0.2f, true);
				PanelPlayer.instance.upgradeEff.Scale(size, 0.2f, true);
				PanelPlayer.instance.redEff.Scale(size, 0.2f, true);
				Invoke("FireDemo", 0.3f);
			}else{
				FireDemo();
			}
		}
	}
}
