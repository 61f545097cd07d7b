/*
 * Fills a text field with one tip picked at random from a fixed list when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTips : MonoBehaviour {
    public Text txt;

    string[] tips = { "Tip: Keep combos make multiple coins and score.", "Tip: Complete all daily misions can achieve valuable items", "Tip: Upgrade your hero to become stronger." };

    void Start () {
        txt.text = tips[Random.Range(0, tips.Length)];
	}

    
}
