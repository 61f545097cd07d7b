/*
 * Decides which purchase offer panel to show. On the MapSelect scene, Start shows the first-pack
 * offer once, or else picks the special or crazy offer at random. ShowVoucher makes the same
 * special-or-crazy choice, or shows a coin offer, once a stage's main mission is almost done. The
 * static flags outlive scene loads and are cleared on every fourth MapSelect visit.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SmartVoucher : MonoBehaviour {
	public GameObject firstVoucher;
	public GameObject specialVoucher;
	public GameObject crazy_voucher;
	public GameObject coinVoucher;
	public static SmartVoucher instance = null;
	
	static bool showFirst = false;

	static bool showSpecial = false;

	static bool showCrazy = false;

	private static int countMenu = 0;
	void Start () {
		instance = this;
		if(Application.loadedLevelName == "MapSelect")
		{
			if(showFirst == false && ObscuredPrefs.GetInt("first_pack") == 0)
			{
				if(!Constant.IsLockLevel(0,6))
				{
					firstVoucher.SetActive(true);
					showFirst = true;
				}
			}
			else
			{
				if(showSpecial == false)
				{
					if(ObscuredPrefs.GetInt ("special_pack") == 0 && ObscuredPrefs.GetInt("crazy_pack") == 0 )
					{
						if(!Constant.IsLockLevel(1,8))
						{
							showSpecial = true;
							// Random.Range(0, 1000) returns 0 to 999, so the test against 500
							// gives each panel an even chance.
							int random = Random.Range(0, 1000);
							if(random < 500)
							{
								specialVoucher.SetActive(true);
							}
							else
							{
								crazy_voucher.SetActive(true);
							}
						}
					}
				}
			}
			countMenu ++;
			// countMenu goes 1, 2, 3, 4; on the fourth visit it exceeds 3 and both shown flags are
			// cleared.
			if(countMenu > 3)
			{
				countMenu = 0;
				showFirst = false;
				showSpecial = false;
			}
		}

	}

	public void ShowVoucher()
	{

		if(GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].mainMission.AlmostDone())
		{

			if(ObscuredPrefs.GetInt ("special_pack") == 0 && ObscuredPrefs.GetInt("crazy_pack") == 0 )
			{
				if(!Constant.IsLockLevel(1,8))
				{
					showSpecial = true;
					int random = Random.Range(0, 1000);
					if(random < 500)
					{
						specialVoucher.SetActive(true);
					}
					else
					{
						crazy_voucher.SetActive(true);
					}
				}
			}
			else
			{
				if(!Constant.IsLockLevel(1,8))
				{
					coinVoucher.SetActive(true);
				}
			}
		}
	}
}
