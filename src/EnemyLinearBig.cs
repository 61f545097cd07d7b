/*
 * Large linear enemy that splits on death into two MEDIUM linear enemies placed 0.2 units to
 * either side, each set moving with ActiveMove. The right one faces left and the left one faces
 * right, so they move apart. Init adds nothing to the base.
 */
using UnityEngine;

public class EnemyLinearBig : EnemyLinear {

    public override void Init(SIZE pSize, DIRECTION pDirect) {
        base.Init(pSize, pDirect);
    }

    public override void DeathEffect() {
        var eff = MyPool.SpawnObj("Effect", "NormalSmallEff", this.transform.position, Quaternion.identity);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(4, 108, 109, 255), new Color32(11, 227, 227, 255));
        // The pool key is the enum name, "LINEAR".
        var e = MyPool.SpawnObj("Enemy", Enemy.TYPE.LINEAR.ToString(), this.transform.position + Vector3.right * 0.2f, Quaternion.identity);
        e.GetComponent<Enemy>().Init(SIZE.MEDIUM, DIRECTION.LEFT);
        e.GetComponent<Enemy>().ActiveMove();

        e = MyPool.SpawnObj("Enemy", Enemy.TYPE.LINEAR.ToString(), this.transform.position - Vector3.right * 0.2f, Quaternion.identity);
        e.GetComponent<Enemy>().Init(SIZE.MEDIUM, DIRECTION.RIGHT);
        e.GetComponent<Enemy>().ActiveMove();
    }
}
