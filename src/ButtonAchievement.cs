/*
 * Runs one achievement row with three tiers. Start loads the saved tier and status from
 * ObscuredPrefs. Load then sets the reward, target and current value for this type, and switches
 * to WAIT_CLAIM once the value reaches the target. Claiming adds the reward as crystals and
 * advances and saves the tier; the achievement completes at tier 3. The LOGIN type also listens to
 * NetWorkControl.On_GetTime to refresh its login-day count.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonAchievement : MonoBehaviour {
	public enum ACHIEVEMENT_TYPE{SCORE, KILL, COIN, STAR, LEVEL, LOGIN, MAX}
	public enum STATUS{INPROGRESS, WAIT_CLAIM, COMPLETED}
	public ACHIEVEMENT_TYPE type;
	public UILabel missionName;
	public UILabel missionDes;
	public UILabel missionValue;
	public UILabel status;
	public UILabel progressTxt;
	public UISprite valueIcon;
	public UISprite progress;
	public GameObject btClaim;
	public GameObject bgProgress;

	public GameObject[] starLevels;
	int startValue;
	int money;
	int level;
	int reachValue;
	int value;
	ButtonAchievement[] missions;
	STATUS mission_status;

	/// <summary>
	/// Setting the status only restyles the row. OnClickClaim is what writes the status to prefs.
	/// </summary>
	public STATUS Mission_status{
		get{
			return mission_status;
		}
		set{
			mission_status = value;
			switch (mission_status) {
			case STATUS.INPROGRESS:
				GetComponent<UISprite>().color = Color.white;
				btClaim.GetComponent<UIButton>().normalSprite = "khungclaimbutton1";
				break;
			case STATUS.COMPLETED:
				status.text = "COMPLETED";
				status.gameObject.SetActive(true);
				btClaim.SetActive(false);
				GetComponent<UISprite>().color = new Color32(0,200,255,255);
				break;
			case STATUS.WAIT_CLAIM:
				status.gameObject.SetActive(false);
				btClaim.SetActive(true);
				GetComponent<UISprite>().color = new Color32(0,200,255,255);
				btClaim.GetComponent<UIButton>().normalSprite = "khungclaimbutton";
				break;
			}
		}
	}

	// Use this for initialization
	void Start () {
		level = ObscuredPrefs.GetInt ("AchiLevel" + type, 0);
		string status = ObscuredPrefs.GetString ("AchiStatus" + type, string.Empty);
		// A missing saved status counts as INPROGRESS, and any other unrecognised text counts as
		// COMPLETED.
		if (status == STATUS.INPROGRESS.ToString() || status == string.Empty) {
			Mission_status = STATUS.INPROGRESS;
		}else if(status == STATUS.WAIT_CLAIM.ToString()){
			Mission_status = STATUS.WAIT_CLAIM;
		}else{
			Mission_status = STATUS.COMPLETED;
		}

		Load ();
	}

	public void OnClickClaim(){
		if (Mission_status == STATUS.WAIT_CLAIM) {
			// The reward and tier are saved first. Reaching tier 3 ends the achievement. Otherwise
			// Load sets up the next target, which may move the row straight to WAIT_CLAIM if the
			// value already meets it.
			CoinManager.instance.TotalCrystal += money;
			level ++;
			ObscuredPrefs.SetInt("AchiLevel" + type, level);
			if(level >= 3){
				Mission_status = STATUS.COMPLETED;
			}else{
				Mission_status = STATUS.INPROGRESS;
				Load ();
			}
			ObscuredPrefs.SetString("AchiStatus" + type, Mission_status.ToString());
			SoundManager.PlaySound("Launch");
			Constant.LogAnalytics("Menu Screen Action", "Touch achievement button", "claim achievement " + type.ToString(), 0);
			Constant.LogFirebaseEvent ("Claim achievement");
		}
	}

	public void OnLoad(System.DateTime dt){
		value = Constant.GetLoginDays ();
		// The bar is clamped to full. For example, 5 of 3 login days fills it completely and shows
		// 5/3.
		progress.fillAmount = Mathf.Min (value / (float)reachValue, 1); 
		progressTxt.text = value + "/" + reachValue;
		if (Mission_status == STATUS.INPROGRESS && value >= reachValue) {
			Mission_status = STATUS.WAIT_CLAIM;
		}
	}

	public void Load(){

		// Stars show claimed tiers; tier 2 lights the first two.
		for (int i = 0; i < starLevels.Length; i++) {
			starLevels[i].SetActive(i < level);
		}

		// Crystal rewards are 5, 10 and 20 for tiers 0 to 2. The LOGIN case overrides them with
		// 50, 100 and 200.
		if (level == 0) {
			money = 5;
		}else if(level == 1){
			money = 10;
		}else if(level == 2){
			money = 20;
		}
		missionValue.text = money.ToString ();


		switch (type) {
		case ACHIEVEMENT_TYPE.COIN:
			if (level == 0) {
				// Every tier from 2 up uses the last target.
				reachValue = 10000;
			}else if(level == 1){
				reachValue = 100000;
			}else{
				reachValue = 500000;
			}
			missionName.text = "Get Rich";
			missionDes.text = CustomLocalization.Get ("mission_coin").Replace ("[VALUE]", reachValue.ToString ("N0"));
			value = Constant.GetTotalCoinAll();
			break;
		case ACHIEVEMENT_TYPE.LOGIN:
			if (level == 0) {
				money = 50;
			}else if(level == 1){
				money = 100;
			}else if(level == 2){
				money = 200;
			}
			missionValue.text = money.ToString ();
			if (level == 0) {
				reachValue = 3;
			}else if(level == 1){
				reachValue = 10;
			}else{
				reachValue = 30;
			}
			missionName.text = "SpaceBoy Lover";
			missionDes.text = CustomLocalization.Get ("achi_login").Replace ("[VALUE]", reachValue.ToString ());
			// Load runs again after each claim, so the handler is taken off before it is added.
			NetWorkControl.On_GetTime -= OnLoad;
			NetWorkControl.On_GetTime += OnLoad;
			value = Constant.GetLoginDays ();
			break;
		case ACHIEVEMENT_TYPE.KILL:
			if (level == 0) {
				reachValue = 100;
			}else if(level == 1){
				reachValue = 5000;
			}else{
				reachValue = 10000;
			}
			missionName.text = "Bug Destroyer";
			missionDes.text = CustomLocalization.Get ("achi_bug").Replace ("[VALUE]", reachValue.ToString ());
			value = Constant.GetTotalKill();
			break;
		case ACHIEVEMENT_TYPE.LEVEL:
			if (level == 0) {
				reachValue = 3;
			}else if(level == 1){
				reachValue = 4;
			}else{
				reachValue = 5;
			}
			missionName.text = "King of game";
			missionDes.text = CustomLocalization.Get ("achi_level").Replace ("[VALUE]", reachValue.ToString ());
			// MapItem.maxIndex plus one is compared with targets 3, 4 and 5, so a maxIndex of 2
			// meets the first.
			value = MapItem.maxIndex + 1;
			break;
		case ACHIEVEMENT_TYPE.SCORE:
			if (level == 0) {
				reachValue = 5000;
			}else if(level == 1){
				reachValue = 20000;
			}else{
				reachValue = 50000;
			}
			missionName.text = "Best battle";
			missionDes.text = CustomLocalization.Get ("achi_score").Replace ("[VALUE]", reachValue.ToString ());
			value = Constant.GetTotalScore();
			break;
		case ACHIEVEMENT_TYPE.STAR:
			if (level == 0) {
				reachValue = 30;
			}else if(level == 1){
				reachValue = 60;
			}else{
				reachValue = 90;
			}
			value = MapController.instance.TotalStars;
			missionName.text = "Stars Collect";
			missionDes.text = CustomLocalization.Get ("achi_star").Replace ("[VALUE]", reachValue.ToString ());
			break;
		}
		// The division uses float, so 2500 of 10000 fills a quarter of the bar.
		progress.fillAmount = Mathf.Min (value / (float)reachValue, 1); 
		progressTxt.text = value + "/" + reachValue;

		if (Mission_status == STATUS.INPROGRESS && value >= reachValue) {
			Mission_status = STATUS.WAIT_CLAIM;
		}
	}

	void OnDisable () {
	}
	
	void OnDestroy () {
		// Removes the login-day handler added in Load so the event no longer reaches this
		// destroyed row.
		NetWorkControl.On_GetTime -= OnLoad;
	}
}
