/*
 * Shows an "Accomplished" popup whose text depends on the mission type and hides it after 2
 * seconds; an unknown type keeps the previous text.
 */
using UnityEngine;

public class MissionPopup : MonoBehaviour
{
	public static MissionPopup instance;
	public GameObject popup;
	public UILabel missText;
	// Use this for initialization
	void Start ()
	{
		instance = this;
	}
	
	public void ShowMission (ButtonMission.MISSION_TYPE ptype)
	{
		popup.SetActive (true);
		switch (ptype) {
		case ButtonMission.MISSION_TYPE.KILL:
			missText.text = "\"Bug Destroyer\"\nAccomplished!";
			break;
		case ButtonMission.MISSION_TYPE.COIN:
			missText.text = "\"Coin Collector\"\nAccomplished!";
			break;
		case ButtonMission.MISSION_TYPE.COMBO:
			missText.text = "\"Nonstop Firing\"\nAccomplished!";
			break;
		case ButtonMission.MISSION_TYPE.WIN:
			missText.text = "\"Three Victories\"\nAccomplished!";
			break;
		default:
			break;
		}
		// Cancelling first restarts the timer, so a second popup within 2 seconds still stays up
		// for the full 2 seconds.
		CancelInvoke ("Deactive");
		Invoke ("Deactive", 2);
	}

	void Deactive ()
	{
		popup.SetActive (false);
	}
}
