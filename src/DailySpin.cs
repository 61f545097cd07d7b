/*
 * Runs a nine-cell prize draw on a shuffled 3x3 grid of gift buttons. Start places the buttons.
 * OnStartDraw picks the prize with SelectGift and starts the Draw coroutine, which hops a
 * highlight between cells, parks it on the prize and then calls OnShowResult. OnShowResult pays
 * out coins or crystals, or sets boost flags. OnBack stays blocked from the draw until EnableBack
 * runs two seconds after the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class DailySpin : MonoBehaviour
{
	private void Start()
	{
		// Static handle to the latest enabled spin panel; each Start overwrites it.
		DailySpin.daily = this;
		this.buttonGifts = UnityEngine.Object.FindObjectsOfType<BtGif>();
		this.listIndex = new List<int>();
		for (int i = 0; i < 9; i++)
		{
			this.listIndex.Add(i);
		}
		// Takes a random remaining cell for each button and removes it, so the nine buttons get
		// nine distinct cells; at least nine BtGif objects must exist in the scene.
		for (int j = 0; j < 9; j++)
		{
			int index = UnityEngine.Random.Range(0, this.listIndex.Count);
			this.buttonGifts[j].transform.localPosition = this.ConvertIndex(this.listIndex[index]);
			this.listIndex.RemoveAt(index);
		}
		// Saved as the rest pose that ProcessShake returns the panel to.
		this.OriginalPos = base.transform.position;
		this.OriginalRot = base.transform.rotation;
	}

	public void OnBack()
	{
		if (this.canBack)
		{
			base.gameObject.SetActive(false);
			this.inGame.SetActive(true);
			// canBox is set only by a BOX result in OnShowResult.
			if (this.canBox)
			{
				MapController.instance.chestView.SetActive(true);
			}
		}
	}

	private void OnEnable()
	{
		// Rewinding before playing makes the intro tweens replay every time the panel is shown,
		// not only the first time.
		this.content1.ResetToBeginning();
		this.content1.PlayForward();
		this.content2.ResetToBeginning();
		this.content2.PlayForward();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Maps 0..8 row-major onto a grid centred on the origin with 85-unit spacing: column is
	/// index%3, row is index/3, so 0 gives (-85,-85), 4 gives (0,0) and 8 gives (85,85).
	/// </summary>
	public Vector3 ConvertIndex(int index)
	{
		return new Vector3((float)(index % 3 - 1) * 85f, (float)(index / 3 - 1) * 85f, 0f);
	}

	public void OnStartDraw()
	{
		this.selected.gameObject.SetActive(true);
		this.DoShakeSmall();
		// The coroutine's first step runs at once, before SelectGift, but Draw reads selectedGift
		// only after its hop loop, so the prize is chosen by then.
		base.StartCoroutine(this.Draw());
		this.anim.Play("start");
		this.SelectGift();
		this.BtStart.SetActive(false);
		this.canBack = false;
		GoogleAnalyticsV3.instance.LogEvent("User Action", "Start spin", "bt", 0L);
	}

	/// <summary>
	/// roll falls in 0..6999. COIN_SMALL takes 3000 of those values, COIN_NORMAL and COIN_BIG 500
	/// each, and GEM, GEM2 and GEM1 1000 each.
	/// </summary>
	public void SelectGift()
	{
		int roll = UnityEngine.Random.Range(0, 7000);
		if (roll < 3000)
		{
			this.typeDraw = BtGif.GIFT_TYPE.COIN_SMALL;
		}
		else if (roll < 3500)
		{
			this.typeDraw = BtGif.GIFT_TYPE.COIN_NORMAL;
		}
		else if (roll < 4000)
		{
			this.typeDraw = BtGif.GIFT_TYPE.COIN_BIG;
		}
		else if (roll < 5000)
		{
			this.typeDraw = BtGif.GIFT_TYPE.GEM;
		}
		else if (roll < 6000)
		{
			this.typeDraw = BtGif.GIFT_TYPE.GEM2;
		}
		else if (roll < 7000)
		{
			this.typeDraw = BtGif.GIFT_TYPE.GEM1;
		}
		else if (roll < 8000)
		{
			this.typeDraw = BtGif.GIFT_TYPE.BUFF_COIN;
		}
		else if (roll < 9000)
		{
			this.typeDraw = BtGif.GIFT_TYPE.BUFF_DAMAGE;
		}
		else
		{
			this.typeDraw = BtGif.GIFT_TYPE.BOX;
		}
		// Takes the first button whose type matches; if none matches, selectedGift keeps its
		// previous value.
		for (int i = 0; i < this.buttonGifts.Length; i++)
		{
			if (this.buttonGifts[i]._type == this.typeDraw)
			{
				this.selectedGift = this.buttonGifts[i];
				return;
			}
		}
	}

	private IEnumerator Draw()
	{
		float delay = 0f;
		SoundManager.PlaySound("gacha");
		// Starting at 0 means the first hop never lands on cell 0; the inner loop keeps any two
		// hops in a row on different cells.
		int previousIndex = 0;
		for (;;)
		{
			int index = 0;
			while (index == previousIndex)
			{
				index = UnityEngine.Random.Range(0, 9);
			}
			previousIndex = index;
			this.selected.transform.localPosition = this.ConvertIndex(index);
			// The wait grows by 0.01 s per hop from 0 until it passes 0.3, so the highlight slows
			// down over roughly 31 hops and about 4.6 seconds in all.
			yield return new WaitForSeconds(delay);
			delay += 0.01f;
			if (delay > 0.3f)
			{
				break;
			}
		}
		this.anim.Play("done");
		SoundManager.StopSound("gacha");
		SoundManager.PlaySound("gachadone");
		// Reparenting and zeroing the local position centres the highlight on the prize button so
		// it follows that button's later move and scale.
		this.selected.transform.parent = this.selectedGift.transform;
		this.selected.transform.localPosition = Vector3.zero;
		this.selected.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(2f);
		this.selected.GetComponent<TweenAlpha>().enabled = false;
		this.selected.GetComponent<UISprite>().color = Color.white;
		this.OnShowResult();
		// Stops every coroutine on this component, the shake included, once the result is shown.
		base.StopAllCoroutines();
		yield break;
	}

	private void OnShowResult()
	{
		for (int i = 0; i < this.buttonGifts.Length; i++)
		{
			if (this.buttonGifts[i] != this.selectedGift)
			{
				this.buttonGifts[i].GetComponent<TweenAlpha>().PlayForward();
			}
		}
		LeanTween.moveLocal(this.selectedGift.gameObject, new Vector3(0f, 30f, 0f), 0.5f);
		LeanTween.scale(this.selectedGift.gameObject, new Vector3(2f, 2f, 1f), 0.5f);
		this.effectTxt.gameObject.SetActive(true);
		switch (this.typeDraw)
		{
		case BtGif.GIFT_TYPE.COIN_SMALL:
			// Coin payouts scale with stars: with 10 stars COIN_SMALL gives 500 + 10*50 = 1000.
			// The shown text and the added amount use the same formula written twice, so both must
			// change together.
			this.effectTxt.text = "Coins + " + (500 + MapController.instance.TotalStars * 50).ToString("N0");
			CoinManager.instance.TotalCoin += 500 + MapController.instance.TotalStars * 50;
			break;
		case BtGif.GIFT_TYPE.COIN_NORMAL:
			this.effectTxt.text = "Coins + " + (1000 + MapController.instance.TotalStars * 100).ToString("N0");
			CoinManager.instance.TotalCoin += 1000 + MapController.instance.TotalStars * 100;
			break;
		case BtGif.GIFT_TYPE.COIN_BIG:
			this.effectTxt.text = "Coins + " + (5000 + MapController.instance.TotalStars * 200).ToString("N0");
			CoinManager.instance.TotalCoin += 5000 + MapController.instance.TotalStars * 200;
			break;
		case BtGif.GIFT_TYPE.EMPTY:
			this.effectTxt.text = "You're unlucky today.";
			break;
		case BtGif.GIFT_TYPE.GEM:
			this.effectTxt.text = "Gem + 2.";
			CoinManager.instance.TotalCrystal += 2;
			break;
		case BtGif.GIFT_TYPE.GEM1:
			this.effectTxt.text = "Gem + 4.";
			CoinManager.instance.TotalCrystal += 4;
			break;
		case BtGif.GIFT_TYPE.GEM2:
			this.effectTxt.text = "Gem + 10.";
			CoinManager.instance.TotalCrystal += 10;
			break;
		case BtGif.GIFT_TYPE.BOX:
			this.canBox = true;
			this.effectTxt.text = "Boost 1.5 coin rate in 6 hours.";
			break;
		case BtGif.GIFT_TYPE.BUFF_COIN:
			this.effectTxt.text = "Boost 1.5 coin rate in 1 hours.";
			DailySpin.COIN_BOOST = true;
			break;
		case BtGif.GIFT_TYPE.BUFF_DAMAGE:
			this.effectTxt.text = "Boost 1.5 gun damage in 30 minutes.";
			DailySpin.DAMAGE_BOOST = true;
			break;
		}
		// Back stays disabled until two seconds after the result appears.
		base.Invoke("EnableBack", 2f);
		BtGacha.instance.ResetGacha();
		Constant.LogAnalytics("Menu Screen Action", "Touch gacha", "Select gacha", 0L);
		Constant.LogFirebaseEvent("Get gacha gift");
	}

	private void EnableBack()
	{
		this.canBack = true;
	}

	private IEnumerator ProcessShake(float inten, float decay)
	{
		// A shake requested while one is running is ignored, not queued.
		if (!this.isShakeRunning)
		{
			this.isShakeRunning = true;
			// Intensity falls by decay each frame, so the offset lasts about inten/decay frames
			// before the rest pose is restored.
			float currentShakeIntensity = inten;
			while (currentShakeIntensity > 0f)
			{
				base.transform.position = this.OriginalPos + UnityEngine.Random.insideUnitSphere * currentShakeIntensity;
				yield return null;
				currentShakeIntensity -= decay;
			}
			this.isShakeRunning = false;
			base.transform.position = this.OriginalPos;
			base.transform.rotation = this.OriginalRot;
		}
		yield break;
	}

	public void DoShakeSmall()
	{
		this.OriginalPos = base.transform.position;
		this.OriginalRot = base.transform.rotation;
		// With 0.005 intensity and 0.01 decay, the panel is offset for a single frame.
		base.StartCoroutine(this.ProcessShake(0.005f, 0.01f));
	}

	public static DailySpin daily = null;

	public static bool COIN_BOOST;

	public static bool DAMAGE_BOOST;

	private BtGif[] buttonGifts;

	private BtGif selectedGift;

	private List<int> listIndex;

	public Transform selected;

	private Vector3 OriginalPos;

	private Quaternion OriginalRot;

	private bool isShakeRunning;

	public GameObject BtStart;

	public UILabel timeCount;

	public GameObject inGame;

	public Animator anim;

	public UILabel effectTxt;

	public TweenPosition content1;

	public TweenPosition content2;

	private BtGif.GIFT_TYPE typeDraw;

	private bool canBox;

	private bool canBack = true;
}
