/*
 * Runs the daily mission board. Start loads each ButtonMission in the scene, shows a badge with
 * how many wait to be claimed, and on a new day replaces the missions if all of them and the
 * done-all mission are complete. CheckButtons reorders the array so an active mission comes first
 * and completed ones last, promotes one waiting mission when none is active, names the objects
 * 1..n in that order and repositions the grid. OnShow and OnBack slide the panel in and out, and
 * Back recounts the badge.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class MissionBoard : MonoBehaviour
{
	public static MissionBoard instance;
	int finishDay;
	public GameObject notify;
	public UILabel notiCount;
	public UIGrid grid;
	ButtonMission[] missions;
	public ButtonMission doneallMission;
	public GameObject bg;
	public GameObject black;
	public bool isShow;

	// Use this for initialization
	void Start ()
	{
		instance = this;
		// Days are counted from DateTime.MinValue; -1 means nothing is stored, so today is used
		// and no refresh happens.
		finishDay = Constant.GetFinishDay ();
		if (finishDay == -1) {
			finishDay = (DateTime.Today - DateTime.MinValue).Days;
		}

		missions = FindObjectsOfType<ButtonMission> ();
		int countClaim = 0;
		for (int i = 0; i < missions.Length; i++) {
			missions [i].Load ();
			if (missions [i].Mission_status == ButtonMission.STATUS.WAIT_CLAIM)
				countClaim++;
		}
		if (countClaim > 0) {
			notify.SetActive (true);
			notiCount.text = countClaim.ToString ();
		} else {
			notify.SetActive (false);
		}

		//refresh mission
		if (finishDay != (DateTime.Today - DateTime.MinValue).Days) {//refresh daily mission
			// Refreshes only when the stored day differs from today, every mission is COMPLETED
			// and the done-all mission has also been completed.
			bool isComplete = true;
			for (int i = 0; i < missions.Length; i++) {
				if (missions [i].Mission_status != ButtonMission.STATUS.COMPLETED) {
					isComplete = false;
				}
			}
			if (isComplete) {
				doneallMission.gameObject.SetActive (true);
				doneallMission.Load ();
				if (doneallMission.Mission_status == ButtonMission.STATUS.COMPLETED) {
					RefreshMission ();
					doneallMission.gameObject.SetActive (false);
				}
			}
		}
		CheckButtons ();
	}

	public void CheckButtons ()
	{
		bool isInpro = false;
		bool isNotClaim = true;
		for (int i = 0; i < missions.Length; i++) {
			// Each WAIT_CLAIM or INPROGRESS mission is swapped to index 0, so if there are
			// several, the last one found ends up in front.
			if (missions [i].Mission_status == ButtonMission.STATUS.WAIT_CLAIM || missions [i].Mission_status == ButtonMission.STATUS.INPROGRESS) {
				isInpro = true;
				isNotClaim = false;
				if (i != 0) {
					ButtonMission mis = missions [i];
					missions [i] = missions [0];
					missions [0] = mis;
				}
			}
		}
		for (int i = 0; i < missions.Length - 1; i++) {
			if (missions [i].Mission_status == ButtonMission.STATUS.COMPLETED) {
				// Swaps a completed mission with the last unfinished one behind it, and i-- checks
				// the swapped-in item again. Example: [C,A,C,B] becomes [B,A,C,C]. The final slot
				// is never checked on its own.
				for (int j = missions.Length - 1; j > i; j--) {
					if (missions [j].Mission_status != ButtonMission.STATUS.COMPLETED) {
						ButtonMission mis = missions [j];
						missions [j] = missions [i];
						missions [i] = mis;
						i--;
						break;
					}
				}
			} else {
				isNotClaim = false;
			}
		}
			
		if (!isInpro) {
			bool isHold = false;
			for (int i = 0; i < missions.Length; i++) {
				// Only the first WAIT_PROGRESS mission is promoted, so at most one mission becomes
				// INPROGRESS each call.
				if (missions [i].Mission_status == ButtonMission.STATUS.WAIT_PROGRESS) {
					isHold = true;
					missions [i].Mission_status = ButtonMission.STATUS.INPROGRESS;
					if (i != 0) {
						ButtonMission mis = missions [i];
						missions [i] = missions [0];
						missions [0] = mis;
					}
					break;
				}
			}
		}
		// isNotClaim stays true only if no mission was active and no slot checked in the sorting
		// loop held an unfinished mission.
		if (isNotClaim) {
			doneallMission.gameObject.SetActive (true);
			doneallMission.Load ();
		}
		for (int i = 0; i < missions.Length; i++) {
			missions [i].gameObject.name = (i + 1).ToString ();
		}
		grid.Reposition ();
	}

	void OnDisable ()
	{
		int countClaim = 0;
		for (int i = 0; i < missions.Length; i++) {
			if (missions [i].Mission_status == ButtonMission.STATUS.WAIT_CLAIM)
				countClaim++;
		}
		if (countClaim > 0) {
			notify.SetActive (true);
			notiCount.text = countClaim.ToString ();
		} else {
			notify.SetActive (false);
		}
	}

	public void OnDoneMissions ()
	{
		// Storing today's day number makes Start on a later day consider a refresh.
		Constant.SetFinishDay ((DateTime.Today - DateTime.MinValue).Days);
		MapController.instance.chestView.SetActive (true);
	}

	void RefreshMission ()
	{
		for (int i = 0; i < missions.Length; i++) {
			missions [i].NewMission ();
		}
		doneallMission.NewMission ();
	}

	public void OnBack ()
	{
		bg.GetComponent<TweenPosition> ().PlayReverse ();
		black.GetComponent<TweenAlpha> ().PlayReverse ();
		Invoke ("Back", 0.5f);
		isShow = false;
	}

	void Back ()
	{
		// Runs 0.5 seconds after OnBack so the closing tweens can finish; it moves the panel
		// off-screen and recounts the badge.
		transform.localPosition = Vector3.right * 3000;
		OnDisable ();
	}

	public void OnShow ()
	{
		// Cancelling a pending Back keeps a panel that is reopened quickly from being moved
		// off-screen.
		CancelInvoke ("Back");
		transform.localPosition = Vector3.zero;
		bg.transform.position = Vector3.up * -800;
		bg.GetComponent<TweenPosition> ().PlayForward ();
		black.GetComponent<UISprite> ().alpha = 0;
		black.GetComponent<TweenAlpha> ().PlayForward ();
		isShow = true;
	}
}
