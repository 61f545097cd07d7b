/*
 * Polls DeviceStatistics every frame. Once a request has come back flagged as needing an update,
 * it plays the slide-in tween and fills the title and message. OnUpdate then opens the URL that
 * DeviceStatistics supplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskUpdate : MonoBehaviour
{
    public Text title;
    public Text mess;
    /// <summary>
    /// Latch so the tween and the text are applied only once, even though the condition stays true
    /// on later frames.
    /// </summary>
    bool isActive=false;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (DeviceStatistics.isRequest && DeviceStatistics.needUpdate && !isActive)
        {
            isActive = true;
            GetComponent<TweenPosition>().PlayForward();
            title.text = DeviceStatistics.instance.title;
            mess.text = DeviceStatistics.instance.message;
        }
    }
    public void OnUpdate()
    {
        Application.OpenURL(DeviceStatistics.instance.url);
    }
}
