/*
 * Shows floating score and notice texts over world positions, reusing text objects. Each spawn
 * method looks for an inactive TextScore in its own list. It adds a new child from the matching
 * prefab only when none is free. The lists are created in Start, so spawning before Start runs
 * finds no list.
 */
using UnityEngine;

public class PoolText : MonoBehaviour {

    public static PoolText instance;
    public System.Collections.Generic.List<TextScore> score;
    public System.Collections.Generic.List<TextScore> noti;

    public Camera uiCam;
    public GameObject textScorePrefab;

    public GameObject textNoti;
    private void Start()
    {
        instance = this;
        score = new System.Collections.Generic.List<TextScore>();
        noti = new System.Collections.Generic.List<TextScore>();
    }

    public void SpawnText(Vector3 position, string text, Color clr)
    {
        TextScore score = null;
        for (int i = 0; i < this.score.Count; i ++)
        {
            if (!this.score[i].gameObject.activeInHierarchy)
            {
                score = this.score[i];
                break;
            }
        }
        // A new text is added only when every pooled one is active, so the pool grows to the
        // largest number shown at once.
        if (score == null)
        {
            GameObject scoreText = NGUITools.AddChild(gameObject, textScorePrefab);
            score = scoreText.GetComponent<TextScore>();
            this.score.Add(score);
        }

        // The world position goes to screen space through the main camera and back to world space
        // through uiCam, so the text sits over the object on the UI layer. z is set to 0 to keep
        // it on the UI plane.
        Vector3 viewPortPosition = Camera.main.WorldToScreenPoint(position);
        viewPortPosition =uiCam.ScreenToWorldPoint(viewPortPosition);
        viewPortPosition.z = 0;
        score.Init(text, clr);
        score.transform.position = viewPortPosition;

    }

    public void SpawnTextNoti(Vector3 position, string text, Color clr)
    {
        TextScore noti = null;
        for (int i = 0; i < this.noti.Count; i++)
        {
            if (!this.noti[i].gameObject.activeInHierarchy)
            {
                noti = this.noti[i];
                break;
            }
        }
        if (noti == null)
        {
            GameObject scoreText = NGUITools.AddChild(gameObject, textNoti);
            noti = scoreText.GetComponent<TextScore>();
            this.noti.Add(noti);
        }

        Vector3 viewPortPosition = Camera.main.WorldToScreenPoint(position);
        viewPortPosition = uiCam.ScreenToWorldPoint(viewPortPosition);
        viewPortPosition.z = 0;
        noti.Init(text, clr);
        noti.transform.position = viewPortPosition;
    }
}
