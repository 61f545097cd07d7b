/*
 * Tracks a hit combo that lapses when no AddCombo call arrives within timeCombo seconds, and
 * drives its counter label, countdown bar and popup text. AddCombo resets the timer, raises the
 * count, adds the count to the score on every tenth hit and updates the combo mission counter.
 * Update drains the progress bar and clears the combo when time runs out. GetScoreBonus turns the
 * count into the multiplier shown in the effect label.
 */
using UnityEngine;

public class Combo : MonoBehaviour {

    private float timeCombo = 4;


    public static Combo instance;

    int count = 0;

    public int highestCombo = 0;

    float timeCount = 0;

    public UISprite progress;
    public UILabel numberUI;
    public UILabel effect;

    void Awake()
    {
        instance = this;
        // The window widens with the NONSTOP ability level: level 3 reads comboRate[3] = 0.7,
        // giving a 4.7 second window.
        timeCombo += Constant.comboRate[AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.NONSTOP)];
        highestCombo = 0;
    }

    void Start()
    {
        if(PlayerController.instance.Data.abilityType == "COMBO UP")
        {
            timeCombo += PlayerController.instance.Data.abilityRate;
        }
    }

    public int GetCombo()
    {
        return count;
    }

    public int GetScoreBonus()
    {
        // Integer division steps the bonus up every ten hits: count 9 gives 1, count 10 gives 2,
        // count 25 gives 3.
        return Mathf.Max(1, (count + 10) / 10);
    }

    public void AddCombo(Vector3 pos)
    {
        timeCount = 0;
        count++;
        if (count % 10 == 0)
        {
            GameManager.instance.Score += count;
        }
        highestCombo = Mathf.Max(highestCombo, count);
        ButtonMission.COMBOCOUNT = Mathf.Max(ButtonMission.COMBOCOUNT, highestCombo);
        if(ButtonMission.CheckDone(ButtonMission.MISSION_TYPE.COMBO))
        {
            MissionPopup.instance.ShowMission(ButtonMission.MISSION_TYPE.COMBO);
        }

        if(count >= 2)
        {
            numberUI.text = "x" + count.ToString();
            progress.gameObject.SetActive(true);
            numberUI.gameObject.SetActive(true);
            LeanTween.cancel(numberUI.gameObject);
            numberUI.transform.localScale = Vector3.zero;
            LeanTween.scale(numberUI.gameObject, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeOutBack);

            int bonus = GetScoreBonus();
            effect.gameObject.SetActive(bonus >= 2);
            if(bonus >= 2)
            {
                // The coin figure is (1+bonus)/2 as a float, so bonus 2 shows Coin x1.5 and bonus
                // 3 shows Coin x2.
                effect.text = "Score x" + bonus + "\nCoin x" + (1 + bonus) / 2f ;
            }

            if (count == 2)
            {
                SoundManager.PlaySound("combo");
                PoolText.instance.SpawnTextNoti(pos + Vector3.up*0.5f, "Combo", new Color32(255, 216, 0, 255));
            }
            else if(count % 10 == 0)
            {
                if (count == 10)
                {
                    SoundManager.PlaySound("doublecombo");
                    PoolText.instance.SpawnTextNoti(pos + Vector3.up * 0.5f, "Double Combo", new Color32(255, 216, 0, 255));
                }
                else
                {
                    SoundManager.PlaySound("multicombo");
                    PoolText.instance.SpawnTextNoti(pos + Vector3.up * 0.5f, "Multi Combo", new Color32(255, 216, 0, 255));
                }
            }
        }
    }
    public void StopCombo()
    {
        count = 0;
        progress.gameObject.SetActive(false);
        numberUI.gameObject.SetActive(false);
    }

    void Update()
    {
        if (timeCount < timeCombo)
        {
            // The bar shrinks linearly from 0.95 right after a hit to 0.05 when the window ends.
            progress.fillAmount = 0.95f - 0.9f * (timeCount / timeCombo);
            timeCount += Time.deltaTime;
        }
        else
        {
            // This branch runs on every frame after the window expires, until AddCombo sets
            // timeCount back to 0.
            count = 0;
            progress.gameObject.SetActive(false);
            numberUI.gameObject.SetActive(false);
        }
    }
}
