/*
 * Tracks a stamina pool that regains one point every 8 minutes, up to 8 plus any bought bonus
 * slots, and saves it in ObscuredPrefs. Start loads the bonus, the stamina and the regen reference
 * time, then runs CheckStamina. CheckStamina adds whole elapsed periods, moves the reference time
 * forward by them and shows a countdown or Full each second until the pool is full.
 * SubTractStanima spends stamina and, when spending from full, resets the reference time and
 * restarts the check.
 */
using System;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class StaminaBoard : MonoBehaviour
{
    public static StaminaBoard instance;
    public PopupSlot popupSlot;
    private int stamina;
    /// <summary>
    /// Every assignment refreshes whichever of the two labels exists with the text "current/max".
    /// </summary>
    public int Stamina
    {
        get
        {
            return stamina;
        }
        set
        {
            stamina = value;
            if (staminaTxt != null)
            {
                staminaTxt.text = stamina + "/" + GetStaminaMax();
            }
            if (staminaUI != null)
                staminaUI.text = stamina + "/" + GetStaminaMax();
        }
    }

    DateTime staminaTime;

    const int STAMINA_MAX = 8;
    public UILabel staminaTxt;
    public UILabel timeTxt;

    public UnityEngine.UI.Text staminaUI;
    public UnityEngine.UI.Text timeUI;
    private int staminaBonus = 0;

    void SetTime(string text)
    {
        if (timeTxt != null)
        {
            timeTxt.text = text;
            if (text == "Full")
                timeTxt.color = Color.yellow;
            else
                timeTxt.color = Color.gray;
        }

        if (timeUI != null)
        {
            timeUI.text = text;
            if (text == "Full")
                timeUI.color = Color.yellow;
            else
                timeUI.color = Color.gray;
        }
    }

    public int GetStaminaMax()
    {
        return STAMINA_MAX + staminaBonus;
    }

    public void ExtraSlot()
    {
        popupSlot.OnActive();
        Constant.LogAnalytics("Menu Screen Action", "Touch more stamina", string.Empty, 0);
    }

    public void MoreSlot()
    {
        staminaBonus++;
        ObscuredPrefs.SetInt("StaminaBonus", staminaBonus);
        // Buying a slot also refills stamina to the new maximum.
        Stamina = GetStaminaMax();
        ObscuredPrefs.SetInt("STAMINA", stamina);
        Constant.LogAnalytics("Menu Screen Action", "Touch more stamina", "Buy slot", 0);
        Constant.LogFirebaseEvent("Buy more stamina");
    }
    void Start()
    {
        instance = this;
        staminaBonus = ObscuredPrefs.GetInt("StaminaBonus", 0);
        Stamina = ObscuredPrefs.GetInt("STAMINA", STAMINA_MAX);
        string timeString = ObscuredPrefs.GetString("StatinaTime", string.Empty);
        if (timeString == string.Empty)
            staminaTime = DateTime.Now;
        else
            staminaTime = DateTime.Parse(timeString);

        StartCoroutine(CheckStamina());
    }

    const int STAMINA_LOAD = 8;//8 phut

    IEnumerator CheckStamina()//moi 8p hoi 1 slot
    {
        if (Stamina < GetStaminaMax())
        {
            TimeSpan ts = DateTime.Now - staminaTime;
            // Example: 19 minutes elapsed gives 19 / 8 = 2 points, and the reference time then
            // moves 16 minutes forward, leaving 3 minutes toward the next point.
            int staminaPlus = (int)ts.TotalMinutes / STAMINA_LOAD;
            ts = new TimeSpan(0, (int)ts.TotalMinutes % STAMINA_LOAD, ts.Seconds);

            if (staminaPlus > 0)
            {
                Stamina = Mathf.Min(staminaPlus + stamina, GetStaminaMax());
                ObscuredPrefs.SetInt("STAMINA", stamina);
                staminaTime = staminaTime.AddMinutes(staminaPlus * STAMINA_LOAD);
                ObscuredPrefs.SetString("StatinaTime", staminaTime.ToString());
            }

            if (Stamina >= GetStaminaMax())
                SetTime("Full");

            else
            {
                // The countdown to the next point is the reference time plus 8 minutes minus now,
                // shown as mm:ss.
                TimeSpan newTime = staminaTime.AddMinutes(STAMINA_LOAD) - DateTime.Now;
                SetTime(newTime.Minutes.ToString("00") + ":" + newTime.Seconds.ToString("00"));
            }

            yield return new WaitForSeconds(1);
            // The check reruns itself each second as a new coroutine, and the chain ends once
            // stamina reaches the maximum and the else branch shows Full.
            StartCoroutine(CheckStamina());
        }
        else
            SetTime("Full");
    }

    public bool SubTractStanima(int value = 1)//1 slot
    {
        // Regen only counts from the moment stamina drops below full, so spending at full restarts
        // the clock and restarts CheckStamina, which stopped once the pool was full.
        if (Stamina == GetStaminaMax())
        {
            staminaTime = DateTime.Now;
            ObscuredPrefs.SetString("StatinaTime", staminaTime.ToString());
            Stamina -= value;
            ObscuredPrefs.SetInt("STAMINA", stamina);
            StartCoroutine(CheckStamina());
            return true;
        }
        else if (Stamina >= value)
        {
            // Below full a regen chain is already running, so only the count changes; when too
            // little is left the method returns false and changes nothing.
            Stamina -= value;
            ObscuredPrefs.SetInt("STAMINA", stamina);
            return true;
        }
        else
            return false;
    }
}
