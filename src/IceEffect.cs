/*
 * Each time the object is enabled, it turns to a random Y of 0 or 180 degrees and a random Z of 0
 * to 359 degrees.
 */
using UnityEngine;

public class IceEffect : MonoBehaviour
{

    void OnEnable()
    {
        int value = 180;
        value = value * UnityEngine.Random.Range(0, 2);
        transform.eulerAngles = new Vector3(0, value, UnityEngine.Random.Range(0, 360));
    }
}
