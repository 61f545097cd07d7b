/*
 * Pops an enemy icon in at the second player's avatar. It sets the sprite, offsets the icon by up
 * to 30 units at random from that avatar, and tweens its scale from 0 to 1 over 0.3 s.
 */
using UnityEngine;

public class BugIcon : MonoBehaviour {
	public UISprite image;
	public Enemy.TYPE type;
	public void Init(Enemy.TYPE pType, string sprName){
		type = pType;
		image.spriteName = sprName;
		gameObject.SetActive (true);
		transform.position = PlayerSpawn.instance.player2Ava.transform.position;
		transform.localPosition += new Vector3 (Random.Range (-30, 30), Random.Range (-30, 30), 0);
		transform.localScale = Vector3.zero;
		LeanTween.scale (gameObject, new Vector3(1, 1, 1), 0.3f);
	}
}
