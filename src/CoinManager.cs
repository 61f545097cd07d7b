/*
 * Keeps the player's coin and crystal balances, saving each change through ObscuredPrefs under
 * "Coin" and "Crystal" and raising a static event when a value changes. Awake loads both balances
 * from storage and sets the animated values to match, so the counters start without counting up.
 * Each frame, Update eases the float animated values toward the real totals. It writes the rounded
 * result through TmpCoin and TmpGem, whose setters refresh the NGUI and uGUI labels only when the
 * shown number changes. The static instance field holds whichever manager ran Awake last.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;



public class CoinManager : MonoBehaviour {

    public delegate void OnUpdateCoin();

    public static event OnUpdateCoin On_UpdateCoin;

    public static event OnUpdateCoin On_UpdateCrystal;

    public static CoinManager instance;

   
    public UILabel totalCoinTxt;
    public UILabel earnedCoinTxt;
    public UILabel totalCrystalTxt;

    public UnityEngine.UI.Text totalCoinText;
    public UnityEngine.UI.Text totalCrystalText;


    public ParticleSystem coinEff;


    /// <summary>
    /// Starting at -1 makes the first Update assignment differ from the stored value, so the labels
    /// are written on the first frame even when the balance is zero.
    /// </summary>
    private int tmpCoin = -1;
    private int tmpGem = -1;

    public int TmpCoin
    {
        get { return tmpCoin; }
        set
        {
            if (tmpCoin != value)
            {
                tmpCoin = value;
                if(totalCoinTxt != null)
                    totalCoinTxt.text = tmpCoin.ToString("N0");
                if(totalCoinText != null)
                    totalCoinText.text = tmpCoin.ToString("N0");
            }
        }
    }

    public int TmpGem
    {
        get { return tmpGem; }
        set
        {
            if (tmpGem != value)
            {
                tmpGem = value;
                if (totalCrystalTxt != null)
                    totalCrystalTxt.text = tmpGem.ToString("N0");

                if (totalCrystalText != null)
                    totalCrystalText.text = tmpGem.ToString("N0");
            }
        }
    }

    /// <summary>
    /// Unlike TotalCoin, this setter writes the label on every assignment and never saves the value
    /// or raises an event.
    /// </summary>
    ObscuredInt earnedCoin;

    public int EarnedCoin
    {
        get { return earnedCoin; }
        set
        {
            earnedCoin = value;
            if (earnedCoinTxt != null)
                earnedCoinTxt.text = earnedCoin.ToString();
        }
    }

    ObscuredInt totalCoin = 1;

    public ObscuredInt TotalCoin
    {
        get
        {
            return totalCoin;
        }
        set
        {
            if (totalCoin != value)
            {
                totalCoin = value;
                ObscuredPrefs.SetInt("Coin", totalCoin);
                if (On_UpdateCoin != null)
                    On_UpdateCoin();
            }
        }
    }


    /// <summary>
    /// Adds straight to the stored "Coin" value; it does not change the in-memory TotalCoin or
    /// raise On_UpdateCoin.
    /// </summary>
    public static void AddCoin(int coin)
    {
        ObscuredPrefs.SetInt("Coin", ObscuredPrefs.GetInt("Coin", 0) + coin);
    }

    ObscuredInt totalCrystal = -1;

    public ObscuredInt TotalCrystal
    {
        get
        {
            return totalCrystal;
        }
        set
        {
            if (totalCrystal != value)
            {
                totalCrystal = value;
                ObscuredPrefs.SetInt("Crystal", totalCrystal);
                if (On_UpdateCrystal != null)
                    On_UpdateCrystal();
            }
        }
    }


    private void Awake()
    {
        instance = this;

        TotalCoin = Constant.GetTotalCoin();
        animatedCoin = TotalCoin;
        TotalCrystal = Constant.GetTotalCrystal();
        animatedCrystal = TotalCrystal;
        EarnedCoin = 0;
    }


    void Update()
    {
        if(animatedCoin != TotalCoin)
        {
            // Each frame closes a fraction deltaTime*5 of the remaining gap. At 60 fps that is
            // about 8%, so a jump from 0 to 1000 shows about 83 after the first frame.
            animatedCoin = Mathf.Lerp(animatedCoin, totalCoin, Time.deltaTime * 5);
        }
        TmpCoin = Mathf.RoundToInt(animatedCoin);

        if (animatedCrystal != TotalCrystal)
        {
            animatedCrystal = Mathf.Lerp(animatedCrystal, TotalCrystal, Time.deltaTime * 5);
        }

        TmpGem = Mathf.RoundToInt(animatedCrystal);
    }
    float animatedCoin;
    float animatedCrystal;

}
