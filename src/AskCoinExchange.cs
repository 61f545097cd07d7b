/*
 * Popup that trades 100 crystals for 50000 coins. OnClick opens it only when the player holds at
 * least 100 crystals. OnOkPurchase checks the balance again, moves the currency and spawns 15
 * pooled coin effects that fly toward the CoinManager. Confirming and cancelling both close the
 * popup.
 */
using UnityEngine;

public class AskCoinExchange : MonoBehaviour
{
    public Transform aPoint;
	// Use this for initialization
	void Start () {
	    
	}

    public void OnClick()
    {
        if (CoinManager.instance.TotalCrystal >= 100)
        {
            gameObject.SetActive(true);
            Constant.LogAnalytics("Gem","Exchange popup");
        }
    }

    public void OnOkPurchase()
    {
        if (CoinManager.instance.TotalCrystal >= 100)
        {
            // Fixed rate: 100 crystals buy 50000 coins.
            CoinManager.instance.TotalCrystal -= 100;
            CoinManager.instance.TotalCoin += 50000;
            for (int i = 0; i < 15; i++)
            {
                // Each effect starts 1 unit above aPoint, offset by up to 0.05 on each axis, with
                // a random z rotation. Its target is 0.2 units left of the CoinManager's position.
                Transform effect = MyPool.SpawnObj("Effect", "CoinEff", aPoint.position + new Vector3(Random.Range(-0.05f, 0.05f), 1 + Random.Range(-0.05f, 0.05f)), Quaternion.Euler(Vector3.forward * Random.Range(0, 360)));
                effect.transform.localScale = new Vector3(1, 1, 1);
                effect.GetComponent<CoinEffect>().target = CoinManager.instance.transform.position - Vector3.right * 0.2f;
                effect.GetComponent<CoinEffect>().velocity = 5;
                effect.GetComponent<CoinEffect>().rotation = 480;
                // The effect takes this popup's layer.
                effect.gameObject.layer = gameObject.layer;
            }
            Constant.LogAnalytics("Gem","Select exchange");
        }
        // The popup closes even when the balance check above failed and nothing was bought.
        gameObject.SetActive(false);
    }

    public void OnCancel()
    {
        gameObject.SetActive(false);
        Constant.LogAnalytics("Gem", "Cancel exchange");
    }
}
