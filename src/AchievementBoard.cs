/*
 * Manages the achievement panel and its badge. Start gathers every ButtonAchievement and, one
 * second later, counts those in WAIT_CLAIM into the notify badge. OnShow slides the panel in and
 * fades the backdrop. OnBack reverses both tweens, then after 0.5 s parks the panel off screen and
 * recounts the badge. OnDisable performs the same count.
 */
using UnityEngine;

public class AchievementBoard : MonoBehaviour
{
    public static AchievementBoard instance;

    private int finishDay;
    public GameObject notify;
    public UILabel notiCount;

    private ButtonAchievement[] missions;

    public GameObject bg;
    public GameObject black;

    public bool isShow = false;

	void Start ()
    {
        instance = this;
        
        missions = FindObjectsOfType<ButtonAchievement>();
        // The first badge count runs one second after Start rather than immediately.
        Invoke("CheckNoty", 1f); 
	}

    private void CheckNoty()
    {
        int no = 0;
        for (int i=0; i < missions.Length;i++)
        {
            if (missions[i].Mission_status == ButtonAchievement.STATUS.WAIT_CLAIM)
                no++;
        }
        if (no > 0)
        {
            notify.SetActive(true);
            notiCount.text = no.ToString();

        }
        else
            notify.SetActive(false);

    }

    void OnDisable()
    {
        int no = 0;
        for (int i = 0; i < missions.Length; i++)
        {
            if (missions[i].Mission_status == ButtonAchievement.STATUS.WAIT_CLAIM)
                no++;
        }

        if (no > 0)
        {
            notify.SetActive(true);
            notiCount.text = no.ToString();

        }
        else
            notify.SetActive(false);
    }

    public void OnBack()
    {
        bg.GetComponent<TweenPosition>().PlayReverse();
        black.GetComponent<TweenAlpha>().PlayReverse();
        // Back runs after the 0.5 s reverse tweens, so the panel stays in place while they play.
        Invoke("Back", 0.5f);
        isShow = false;
    }

    private void Back()
    {
        transform.localPosition = Vector3.right * 3000;
        // The panel is moved away rather than deactivated, so OnDisable is called directly to
        // refresh the badge.
        OnDisable();
    }

    public void OnShow()
    {
        // Cancels a pending Back so reopening within 0.5 s of OnBack does not push the panel off
        // screen.
        CancelInvoke("Back");
        transform.localPosition = Vector3.zero;
        // Resets the background to 800 units below the origin in world space before tweening it
        // in.
        bg.transform.position = Vector3.up * -800;
        bg.GetComponent<TweenPosition>().PlayForward();

        black.GetComponent<UISprite>().alpha = 0;
        black.GetComponent<TweenAlpha>().PlayForward();
        isShow = true;
    }
}
