/*
 * Plays animator states for a button: pressAnim on click, a 0.1 s cross-fade to Highlighted on
 * press, and a 0.1 s cross-fade to normal1 on release.
 */
using UnityEngine;

public class ButtonAnim : MonoBehaviour {
	public Animator anim;
	public string pressAnim = "Pressed";
	public void On_Click () {
		anim.Play (pressAnim);
	}

	public void On_Press(){
		anim.CrossFade("Highlighted", 0.1f);
	}

	public void OnUnPress(){
		anim.CrossFade("normal1", 0.1f);
	}
}
