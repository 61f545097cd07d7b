/*
 * Steers a missile toward a random point above it for a limited time, turning at a fixed rate.
 */
using UnityEngine;

public class PlayerMissile : MonoBehaviour {

    public float rotation = 180;
    public float timeTrace = -1;
    float timeCount = -1;
    Vector3 target;
    private void OnEnable()
    {
        if (timeTrace != -1)
        {
            // A timeTrace of -1 means a 100-second steering window.
            timeCount = timeTrace;
        }
        else
            timeCount = 100;
        // The target is up to 5 units left or right of the spawn x, at y = 5.
        target = new Vector3(Random.Range(-5f, 5f) + transform.position.x, 5, 0);
    }
    // Update is called once per frame
    void Update()
    {
        // Once timeCount reaches 0, this script no longer turns the missile.
        if (timeCount >0)
        {
            timeCount -= Time.deltaTime;
            float ang = Constant.GetAngel(transform.position, target) - 90 - transform.eulerAngles.z;
            while (ang < -180)
                ang += 360;
            while (ang > 180)
                ang -= 360;
            if (ang > 0)
            {
                transform.eulerAngles += Vector3.forward * Time.deltaTime * rotation;
            }
            else if (ang < 0) {
                transform.eulerAngles -= Vector3.forward * Time.deltaTime * rotation;
            }
        }
        
    }
}
