/*
 * Moves this layer to the target's x divided by offset, with y and z left unchanged. For example,
 * an offset of 2 makes it move half as far as the target, which gives a parallax effect.
 */
using UnityEngine;

public class BackgroundLayer : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// Divisor for the target's x. A value of 1 tracks the target exactly; it must not be zero.
    /// </summary>
    public float offset = 1;
    void Update()
    {
        float targetX = target.position.x;
        transform.position = new Vector3(targetX / offset, transform.position.y, transform.position.z);
    }

}
