/*
 * On press, hides both tutorial buttons, but only while the left one is still active in the
 * hierarchy.
 */
using UnityEngine;

public class BtTut : MonoBehaviour {
	public GameObject btLeft;
	public GameObject btright;
	public void OnPress () {
		if (btLeft.activeInHierarchy) {
			btLeft.SetActive(false);
			btright.SetActive(false);
		}
	}
}
