using UnityEngine;

/// <summary>
/// Boss heart bar: shown by Init, follows the boss's Heart, hidden when the boss is gone.
/// </summary>
public class BossHealthBar : MonoBehaviour
{
	public static BossHealthBar instance;
	public UISprite bar;
	public GameObject view;
	Enemy boss;
	float maxHeart;

	void Awake()
	{
		instance = this;
	}

	public void Init(Enemy pBoss)
	{
		boss = pBoss;
		maxHeart = Mathf.Max(1, pBoss.Heart);
		bar.fillAmount = 1;
		view.SetActive(true);
	}

	void Update()
	{
		if (boss == null)
			return;
		bar.fillAmount = Mathf.Clamp01(boss.Heart / maxHeart);
		if (boss.Heart <= 0 || !boss.gameObject.activeInHierarchy)
		{
			boss = null;
			view.SetActive(false);
		}
	}
}
