using UnityEngine;

/// <summary>
/// Menu settings: shows the Facebook-connected mark while signed in (MenuController shows it on login).
/// </summary>
public class SettingController : MonoBehaviour
{
	public static SettingController instance;
	public GameObject connectedFb;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		connectedFb.SetActive(Facebook.Unity.FB.IsLoggedIn);
	}
}
