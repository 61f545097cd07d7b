/*
 * Creates and loads the shared GameData, caps the frame rate at 60, then loads the Menu scene.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameData.Instance = new GameData();
        GameData.Instance.Load();

        Application.targetFrameRate = 60;

        Application.LoadLevel("Menu");
	}
}
