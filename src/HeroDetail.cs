/*
 * Shows the detail panel for one hero picked from BtHero buttons. Init loads that hero's
 * PlayerData, and UpdateStats derives the speed, heart and fire-rate bars from it, sets the
 * ability text and chooses the unlock, upgrade or max button. The upgrade and unlock handlers
 * change the stored data, then redraw and refresh the selected button. Init must run before them,
 * because data is only assigned there.
 */
using UnityEngine;






public class HeroDetail : MonoBehaviour
{
    public static HeroDetail instance;
    PlayerData data;
    public UIGrid speed;
    public UIGrid heart;
    public UIGrid firerate;
    public UILabel ability;

    public GameObject btUpgrade;
    public GameObject btUnlock;
    public GameObject btMax;
    public UILabel unlockPrice;
    public BtHero selectedHero;
    public BtHero prevvousHero;
    public BtHero[] btHeroes;
    bool isLock = false;
	void Awake()
	{
		instance = this;
        // Hides the panel at Awake until a hero has been chosen; Init activates it again.
        if (selectedHero == null)
        {
            gameObject.SetActive(false);
        }
	}
    void OnEnable()
    {
        if (GetComponent<UIWidget>().alpha == 0)
        {
            Invoke("SetAlphaOn", 0.5f);
        }
    }

    public void SetAlphaOn()
    {
		GetComponent<TweenAlpha> ().ResetToBeginning ();
		GetComponent<TweenAlpha> ().PlayForward ();
    }
    public void Init(PlayerData.TYPE indexChar, BtHero btHero)
    {
        selectedHero = btHero;

        gameObject.SetActive(true);
        // Only unlocked heroes become the previous hero.
        if (!selectedHero.isLock)
        {
            prevvousHero = selectedHero;
        }
        data = PlayerData.Load(indexChar);
        UpdateStats();
    }

    public void UpdateStats()
    {
        int speedVal = data.upgradeTime / 2 + 3;
        for (int i = 0; i < speed.transform.childCount; i++)
        {
            speed.transform.GetChild(i).gameObject.SetActive(i < speedVal);
        }
        // The cast truncates, so health 2.7 lights 2 hearts.
        int heartVal = (int)data.health;
        for (int i = 0; i < heart.transform.childCount; i++)
        {
            heart.transform.GetChild(i).gameObject.SetActive(i < heartVal);
        }
        int fireRateVal = data.upgradeTime + 1;
        for (int i = 0; i < firerate.transform.childCount; i++)
        {
            firerate.transform.GetChild(i).gameObject.SetActive(i < fireRateVal);
        }


        switch (data.type)
        {
            case PlayerData.TYPE.DEFAULT:
                {
                    ability.text = "None";
                    break;
                }
            case PlayerData.TYPE.MONEY:
                {
                    ability.text = "Increase 20% coin earned";
                    break;
                }
            case PlayerData.TYPE.IRON:
                {
                    ability.text = "Power up when low HP";
                    break;
                }
            case PlayerData.TYPE.STORM:
                {
                    ability.text = "Chua nghi ra";
                    break;
                }

        }
        // Unlike the gun panel, the lock state is read again on every redraw.
        isLock = PlayerData.IsLock(data.type);
        btUnlock.SetActive(isLock);
        btUpgrade.SetActive(!isLock);
        btMax.SetActive(false);
        unlockPrice.text = data.UpgradeCoin().ToString();
        // Max replaces Upgrade only for an unlocked hero at MAX_UPGRADE or beyond.
        if (!isLock && data.upgradeTime >= PlayerData.MAX_UPGRADE)
        {
            btMax.SetActive(true);
            btUpgrade.SetActive(false);
        }
    }





    public void OnUpgradeClick()
    {
        // Does nothing when coins fall short. The current level's price is subtracted before
        // data.Upgrade raises the level.
        if (data.UpgradeCoin() <= CoinManager.instance.TotalCoin)
        {
            SoundManager.PlaySound("Launch");
            CoinManager.instance.TotalCoin -= data.UpgradeCoin();
            data.Upgrade();
            PanelPlayer.instance.upgradeEff.Play();
            UpdateStats();
            selectedHero.UpgradeStats();
            PanelPlayer.instance.anim.Play("update");
        }
    }

    public void OnUnlockClick()
    {
        SoundManager.PlaySound("Unlock");

        // Clearing isLock before UpdateStats swaps Unlock for Upgrade; the hero is then selected
        // and kept as the previous hero.
        PlayerData.UnLock(data.type);
        isLock = false;
        UpdateStats();
        selectedHero.UpgradeStats();
        selectedHero.Selected();
        prevvousHero = selectedHero;
    }
    public void OnTrialClick()
    {

    }

}
