/*
 * Switches between two objects, current and upgrade. Each method leaves at most one of them
 * visible, and Deactive hides both.
 */
using UnityEngine;

public class BlockStat : MonoBehaviour
{
    public GameObject current;
    public GameObject upgrade;

    public void ActiveCurrent()
    {
        current.SetActive(true);
        upgrade.SetActive(false);
    }

    public void ActiveUpgrade()
    {
        current.SetActive(false);
        upgrade.SetActive(true);
    }

    public void Deactive()
    {
        current.SetActive(false);
        upgrade.SetActive(false);
    }
}
