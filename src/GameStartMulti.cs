/*
 * Sets up the same fields as GameStart but starts no countdown and shows no mission text, so the
 * countdown begins only when StartCount is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartMulti : GameStart 
{
	void Start () 
	{
		animManager = GetComponent<InterfaceAnimManager>();
		instance = this;
	}
}
