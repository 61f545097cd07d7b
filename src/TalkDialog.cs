/*
 * Speech bubble that follows the player and types out its text. InitDialog resets the typing state
 * and calls Active, which tweens the background to the given size and then starts typing. Update
 * adds one character per 0.03 s of unscaled time and plays a talk sound every 0.1 s. Unless
 * isAlways is set, it hides the bubble through Deactive three seconds after typing ends.
 */
using UnityEngine;

public class TalkDialog : MonoBehaviour
{
    public UILabel dialogTxtLabel;
    public UISprite dialogBg;
    public Camera cam;
    string text;
    string dialogTxt;
    public bool play = false;
    int count = 0;
    float timecount = 0;
    const float timeMax = 0.03f;

    float soundCount;

    bool always;

    // Use this for initialization
    void Start()
    {

    }

    public void InitDialog(string pText, Vector2 size, bool isAlways = false)
    {
        // Cancels tweens left by an earlier Active or Deactive, so their callbacks cannot hide the
        // bubble or start typing out of order.
        LeanTween.cancel(gameObject);
        dialogTxt = pText;
        text = string.Empty;
        count = 0;
        timecount = 0;
        play = false;
        dialogTxtLabel.text = text;
        Active(size);
        always = isAlways;

    }

    // Update is called once per frame
    void Update()
    {
        if (play)
        {
            if (count < dialogTxt.Length)
            {
                soundCount += Time.unscaledDeltaTime;
                if (soundCount > 0.1f)
                {
                    soundCount -= 0.1f;
                    SoundManager.PlaySound("talk");
                }
                timecount += Time.unscaledDeltaTime;
                if (timecount >= timeMax)
                {
                    // Subtracting the interval instead of zeroing it keeps the leftover time: a
                    // 0.05 s frame adds one character and carries 0.02 s into the next.
                    timecount -= timeMax;
                    text += dialogTxt[count];
                    count++;
                }
            }
            else
            {
                play = false;
                timecount = 0;
            }
            dialogTxtLabel.text = text;
        }
        else if (!always)
        {
            timecount += Time.unscaledDeltaTime;
            if (timecount >= 3)
            {
                Deactive();
                // Setting always stops the countdown from calling Deactive again on later frames.
                always = true;
            }

        }

        if (cam != null)
        {
            // Converts a point offset above the player from the main camera's screen space into
            // cam's world space, so the bubble tracks the player across the two cameras.
            Vector3 res = Camera.main.WorldToScreenPoint(PlayerController.instance.transform.position + new Vector3(0.5f, 1, 0));
            res = cam.ScreenToWorldPoint(res);
            res.z = 0;

            transform.position = res;
        }
    }

    public virtual void Active(Vector2 size)
    {

        gameObject.SetActive(true);
        dialogTxtLabel.text = text;
        LeanTween.value(gameObject, dialogBg.width, size.x, 0.3f).setOnUpdate((float value) =>
        {
            dialogBg.width = (int)(value);
        }).setIgnoreTimeScale(true);
        LeanTween.value(gameObject, dialogBg.height, size.y, 0.3f).setOnUpdate((float value) =>
        {
            dialogBg.height = (int)value;
        }).setOnComplete(() =>
        {
            dialogTxtLabel.gameObject.SetActive(true);
            play = true;
        }).setIgnoreTimeScale(true);
    }

    public virtual void Deactive()
    {
        LeanTween.cancel(gameObject);
        dialogTxtLabel.gameObject.SetActive(false);
        // Shrinks the background back to 104 by 56 before disabling the object, and Active later
        // grows it from whatever size is left.
        LeanTween.value(gameObject, dialogBg.width, 104, 0.3f).setOnUpdate((float value) =>
        {
            dialogBg.width = (int)(value);
        }).setIgnoreTimeScale(true);
        LeanTween.value(gameObject, dialogBg.height, 56, 0.3f).setOnUpdate((float value) =>
        {
            dialogBg.height = (int)value;
        }).setOnComplete(() =>
        {
            gameObject.SetActive(false);
        }).setIgnoreTimeScale(true);
    }
}
