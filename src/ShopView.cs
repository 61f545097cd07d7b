/*
 * Slides the shop tab in from x = 2000 whenever it is enabled. Close slides it back out and, after
 * the same 0.3 s, calls ShopController.OpenTargetView so the next tab appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;

public class ShopView : MonoBehaviour
{
	public static ShopView instance;
	public ItemInapp[] items;

	// Use this for initialization
	void Start() {
		instance = this;
	}

	void OnEnable(){
		transform.localPosition = new Vector3 (2000, transform.localPosition.y, 0);
		LeanTween.moveLocalX (gameObject, 0, 0.3f);
		Constant.LogAnalytics ("Shop Screen Action", "Shop tab", "Show shop tab", 0);
	}

	public void Close(){
		LeanTween.moveLocalX (gameObject, 2000, 0.3f);
		// The delay matches the tween's 0.3 s, so the next view opens once this one is off screen.
		Invoke ("OnCloseDone", 0.3f);
	}

	public void OnCloseDone(){
		ShopController.Instance.OpenTargetView ();
	}

	IEnumerator Starting(){
		yield return new WaitForSeconds (0.3f);
		for (int i = 0; i < items.Length; i++) {
			yield return new WaitForSeconds (0.1f);
		}
	}
}
