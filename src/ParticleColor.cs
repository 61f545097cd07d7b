/*
 * Tints this particle system with the first color and its first child's with the second.
 */
using UnityEngine;

public class ParticleColor : MonoBehaviour {

    public void InitColor(Color clr1, Color clr2) {
        GetComponent<ParticleSystem>().startColor = clr1;
        transform.GetChild(0).GetComponent<ParticleSystem>().startColor = clr2;
    }
}
