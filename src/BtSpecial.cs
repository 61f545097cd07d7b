/*
 * Runs the special-weapon button during play. Init reads the player's GunData and shows its sprite
 * and charge, or a lock image if there is none. While CHARGING, each AddKill raises Progress. A
 * press at full charge turns on PlayerController.IsSpecial and switches to SPENDING. Update then
 * drains the bar from TimeSpecial, and when the special ends it resets the charge to zero.
 */
using UnityEngine;
using System;

public class BtSpecial : MonoBehaviour {
	public static BtSpecial instance;
	public GameObject gunImage;
	public GameObject lockImage;
	public GameObject effect;
	GunData gunData;
	public UISprite progress;
	public Sprite[] gunSpr;
	float specialTime;
	enum STATE{CHARGING, SPENDING}
	bool isTouch;
	STATE state;
	void Awake () {
		instance = this;
	}
	
	public void Init(){
		gunData = PlayerController.instance.GunData;
		if (gunData != null) {
			lockImage.SetActive(false);
			gunImage.SetActive(true);
			gunImage.GetComponent<UI2DSprite>().sprite2D = gunSpr[(int)gunData.type];
			progress.fillAmount = gunData.Progress;
		}else{
			gunImage.SetActive(false);
			lockImage.SetActive(true);
			progress.gameObject.SetActive(false);
		}
	}
	
	public void AddKill(){
		if (state == STATE.CHARGING && gunData != null) {
			// In the Tut scene each kill adds a fixed 0.2, so five kills fill the bar.
			if(Application.loadedLevelName == "Tut"){
				gunData.Progress += 0.2f;
			}else{
				float rate = 1;
				if(PlayerController.instance.Data.abilityType == "QUICK CHARGE"){
					rate += PlayerController.instance.Data.abilityRate;
				}
				// Outside the tutorial a kill adds 1/chargeTime, multiplied by 1 plus abilityRate
				// for the QUICK CHARGE ability. For example, chargeTime 10 with abilityRate 0.5
				// adds 0.15.
				gunData.Progress += (1 / gunData.chargeTime) * rate;
			}
			
			progress.fillAmount = gunData.Progress;
			// A full bar starts the special timer at gunData.duration and shows the ready effect.
			if(gunData.Progress == 1){
				PlayerController.instance.TimeSpecial = gunData.duration;
				effect.SetActive(true);
			}
		}
	}
	
	void Update(){
		if (state == STATE.SPENDING) {
			if(PlayerController.instance.IsSpecial){
				progress.fillAmount = PlayerController.instance.TimeSpecial / gunData.duration;
			}else{
				state = STATE.CHARGING;
				progress.fillAmount = 0;
				gunData.Progress = 0;
				isTouch = false;
			}
		}
	}
	
	public void OnPressBt(){
		if (Application.loadedLevelName == "Tut") {
			// In the tutorial, TutorialManager must also allow the press. The press then restores
			// normal time and hides the tutorial prompt.
			if(TutorialManager.instance.canUseWp && gunData != null && gunData.Progress >= 1){	
				PlayerController.instance.IsSpecial = true;
				isTouch = true;
				state = STATE.SPENDING;
				effect.SetActive(false);
				Time.timeScale = 1;
				TutorialManager.instance.specialTut.SetActive(false);
			}
		}else if (gunData != null && gunData.Progress >= 1) {
			PlayerController.instance.IsSpecial = true;
			isTouch = true;
			state = STATE.SPENDING;
			effect.SetActive(false);
		}
	}
	
	public void OnReleaseBt(){
	}

}
