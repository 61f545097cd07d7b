using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// MapSelect tutorials. First visit (MapTut 0): three taps through the box's texts, then the map opens (MapTut = 1,
/// buttons, MapController.Init). Step 10 (after the shop tutorial, box hidden, MapController's tut1 shown): one tap
/// closes it.
/// </summary>
public class TutorialMap : MonoBehaviour
{
	public int step;
	public GameObject box;
	public UILabel text;
	static readonly string[] texts = { "Welcome, pilot! Bugs have taken over our worlds.", "Clear stages to earn stars. Stars open new worlds.", "Spend your reward in the Shop, then start with World 1!" };

	void Start()
	{
		Show();
	}

	public void OnNext()
	{
		SoundManager.PlaySound("Button");
		step++;
		Show();
	}

	void Show()
	{
		if (step < texts.Length)
		{
			text.text = texts[step];
		}
		else if (step == texts.Length)
		{
			ObscuredPrefs.SetInt("MapTut", 1);
			MapController.instance.buttons.SetActive(true);
			MapController.instance.Init();
			gameObject.SetActive(false);
		}
		else if (step > 10)
		{
			MapController.instance.tut1.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}
