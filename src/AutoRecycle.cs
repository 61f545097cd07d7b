using UnityEngine;

/// <summary>
/// Returns a pooled object to poolName existTime seconds after each enable.
/// </summary>
public class AutoRecycle : MonoBehaviour
{
    public string poolName;
    public float existTime;

    void OnEnable()
    {
        // Cancels any pending return from a previous spawn so the timer restarts on reuse.
        CancelInvoke("Deactive");
        Invoke("Deactive", existTime);
    }

    void Deactive()
    {
        // Skipped if the object was already disabled, such as when despawned early.
        if (gameObject.activeInHierarchy)
        {
            MyPool.DespawnObj(poolName, transform);
        }
    }
}
