// Stand-in for Excelsior Interface Animation Manager: no animation, appearing shows the children at once, disappearing hides them.
using UnityEngine;

public class InterfaceAnimManager : MonoBehaviour
{
	public void startAppear(bool forceAll = false) { SetChildren(true); }

	public void startDisappear(bool forceAll = false) { SetChildren(false); }

	void SetChildren(bool active)
	{
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(active);
	}
}
