using UnityEngine;

/// <summary>
/// The Tut scene's markers: one shows at a time; reaching it (MissionPoint) shows the next and tells TutorialManager.
/// </summary>
public class TutMission1 : MonoBehaviour
{
	public GameObject[] points;
	int index;

	void Start()
	{
		for (int i = 0; i < points.Length; i++)
			points[i].SetActive(i == 0);
	}

	public void OnCheck()
	{
		if (index >= points.Length)
			return;
		points[index].SetActive(false);
		SoundManager.PlaySound("Select");
		index++;
		if (index < points.Length)
			points[index].SetActive(true);
		TutorialManager.instance.OnMarker();
	}
}
