/*
 * Times a dash cooldown: Active blocks dashing and shows the view, then Update counts up each
 * frame, drives two opposite progress fills, and reopens dashing once the time elapses.
 */
using UnityEngine;

public class Dash : MonoBehaviour {

    public static Dash instance;

	public UISprite progress;
	public UISprite progress1;
	public GameObject view;

	float loadTime;
	public bool canDash = true;

	float dashTime = 2f;
	public void Active()
	{
		canDash = false;
		view.SetActive (true);
		progress.fillAmount = 1;
		loadTime = 0;
	}

	// Use this for initialization
	void Start () {
        instance = this;

		if (PlayerController.instance.Data.abilityType == "FLASH") {
			// A FLASH ability shortens the cooldown; a rate of 0.5 gives 1.5 seconds.
			dashTime -= PlayerController.instance.Data.abilityRate;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!canDash) 
		{
			loadTime += Time.deltaTime;
			if(loadTime >= dashTime)
			{
				canDash = true;
				view.SetActive(false);
				// Clamping to dashTime makes the last frame's fills exactly 0 and 1.
				loadTime = dashTime;
			}
			progress.fillAmount = 1 - loadTime / dashTime;
			progress1.fillAmount = loadTime / dashTime;
			Vector3 viewPlayer = Camera.main.WorldToScreenPoint(PlayerController.instance.transform.position);
			viewPlayer = UICamera.currentCamera.ScreenToWorldPoint(viewPlayer);
			transform.position = new Vector3(viewPlayer.x,transform.position.y,transform.position.z);
		}
	}
}
