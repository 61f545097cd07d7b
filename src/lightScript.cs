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
            gameObject.GetComponent<Light>().intensity -= (1 / Time.deltaTime) * Sqr * 0.0001f * 1;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                // The object is destroyed once the light reaches zero.
                Destroy(gameObject);
            }
        }
    }
}
