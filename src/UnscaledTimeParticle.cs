using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
    public ParticleSystem par;

    // Update is called once per frame
    void Update()
    {
        // Advances by real time, so the particles keep playing while Time.timeScale is zero.
        par.Simulate(Time.unscaledDeltaTime, true, false);
    }
}
