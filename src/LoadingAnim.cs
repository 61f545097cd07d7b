/*
 * Relays animation events to the loading controller, the Loading scene load and sound playback.
 */
using UnityEngine;

public class LoadingAnim : MonoBehaviour {

	void Deactive () {
        LoadingController.instance.Deactive();
    }

	void ActiveLoad()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Loading");
	}

    void PlaySound(string sound)
    {
        SoundManager.PlaySound(sound);
    }
}
