/*
 * Passes a sound name on to SoundManager.PlaySound for callers that invoke it by name.
 */
using UnityEngine;

public class SoundEvent : MonoBehaviour
{
    void PlaySound(string name)
    {
        SoundManager.PlaySound(name);
    }
}
