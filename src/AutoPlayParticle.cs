/*
 * Plays the particle system first after timeWait seconds, then again every timePlay seconds,
 * through the InvokeRepeating started in Start.
 */
using UnityEngine;

public class AutoPlayParticle : MonoBehaviour
{
    public ParticleSystem eff;
    public float timeWait = 0.5f;
    public float timePlay = 1;
	// Use this for initialization
	void Start () {
        InvokeRepeating("Play", timeWait, timePlay);
	}
	
    void Play()
    {
        eff.Play();
    }
}
