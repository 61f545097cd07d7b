/*
 * Drives one hero entry in the hero list, backed by PlayerData. Start names the hero and shows its
 * lock or upgrade state. OnEnable turns the toggle on when PlayerData's stored index matches this
 * type. Whenever the toggle is on, OnValueChange opens HeroDetail for the hero and stores its
 * index, unless the hero is locked.
 */
using UnityEngine;

public class BtHero : MonoBehaviour {
	public PlayerData.TYPE type;
	public UILabel nametxt;
	public UILabel upgrade;
	public GameObject model;
	public UIToggle toggle;
	public bool isLock;
	void Start () {
		switch (type) {
		case PlayerData.TYPE.DEFAULT:
			nametxt.text = "Default";
			break;
		case PlayerData.TYPE.IRON:
			nametxt.text = "Iron boy";
			break;
		case PlayerData.TYPE.MONEY:
			nametxt.text = "Money Cheater";
			break;
		case PlayerData.TYPE.STORM:
			nametxt.text = "Storm trooper";
			break;
		}
		UpgradeStats ();
	}

	public void UpgradeStats(){
		isLock = PlayerData.IsLock (type);
		if (isLock) {
			upgrade.text = "Not Avaiable";
			upgrade.color = Color.red;
		}else{
			int time = PlayerData.GetUpgradeTime(type);
			if (time >= PlayerData.MAX_UPGRADE) {
				upgrade.text = "Upgrade: Max";
			}else{
				upgrade.text = "Upgrade: " + time;
			}
			upgrade.color = Color.yellow;
		}
	}

	public void OnValueChange(){
		if (toggle.value) {
			HeroDetail.instance.Init (type, this);
			Selected ();
		}
	}

	public void Selected(){
		if (!isLock) {
			PlayerData.SetIndex((int)type);
		}
	}

	void OnEnable(){
		int index = PlayerData.GetIndex ();
		if (index == (int)type) {
			toggle.Set (true);
		}
		// Runs after the toggle is restored, so the saved hero's detail panel is filled as soon as
		// the list is shown.
		OnValueChange ();
	}

	void OnDisable(){
		if (isLock) {
			toggle.Set (false);
		}
	}

	public void OnClickBt(){
		SoundManager.PlaySound ("Button");
	}
}
