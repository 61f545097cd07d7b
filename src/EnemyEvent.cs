/*
 * Forwards Jump to the clr object with SendMessage, so any component there with a Jump method runs
 * it.
 */
using UnityEngine;

public class EnemyEvent : MonoBehaviour {

    public GameObject clr;

    public void  Jump() {
        clr.SendMessage("Jump");
    }
}
