/*
 * Three-second resume countdown that runs on unscaled time, since the game stays at timeScale 0
 * while it counts, and unfreezes the game when it reaches zero.
 */
using UnityEngine;

public class PauseCount : MonoBehaviour {
    public UILabel text;
    public bool play;
    int time = 3;
    float tmp = 0;
    public void StartCount() {
        time = 3;
        text.text = "3";
        text.gameObject.SetActive(true);
        text.GetComponent<TweenScale>().ResetToBeginning();
        text.GetComponent<TweenScale>().PlayForward();
        tmp = 0;
        Active();
        print("Start Count");
    }
    void Active() {
        play = true;
        SoundManager.PlaySound("3");
    }
    void Update() {
        if (play) {
            if(Time.unscaledDeltaTime > 0.5f) { //Dont count if game paused too long
                return;
            }
            
            // Each full second lowers time by one: after about 1 s the label shows 2, after 2 s it
            // shows 1, and at 3 s it hides, clears play and sets timeScale to 1.
            tmp += Time.unscaledDeltaTime;
            if (tmp >= 1) {
                time--;
                text.text = time.ToString();
                tmp -= 1;
                if (time <= 0) {
                    SoundManager.PlaySound("getready");
                    text.gameObject.SetActive(false);
                    play = false;
                    Time.timeScale = 1;
                    print("Hide Count");
                }
                else if (time == 1) {
                    SoundManager.PlaySound("1");
                    print("1");
                }
                else if (time == 2) {
                    SoundManager.PlaySound("2");
                    print("2");
                }
            }
        }
    }
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus == true) {
            
            // Coming back from an app pause shows 3 again, so a running count starts over from
            // there.
            time = 3;
            text.text = "3";
        }
    }
}
