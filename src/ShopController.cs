/*
 * Runs the shop screen's tab switching, back navigation and analytics logging. Awake picks the
 * first visible view from startTab, or the gun tab when the IsTutShop pref is 0, and checks the
 * matching toggle. Each tab toggle handler records targetView when its toggle turns on. When the
 * toggle of the view on screen turns off, the handler calls that view's Close. ShopView.Close
 * waits 0.3 s and then calls OpenTargetView, which swaps the views.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Firebase.Analytics;

public class ShopController : MonoBehaviour
{
	public static ShopController Instance;
	public Toggle[] btTabs;
	public LoadingController loadingScr;
	public GameObject heroView, gunView, abilityView, shopView, chestView, loading, notEnoughBoard;

	private GameObject selectedView;
	private GameObject targetView;
	public GameObject popupView;

	public static string startTab = "hero";

	private void Awake()
	{
		Instance = this;

		// A stored IsTutShop of 0 overrides startTab, so the gun tab opens whatever value was set
		// before this scene loaded.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("IsTutShop") == 0)
		{
			startTab = "gun";
		}
		// The hero case changes nothing, so heroView is expected to start active; every other case
		// hides it. The btTabs indexes used are 1 for gun, 2 for ability and 3 for any unmatched
		// tab.
		switch (startTab)
		{
			case "hero":
				selectedView = heroView;
				break;
			case "gun":
				heroView.SetActive(false);
				gunView.SetActive(true);
				for(int i = 0; i < btTabs.Length; i++){
					btTabs[i].isOn = (i == 1);
				}
				selectedView = gunView;
				break;
			case "ability":
				heroView.SetActive(false);
				abilityView.SetActive(true);
				for(int i = 0; i < btTabs.Length; i++){
					btTabs[i].isOn = (i == 2);
				}
				selectedView = abilityView;
				break;
			default:
				heroView.SetActive(false);
				shopView.SetActive(true);
				for(int i = 0; i < btTabs.Length; i++){
					btTabs[i].isOn = (i == 3);
				}
				selectedView = shopView;
				break;
		}

		Constant.LogAnalytics("Shop Screen Action", "Show shop screen", "", 0);
	}

	// Use this for initialization
	private void Start ()
	{
		loadingScr.Open();
	}

	private void Update(){
		// Escape does nothing while IsTutShop is 0.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("IsTutShop") != 0)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				// Popup code must assign popupView. Clearing it here makes the next Escape go home
				// instead.
				if (popupView != null)
				{
					popupView.SetActive(false);
					popupView = null;
				}
				else
				{
					OnHomeClick();
					Constant.LogAnalytics("Shop Screen Action", "Touch back", "", 0);
				}
			}
		}
	}

	public void OnHomeClick()
	{
		// While the shop dialog plays, home is blocked except at Step 10.
		if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying && TalkDialogShop.Instance.Step != 10)
		{
			return;
		}
		SoundManager.PlaySound("Button");
		// All five Map scenes return to MapSelect; any other source scene is reloaded by name.
		if (LoadingController.sourceScene == "Map" || LoadingController.sourceScene == "Map1" || LoadingController.sourceScene == "Map2" || LoadingController.sourceScene == "Map3" || LoadingController.sourceScene == "Map4")
		{
			loadingScr.Close("MapSelect");
		}
		else
		{
			loadingScr.Close(LoadingController.sourceScene);
		}

		Constant.LogAnalytics("Shop Screen Action", "Touch home button", "", 0);
	}

	public void OnHeroClick(bool value)
	{
		// Tab changes are ignored while the dialog plays.
		if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
		{
			return;
		}

		// A true value only records the target. A false value on the view now on screen starts
		// that view's close, which later opens the target.
		if (value) {
			targetView = heroView;
		} else if (heroView == selectedView) {
			heroView.GetComponent<HeroView> ().Close ();
		}
	}

	public void OnGunClick(bool value)
	{
		if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
		{
			return;
		}

		if (value) {
			targetView = gunView;
		} else if (gunView == selectedView) {
			gunView.GetComponent<GunView> ().Close ();
		}
	}

	public void OnAbilityClick(bool value)
	{
		if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
		{
			return;
		}

		if (value) {
			targetView = abilityView;
		} else if (abilityView == selectedView) {
			abilityView.GetComponent<AbilityView> ().Close ();
		}
	}

	public void OnShopClick(bool value)
	{
		if (TalkDialogShop.Instance != null && TalkDialogShop.Instance.isPlaying)
		{
			return;
		}

		if (value) {
			targetView = shopView;
		} else if (shopView == selectedView) {
			shopView.GetComponent<ShopView> ().Close ();
		}
	}

	/// <summary>
	/// For the shop target, the old view slides 2000 units left over 0.3 s while shopView slides in
	/// from its own OnEnable. curView keeps the old view because selectedView is reassigned at
	/// once. The tween's completion resets curView's x to 0 and hides it, so it reappears centred
	/// next time. Other targets swap instantly.
	/// </summary>
	public void OpenTargetView(){
		if (targetView == shopView) {
			GameObject curView = selectedView;
			LeanTween.moveLocalX (curView, -2000, 0.3f).setOnComplete (() => {
				curView.transform.localPosition = new Vector3 (0, curView.transform.localPosition.y, 0);
				curView.SetActive (false);
			});
			targetView.SetActive (true);
		} else {
			selectedView.SetActive (false);
			targetView.SetActive (true);
		}
		selectedView = targetView;
	}
}
