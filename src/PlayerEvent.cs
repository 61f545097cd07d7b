/*
 * Passes a Shoot call on this object through to the assigned PlayerController.
 */
using UnityEngine;

public class PlayerEvent : MonoBehaviour {

    public PlayerController clr;

    public void Shoot()
    {
        clr.Shoot();
    }
}
