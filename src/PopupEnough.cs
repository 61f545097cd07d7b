/*
 * Not-enough-currency popup: OnActive plays the alpha and scale tweens forward and titles the
 * popup for coins when type is 0 and for gems otherwise, OnCancel plays the tweens back, and
 * OnPayGem sets the shop tab and, on the MapSelect scene, loads Upgrade1.
 */
using UnityEngine;

public class PopupEnough : MonoBehaviour
{
    public UILabel title;
    public UILabel des;

    public void OnCancel()
    {
        GetComponent<TweenAlpha>().PlayReverse();
        GetComponent<TweenScale>().PlayReverse();
    }

    public void OnActive(int type)
    {
        GetComponent<TweenAlpha>().PlayForward();
        GetComponent<TweenScale>().PlayForward();
        if (type == 0)
        {
            title.text = "Not Enough Coins";
        }
        else
        {
            title.text = "Not Enough Gem";
        }
    }

    public void OnPayGem()
    {
        SoundManager.PlaySound("Button");
        ShopController.startTab = "shop";
        if (Application.loadedLevelName == "MapSelect")
        {
            MapController.instance.loadingScr.Close("Upgrade1");
        }

    }
    
}
