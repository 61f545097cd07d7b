/*
 * After a one-second warm-up, eases the object toward (4, 2.5, 0) shifted by half the device tilt.
 */
using UnityEngine;

public class AccelerometerInput : MonoBehaviour
{

    private float timeCount = 0f;
    void Update()
    {
        if (timeCount > 1f)
        {
            Vector3 target = new Vector3(4f, 2.5f, 0f);
            // With acceleration x = 0.4, the target x becomes 4.2.
            target += new Vector3(Input.acceleration.x, Input.acceleration.y) / 2f;
            transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * 2f);
        }
        else 
        {
            timeCount += Time.deltaTime;
        }
    }

   
}
