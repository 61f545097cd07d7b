/*
 * Controls one level button on a map view. Awake reads the button's lock state and earned stars
 * for MapDetail.selectedMap; level 1 is always unlocked. The IsLock setter restyles the button and
 * keeps the static currentLevel pointing at the highest unlocked button. Each frame, an unselected
 * button is scaled and faded by depth. Selecting a button tells MapDetail and fills the shared
 * friend view with scores from DeviceStatistics. A Facebook player-data event refreshes only the
 * player's own rank.
 */
using UnityEngine;
using SimpleJSON;

public class BtLevel : MonoBehaviour {
	public static BtLevel currentLevel;
	public GameObject[] stars;
	public UISprite bg;
	public UILabel btName;
	public GameObject eff;
	UIWidget widget;
	bool isLock;
	public bool IsLock{
		get{
			return isLock;
		}
		set{
			isLock = value;
			if (isLock) {
				btName.color = new Color32(100,100,100,255);
				bg.spriteName = "lockstage";
				GetComponent<Collider>().enabled = false;
				starHide.SetActive(false);
			}else{
				starHide.SetActive(true);
				// The level numbered Constant.MAX_LEVEL uses its own sprite and hides its number
				// label.
				if(index == Constant.MAX_LEVEL){
					bg.spriteName = "stageboss";
					btName.gameObject.SetActive(false);
				}else{
					bg.spriteName = "stagethuong";
				}
				bg.color = Color.white;
				btName.color = new Color32(0,223,255,255);
				GetComponent<Collider>().enabled = true;
				// A button replaces currentLevel only when its index is higher, so currentLevel
				// ends on the highest unlocked level.
				if(currentLevel == null || currentLevel.index < index)
					currentLevel = this;
			}
		}
	}
	public int index;
	public GameObject starHide;
	public GameObject btLogin;
	public GameObject friendView;
	public GameObject friendPrefab;
	public GameObject grid;
	public ScoreItem currentUser;
	void Update(){
		// Rotation is reset every frame so parent rotation does not tilt the button.
		transform.eulerAngles = Vector3.zero;
		if (GetComponent<UIToggle>().value) {
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.5f,1.5f,1), 10f * Time.deltaTime);
			widget.alpha = 1;
		}else{
			// Depth is read in the grandparent's space. At z = 300 the depth factor is 0, giving
			// scale 0.3 and alpha 0.1. At z = -300 or 900 it is 0.6, giving scale 0.9 and alpha
			// 0.7.
			float scale = Mathf.Abs(transform.parent.parent.InverseTransformPoint(transform.position).z - 300)/ 600 * 0.6f;
			widget.alpha = scale + 0.1f;
			transform.localScale = new Vector3(0.3f + scale, 0.3f + scale, 1);
		}
	}

	void Awake(){
		IsLock = Constant.IsLockLevel (MapDetail.selectedMap, index);
		// Level 1 is opened regardless of the stored lock state.
		if (index == 1) {
			IsLock = false;
		}
		if (!isLock) {
			int keyStar = Constant.GetLevelStars(MapDetail.selectedMap, index);
			// Shows the first keyStar of the three star objects. For example, 2 stars activates
			// stars[0] and stars[1].
			for (int i = 0; i < 3; i++) {			
				stars[i].SetActive(i < keyStar);
			}
		}
		btName.text = index.ToString ("00");
		// Update reads this cached widget every frame.
		widget = GetComponent<UIWidget> ();
	}

	public void OnValueChange(){
		if (GetComponent<UIToggle> ().value) {
			MapDetail.instance.OnSelectMap(index);
			ShowFriend();
		}else{
		}
	}

	void ActiveEff(){
		eff.SetActive (true);
	}

	public void OnClickBt(){
		SoundManager.PlaySound ("Button");
		MapDetail.selectedLevel = index;
		MapDetail.instance.OnStartClick ();
	}

	public void ShowFriend(){
		// Loads the list only after DeviceStatistics is ready. The view is shared by the eight
		// buttons, so the selected level's rows replace the ones shown.
		if (DeviceStatistics.isInit) {
			friendView.SetActive(true);
			foreach (Transform row in grid.transform)
				Destroy(row.gameObject);
			// HighScoreProgress parses the reply, shows the player's rank or the login button, and
			// builds the leaderboard rows.
			DeviceStatistics.instance.GetListHighScore(MapDetail.selectedMap, index, 0, 10, HighScoreProgress);
		}
	}

	public void ReShowFriend(){
		DeviceStatistics.instance.GetListHighScore(MapDetail.selectedMap, index, 0, 10, HighScoreProgress1);
	}

	/// <summary>
	/// Refreshes only the player's own rank row. The grid and the login button are left as they
	/// are.
	/// </summary>
	void HighScoreProgress1(string txt){
		JSONNode json = JSON.Parse(txt);
		if(Facebook.Unity.FB.IsLoggedIn) {
			btLogin.SetActive(false);
			int position = json["my_info"]["position"].AsInt;
			currentUser.gameObject.SetActive(true);
			currentUser.InitPlayerPosition((position).ToString(), json["my_info"]["data"].Value);
		}
	}
	
	void HighScoreProgress(string txt){
		JSONNode json = JSON.Parse(txt);
		if(Facebook.Unity.FB.IsLoggedIn) {
			btLogin.SetActive(false);
			int position = json["my_info"]["position"].AsInt;
			currentUser.gameObject.SetActive(true);
			currentUser.InitPlayerPosition((position).ToString(), json["my_info"]["data"].Value);
		}else{
			btLogin.SetActive(true);
		}
		// Each leaderboard entry becomes a child row, ranked by its place in the array starting at
		// 1. Reposition then lays out the grid.
		int scoreCnt = json["leaderboard"].Count;
		for (int i = 0; i < scoreCnt; i++) {
			JSONNode entry = json["leaderboard"][i];
			GameObject instancedBlock = NGUITools.AddChild(grid, friendPrefab);
			instancedBlock.SetActive(true);
			instancedBlock.GetComponent<ScoreItem>().Init(entry["facebook_id"].Value, entry["data"].Value, entry["user_name"].Value , (i + 1).ToString());
		}
		grid.GetComponent<UIGrid>().Reposition();
	}

	void OnEnable () {
		// The handler is subscribed only while the button is enabled; OnDisable and OnDestroy both
		// remove it.
		FacebookManager.onGetPlayerData += FacebookManager_onGetPlayerData;
	}

	void FacebookManager_onGetPlayerData ()
	{
		ReShowFriend ();
	}

	void OnDisable () {
		FacebookManager.onGetPlayerData -= FacebookManager_onGetPlayerData;
	}

	void OnDestroy () {
		FacebookManager.onGetPlayerData -= FacebookManager_onGetPlayerData;
	}
}
