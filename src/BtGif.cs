using UnityEngine;

/// <summary>
/// A prize tile of the daily spin; DailySpin places the nine tiles and picks the one of the prize drawn.
/// </summary>
public class BtGif : MonoBehaviour
{
	public enum GIFT_TYPE
	{
		COIN_SMALL, COIN_NORMAL, COIN_BIG, EMPTY, GEM, GEM1, GEM2, BOX, BUFF_COIN, BUFF_DAMAGE
	}

	public GIFT_TYPE _type;
}
