/*
 * Shows a wave banner for one second. Both calls raise the counter, but the final wave shows fixed
 * text instead of its number.
 */
using UnityEngine;

public class WaveCountController : MonoBehaviour {

	public static WaveCountController instance;

	public UILabel label;

	private int count;

	// Use this for initialization
	void Start () {
		// instance is set in Start, not Awake.
		instance = this;
	}
	
	public void OnNextWave()
	{
		count ++;
		label.text = "Wave " + count;
		label.gameObject.SetActive (true);
		Invoke ("HideWave", 1);
	}

	public void OnFinalWave()
	{ 
		count ++;
		label.text = "Final wave";
		label.gameObject.SetActive (true);
		Invoke ("HideWave", 1);
	}

	private void HideWave()
	{
		label.gameObject.SetActive (false);
	}
}
