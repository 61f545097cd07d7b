/*
 * Small NormalEnemy variant that resets its scale, uses jumpForce as its bounce force and a speed
 * of 1.5, and on death spawns teal particles plus an ice effect when frozen.
 */
using UnityEngine;

public class SmallEnemy : NormalEnemy
{
    public float jumpForce;

    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        transform.localScale = new Vector3(1, 1, 1);
        bounceForce = jumpForce;
        velocity = 1.5f;
    }

    public override void DeathEffect()
    {
        if(IsFrezee)
            MyPool.SpawnObj("Effect", "IceEffect_Small", transform.position, Quaternion.identity);

        Transform t = MyPool.SpawnObj("Effect", "NormalSmallEff", transform.position, Quaternion.identity);
        t.GetComponent<ParticleColor>().InitColor(new Color32(4, 108, 109, 255), new Color32(11, 227, 227, 255));
    }
}
