/*
 * Turns this object toward the local player at a fixed rate.
 */
using UnityEngine;

public class PlayerFind : MonoBehaviour {

    public float rotation = 180;
    public float timeTrace = -1;
    float timeCount = 0;

    private void OnEnable()
    {
        timeCount = 0;
        if (timeTrace != -1)
            timeTrace = 100;
    }
    // Update is called once per frame
    void Update()
    {
        // The angle error is wrapped into the range -180 to 180 so the shorter way round is taken;
        // for example, -270 becomes 90. The object then turns by rotation degrees per second in
        // that direction, so it can sway around the exact heading.
        if (timeCount < timeTrace)
        {
            timeCount += Time.deltaTime;
            float ang = Constant.GetAngel(transform.position, PlayerController.instance.transform.position) - 90 - transform.eulerAngles.z;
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
