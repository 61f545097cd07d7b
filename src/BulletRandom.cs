/*
 * Each time the object is enabled, it shows one randomly chosen image and hides the rest.
 */
using UnityEngine;

public class BulletRandom : MonoBehaviour {
	public GameObject[] images;
	void OnEnable () {
		int index = Random.Range (0, images.Length);
		for (int i = 0; i < images.Length; i++) {
			images[i].SetActive (i == index);
		}
	}
}
