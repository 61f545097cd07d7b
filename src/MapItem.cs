/*
 * Drives one world card on the world-select screen. Init works out whether the world is unlocked,
 * totals its stars and fills in the labels. MoveToIndex slides every card so the chosen one is
 * centred and active, and Update shrinks cards the further they sit from the centre. Clicking a
 * card that is unlocked and centred records the world and loads the MapDetail scene.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MapItem : MonoBehaviour
{
	public GameObject content;
	public Renderer model;
	public UILabel stars;
	public UILabel require;
	public GameObject btLock;
	public GameObject btSelect;
	public int index;
	int requireStar;
	int starsNumber;
	public UILabel name;
	public static int maxIndex;
	bool isLock;

	// Use this for initialization
	public void Init ()
	{
		// A nonzero "Map"+index key means the world was unlocked before; world 0 is always open.
		isLock = ObscuredPrefs.GetInt ("Map" + index, 0) == 0;
		if (index == 0)
			isLock = false;
		for (int i = 0; i < 10; i++) {
			// Adds up the stars stored for the world's ten levels; the label shows that sum out of
			// 30.
			starsNumber += ObscuredPrefs.GetInt ("Stars" + index + "_" + i, 0);
		}
		stars.text = starsNumber.ToString () + "/30";
		requireStar = index * Constant.REQUIRE_STARS;
		// Unlocks when the player's total stars reach index*REQUIRE_STARS and the last level of
		// the previous world has stars. The unlock is saved, and the static maxIndex keeps the
		// highest unlocked index over all cards.
		if (MapController.instance.TotalStars >= requireStar && index > 0 && Constant.GetLevelStars (index - 1, Constant.MAX_LEVEL) > 0) {
			isLock = false;
            ObscuredPrefs.SetInt("Map" + index, 1);
			maxIndex = Mathf.Max (maxIndex, index);
		}
			
		name.text = "World " + (index + 1);
		require.text = "*Need " + requireStar + " stars and clear previous world to unlock.";
		require.fontSize = 25;
		if (isLock) {
			name.color = new Color32 (90, 90, 90, 255);
		} else {
			name.color = new Color32 (0, 223, 255, 255);
		}
		btLock.SetActive (isLock);
		btSelect.SetActive (!isLock);

		if (index == 4) {
			name.text = "Comming soon";
			btLock.SetActive (false);
		}
	}

	void Update ()
	{
		// The scale falls off linearly with horizontal distance: at x=0 it is 1, and at x=600 (one
		// slot away) it is 0.7.
		float scale = 1 - Mathf.Abs (transform.localPosition.x / 2000);
		transform.localScale = new Vector3 (scale, scale, 1);
	}

	public void Active ()
	{
		// sharedMaterial is changed, so every renderer using that material is tinted too.
		if (model != null)
			model.sharedMaterial.color = Color.white;
		content.SetActive (true);
	}

	public void Deactive ()
	{
		if (model != null)
			model.sharedMaterial.color = new Color32 (100, 100, 100, 255);
		content.SetActive (false);
	}

	public void MoveToIndex (int pIndex)
	{
		LeanTween.cancel (gameObject);
		// Slots are 600 units apart: with pIndex 2, card 3 moves to x=600. Only the target card
		// activates, once its tween ends; the others are darkened right away.
		LeanTween.moveLocal (gameObject, new Vector3 ((index - pIndex) * 600, 30, 0), 0.3f).setOnComplete (() => {
			if (index == pIndex) {
				Active ();
			}
		});
		if (index != pIndex) {
			Deactive ();
		}
	}

	public void OnClickPlay ()
	{
		SoundManager.PlaySound ("Go");	
		MapDetail.selectedMap = index;
		MapController.instance.loadingScr.Close ("MapDetail");
        Constant.SetSelectedMap(index);
        Constant.LogAnalytics("Menu Screen Action", "Select world", "world_" + (index + 1).ToString(),0);
	}

	public void OnClickIcon ()
	{
		// Only an unlocked card whose content is shown can be opened; that content is shown only
		// for the centred card.
		if (!isLock && content.activeInHierarchy) {
			MapDetail.selectedMap = index;
			SoundManager.PlaySound ("Go");	
			MapController.instance.loadingScr.Close ("MapDetail");
            Constant.SetSelectedMap(index);
            Constant.LogAnalytics("Menu Screen Action", "Select world", "world_" + (index + 1).ToString(),0);
        } else {
			SoundManager.PlaySound ("cancel");
		}
	}
}
