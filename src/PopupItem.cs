/*
 * Holds inspector references for an item popup's name, stat, progress and ability widgets; it has
 * no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupItem : MonoBehaviour
{
    public Text nameTxt;
    public Text[] statTxt;
    public Image[] progress;
    public Image[] progressUpgrade;
    public Text ability;
    public Text nextUpgrade;
}
