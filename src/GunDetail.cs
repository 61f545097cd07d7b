/*
 * Shows the detail panel for one gun picked from a set of BtGun buttons. Init loads that gun's
 * GunData, stores its locked state and calls UpdateStats, which fills the damage, fire-rate and
 * duration bar grids, sets the ability text and chooses whether the unlock, upgrade or max button
 * is visible. OnUpgradeClick and Unlock change the stored data, call UpdateStats again and ask the
 * selected button to refresh itself. Init has to run before either handler or UpdateStats, because
 * data is only assigned there.
 */
using UnityEngine;

public class GunDetail:MonoBehaviour
{


    public static GunDetail instance;
    GunData data;
    public UIGrid damage;
    public UIGrid frate;
    public UIGrid duration;
    public UILabel ability;

    public GameObject btUpgrade;
    public GameObject btUnlock;
    public GameObject btMax;

    public UILabel unlockPrice;
    public BtGun selectedGun;
    public BtGun prevvousGun;
    public BtGun[] btGuns;
    /// <summary>
    /// Copy of data.IsLock() taken in Init and cleared on unlock; UpdateStats reads this flag
    /// instead of asking the data again.
    /// </summary>
    bool isLock = false;

    void Start()
    {
        instance = this;
        // The panel starts hidden until a gun has been chosen; Init activates it again.
        if (selectedGun == null)
        {
            gameObject.SetActive(false);
        }

        // Finds the button at the saved gun index and shows that button's gun sprite on the player
        // panel; an index outside btGuns changes nothing.
        int i = GunData.GetIndex();
        for (int ii = 0; ii < btGuns.Length; ii++)
        {
            if (i == ii)
            {
                PanelPlayer.instance.gun.sprite = PanelPlayer.instance.guns[(int)btGuns[ii].type];
                break;
            }
        }
    }
    void OnEnable()
    {
        // A fully transparent panel replays its fade-in from the start after half a second.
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

    public void Init(GunData.TYPE gunType, BtGun btGun)
    {
        selectedGun = btGun;
        gameObject.SetActive(true);
        // Only unlocked guns are remembered here, so viewing a locked gun keeps the last unlocked
        // one as the previous gun.
        if (!selectedGun.isLock)
        {
            prevvousGun = selectedGun;
        }
        data = GunData.Load(gunType);
        isLock = data.IsLock();
        UpdateStats();
    }

    public void UpdateStats()
    {
        // Bar counts are fixed per type rather than read from the data; for example, ICE lights 3
        // damage and 4 fire-rate bars. A type not listed leaves both grids as they were.
        switch (data.type)
        {
            case GunData.TYPE.ICE:
                {
                    for (int i = 0; i < damage.transform.childCount; i++)
                    {
                        damage.transform.GetChild(i).gameObject.SetActive(i < 3);
                    }
                    for (int i = 0; i < frate.transform.childCount; i++)
                    {
                        frate.transform.GetChild(i).gameObject.SetActive(i < 4);
                    }
                    ability.text = "Frezee enemy in the mid air";
                }
                break;
            case GunData.TYPE.ROCKET:
                {
                    for (int i = 0; i < damage.transform.childCount; i++)
                    {
                        damage.transform.GetChild(i).gameObject.SetActive(i < 9);
                    }
                    for (int i = 0; i < frate.transform.childCount; i++)
                    {
                        frate.transform.GetChild(i).gameObject.SetActive(i < 1);
                    }
                    ability.text = "Massive damage";
                }
                break;
            case GunData.TYPE.POISON:
                {
                    for (int i = 0; i < damage.transform.childCount; i++)
                    {
                        damage.transform.GetChild(i).gameObject.SetActive(i < 3);
                    }
                    for (int i = 0; i < frate.transform.childCount; i++)
                    {
                        frate.transform.GetChild(i).gameObject.SetActive(i < 4);
                    }
                    ability.text = "Take damage during time";

                }
                break;
            case GunData.TYPE.FIRE:
                {
                    for (int i = 0; i < damage.transform.childCount; i++)
                    {
                        damage.transform.GetChild(i).gameObject.SetActive(i < 1);
                    }

                    for (int i = 0; i < frate.transform.childCount; i++)
                    {
                        frate.transform.GetChild(i).gameObject.SetActive(i < 9);
                    }
                    ability.text = "Destroy enemy in line";
                }
                break;
        }

        // Duration bars follow the upgrade count; upgradeTime 2 lights children 0 and 1.
        for (int i = 0; i < duration.transform.childCount; i++)
        {
            duration.transform.GetChild(i).gameObject.SetActive(i < data.upgradeTime);
        }

        btUnlock.SetActive(isLock);
        btUpgrade.SetActive(!isLock);
        btMax.SetActive(false);
        unlockPrice.text = data.UpgradeCoin().ToString();
        // Max replaces Upgrade only for an unlocked gun at MAX_UPGRADE or beyond; a locked gun
        // keeps showing Unlock.
        if (!isLock && data.upgradeTime >= GunData.MAX_UPGRADE)
        {
            btMax.SetActive(true);
            btUpgrade.SetActive(false);
        }
    }

    void Update()
    {

    }

    public void OnUpgradeClick()
    {
        // Nothing happens when coins fall short of the price.
        if (data.UpgradeCoin() <= CoinManager.instance.TotalCoin)
        {
            SoundManager.PlaySound("Launch");
            // The price is subtracted before data.Upgrade runs, so the charge is the cost of the
            // current level, not the next one.
            CoinManager.instance.TotalCoin -= data.UpgradeCoin();
            data.Upgrade();
            PanelPlayer.instance.redEff.Play();
            // Runs after Upgrade so the bars and the price label show the new level.
            UpdateStats();
            selectedGun.UpgradeStats();
            PanelPlayer.instance.anim.Play("update");
        }
    }

    public void OnUnlockClick()
    {
        Unlock();
    }

    public void Unlock()
    {


        SoundManager.PlaySound("Unlock");


        // Records the gun as unlocked. Clearing isLock before UpdateStats swaps the Unlock button
        // for Upgrade, and the button is then selected and kept as the previous gun.
        data.Unlock();

        isLock = false;
        UpdateStats();
        selectedGun.UpgradeStats();
        selectedGun.Selected();
        prevvousGun = selectedGun;
    }
    public void OnTrialClick()
    {


    }
}
