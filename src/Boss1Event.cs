/*
 * Receives animation events on the boss's animator object and forwards them to the Boss1
 * controller. This lets the laser animation clips switch the laser objects on and off during
 * playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss1Event : MonoBehaviour
{
    public Boss1 controller;

    void StartLaserLeft()
    {
        controller.StartLaserLeft();
    }

    void EndLaserLeft()
    {
        controller.EndLaserLeft();
    }

    void StartLaserRight()
    {
        controller.StartLaserRight();
    }
    void EndLaserRight()
    {
        controller.EndLaserRight();
    }
}
