/*
 * Stamina popup that starts a map for one gem or for a rewarded video: OnGemClick and OnWatchClick
 * load the selected map, while the variants ending in 1 reload the current scene. OnEnable shows
 * the video button only when an ad is ready.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopupStamina : MonoBehaviour
{
    public GameObject btGem;
    public GameObject btStamina;

    void OnEnable()
    {
        int crystal = Constant.GetTotalCrystal();
        btStamina.SetActive(AdManager.IsReady());

        Constant.LogAnalytics("Video Rewarded", "Show stamina popup");

        Constant.LogAnalytics("Gem", "Show stamina popup");
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
    }

    public void OnGemClick()
    {
        // Deducts one gem and writes the new balance straight to the Crystal prefs key before
        // loading the map.
        int crystal = Constant.GetTotalCrystal();
        if (crystal >= 1)
        {
            crystal -= 1;
            ObscuredPrefs.SetInt("Crystal", crystal);
            Play();
            gameObject.SetActive(false);
            SoundManager.PlaySound("Button");
            Constant.LogAnalytics("Stage Info Screen Action", "Stamina popup", "Pay gems");

            Constant.LogAnalytics("Gem", "Stamina popup", "Select gem success");

            Constant.LogFirebaseEvent("Pay stamina gem");
        }
        else
        {
            SoundManager.PlaySound("cancel");
        }
    }

    private void Play()
    {
        SoundManager.PlaySound("Start");
        var name = "Map";
        // Map 0 loads the scene named Map; any other selection appends its number, e.g. 3 gives
        // Map3.
        if (MapDetail.selectedMap > 0)
        {
            name += MapDetail.selectedMap;
        }
        MapDetail.instance.loadingScr.Close(name);
    }

    private void Play1()
    {
        SoundManager.PlaySound("Button");
        // Cancels running tweens and sets the time scale back to 1, since the time scale carries
        // over into the reloaded scene.
        LeanTween.cancelAll();
        Time.timeScale = 1;
        GameManager.instance.loadingScr.Close(Application.loadedLevelName);

        Constant.LogAnalytics("Game Over Screen Action", "Replay stamina popup", "Watch ads");

        Constant.LogFirebaseEvent("Watch stamina ads");
    }

    public void OnWatchClick()
    {
        // Active is passed as the reward callback and loads the selected map the same way Play
        // does.
        AdManager.ShowRewardVideo(Active);
        Constant.LogAnalytics("Stage Info Screen Action", "Stamina popup", "Watch ads");

        Constant.LogFirebaseEvent("Watch stamina ads");
    }

    private void Active()
    {
        var name = "Map";
        if (MapDetail.selectedMap > 0)
        {
            name += MapDetail.selectedMap;
        }
        MapDetail.instance.loadingScr.Close(name);
        SoundManager.PlaySound("Start");
    }

    public void OnWatchClick1()
    {
        AdManager.ShowRewardVideo(Play1);
    }

    public void OnGemClick1()
    {
        int crystal = Constant.GetTotalCrystal();
        if (crystal >= 1)
        {
            crystal -= 1;
            ObscuredPrefs.SetInt("Crystal", crystal);
            Play1();
            gameObject.SetActive(false);
            SoundManager.PlaySound("Button");
        }
        else
        {
            SoundManager.PlaySound("cancel");
        }
    }
}
