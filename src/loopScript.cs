/*
 * Spawns chosenEffect at this object's position and rotation, destroys that copy after
 * loopTimeLimit seconds, then spawns the next copy. One copy exists at a time while the coroutine
 * runs.
 */
using UnityEngine;
using System.Collections;

public class loopScript : MonoBehaviour
{


    public GameObject chosenEffect;
    public float loopTimeLimit = 2;

    // Use this for initialization
    void Start()
    {
        PlayEffect();
    }

    public void PlayEffect()
    {
        // Started by name, so StopCoroutine("EffectLoop") can halt it.
        StartCoroutine("EffectLoop");
    }

    IEnumerator EffectLoop()
    {

        GameObject effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation);
        yield return new WaitForSeconds(loopTimeLimit);
        Destroy(effectPlayer);
        // Each cycle starts a fresh coroutine instead of looping in place.
        PlayEffect();
    }
}
