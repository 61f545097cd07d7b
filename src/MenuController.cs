/*
 * Runs the home screen. Start plays the background music if it is not already playing and hides
 * the Facebook button once auto login is stored. Update fills in the Facebook avatar when it
 * arrives, reveals the start button, and turns two Escape presses into a quit. Tap to play goes to
 * the tutorial scene on a first run and to world selection otherwise. The other handlers open the
 * about panel, multiplayer, Facebook login and the debug window.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuController : MonoBehaviour
{
	public LoadingController loadingController;
	public GameObject inGame;
	public GameObject about;
	public RawImage avatar;
	public Text name;
	public GameObject btStart;
	public GameObject backView;
	int step = 0;

	float tmp = 0;
	public GameObject btFb;
	public GameObject request;
	// Use this for initialization
	void Start ()
	{
        if (!MapController.isPlaySound)
        {
            MapController.isPlaySound = true;
            SoundManager.PlayMusic("background");
        }
		
		// An "auto_login" value of 1 means the player is already connected, so the Facebook button
		// is hidden.
		if (ObscuredPrefs.GetInt ("auto_login", 0) == 1) {
			btFb.SetActive (false);
		}
		Constant.LogAnalytics ("Home Screen Action", "Show home screen", string.Empty, 0);
	}

	public void OnStart ()
	{
		Constant.LogAnalytics ("Home Screen Action", "Tap to play", string.Empty, 0);
		inGame.SetActive (false);
		SoundManager.PlaySound ("Start");

		// While "firsttime" is still 0, play leads to the Tut scene instead of MapSelect.
		bool isFirst = ObscuredPrefs.GetInt ("firsttime", 0) == 0;
		if (isFirst) {
			loadingController.Close ("Tut");
		} else {
			loadingController.Close ("MapSelect");
		}
	}

	void Update ()
	{

		//check fb
		if (FacebookManager.player != null && FacebookManager.player.avatar != null && !avatar.gameObject.activeInHierarchy) {
			// The avatar's active state is the guard, so the texture and name are set only once.
			avatar.texture = FacebookManager.player.avatar;
			name.text = FacebookManager.player.userName;
			avatar.gameObject.SetActive (true);
		}
			
		//go next
		if (DeviceStatistics.isRequest)
			btStart.SetActive (true);
		
		// tmp counts elapsed seconds; after 2 seconds the start button is shown even when
		// DeviceStatistics.isRequest is false.
		if (tmp < 2) {
			tmp += Time.deltaTime;
		} else {
			btStart.SetActive (true);
		}
			

		if (Input.GetKeyUp (KeyCode.Escape)) {
			// step is never reset here: the first Escape shows backView and any later one quits.
			step++;
			if (step == 1) {
				backView.SetActive (true);
			} else if (step >= 2) {
				Application.Quit ();
			}
		}
	}

	public void Clear ()
	{
		// Deletes every ObscuredPrefs key, including progress, stars and tutorial flags.
		ObscuredPrefs.DeleteAll ();
	}

	public void OnClickAbout ()
	{
		Constant.LogAnalytics ("Home Screen Action", "View info", string.Empty, 0);
		about.GetComponent<TweenPosition> ().PlayForward ();
	}

	public void OnBackAbout ()
	{
		about.GetComponent<TweenPosition> ().PlayReverse ();
	}

	public void OnGoNetwork ()
	{
		Application.LoadLevel ("Multi");
	}

	public void OnFbClick ()
	{
		Constant.LogAnalytics ("Home Screen Action", "Touch facebook", string.Empty, 0);
		FacebookManager.instance.OnSettingConnect ();
	}

	void OnEnable ()
	{
		// Removed in both OnDisable and OnDestroy; in C# removing a handler that is no longer
		// attached does nothing.
		FacebookManager.onLoggedIn += FacebookManager_onLoggedIn;
	}

	void FacebookManager_onLoggedIn ()
	{
		btFb.SetActive (false);
		SettingController.instance.connectedFb.SetActive (true);

	}

	void OnDestroy ()
	{
		FacebookManager.onLoggedIn -= FacebookManager_onLoggedIn;
	}

	void OnDisable ()
	{
		FacebookManager.onLoggedIn -= FacebookManager_onLoggedIn;
	}

	public void OnMultiClick ()
	{
		// Multiplayer needs a Facebook login; otherwise the request panel opens, and OnMultiLogin
		// or OnCancel handle the choice.
		if (Facebook.Unity.FB.IsLoggedIn) {
			Application.LoadLevel ("Multi");
		} else {
			request.SetActive (true);
		}

	}

	public void OnMultiLogin ()
	{
		FacebookManager.instance.OnClickMulti ();
	}

	public void OnCancel ()
	{
		request.SetActive (false);
	}

	public void OnShowLog ()
	{
		// Shows or hides the DebuggerWindow component on the AdManager object.
		AdManager.instance.GetComponent<DebuggerWindow> ().enabled = !AdManager.instance.GetComponent<DebuggerWindow> ().enabled;
	}
}
