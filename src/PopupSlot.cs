/*
 * Extra-slot purchase popup shown and hidden with alpha and scale tweens; OnPayGem spends 100 gems
 * for one more StaminaBoard slot or, when gems are short, opens PopupEnough with its gem title.
 */
using UnityEngine;

public class PopupSlot : MonoBehaviour
{
    public void OnCancel()
    {
        GetComponent<TweenAlpha>().PlayReverse();
        GetComponent<TweenScale>().PlayReverse();
    }

    public void OnActive()
    {
        GetComponent<TweenAlpha>().PlayForward();
        GetComponent<TweenScale>().PlayForward();
    }

    public void OnPayGem()
    {
        if (CoinManager.instance.TotalCrystal >= 100)
        {
            CoinManager.instance.TotalCrystal -= 100;
            StaminaBoard.instance.MoreSlot();
            SoundManager.PlaySound("Button");
        }
        else
        {
            SoundManager.PlaySound("cancel");
            FindObjectOfType<PopupEnough>().OnActive(1);

        }
        // The popup closes on both outcomes.
        OnCancel();
    }
}
