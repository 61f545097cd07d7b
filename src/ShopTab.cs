using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;

/// <summary>
/// Holds no behaviour; Start and Update are empty.
/// </summary>
public class ShopTab : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
