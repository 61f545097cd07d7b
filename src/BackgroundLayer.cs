using UnityEngine;

/// <summary>
/// Parallax layer whose x follows target.x divided by offset; offset 2 moves at half speed, and 0
/// divides by zero.
/// </summary>
public class BackgroundLayer : MonoBehaviour
{
    public Transform target;
    public float offset = 1;
    void Update()
    {
        // This local hides the field; the field is read as this.offset.
        float offset = target.position.x;
        transform.position = new Vector3(offset / this.offset, transform.position.y, transform.position.z);
    }

}
