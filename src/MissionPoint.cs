/*
 * Calls the tutorial mission controller's OnCheck when a collider tagged "Player" enters this
 * trigger.
 */
using UnityEngine;

public class MissionPoint : MonoBehaviour
{
    public TutMission1 controller;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            controller.OnCheck();
        }
    }

}
