using UnityEngine;

public class lightScript : MonoBehaviour
{
    bool Impact;
    public float Sqr;



    // Use this for initialization
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7; // Initialize the light source to be bright
        // The square keeps the sign of the intensity, so 7 gives 49.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * ((gameObject.GetComponent<Light>().intensity) < 0 ? -1 : 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (Impact)
        {
            // Gradually reduce the intensity of the light source until it is gone, then destroy the object
            // by time, not by frame: at 60 frames a second that is 0.294 a frame for an intensity of 7
            gameObject.GetComponent<Light>().intensity -= Time.deltaTime * 3600 * Sqr * 0.0001f * 1;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                // The object is destroyed once the light reaches zero.
                Destroy(gameObject);
            }
        }
    }
}
