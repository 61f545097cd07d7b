/*
 * Variant that always uses LARGE with its own scale, speed and bounce, fires two bullets once per
 * hop, and dies without splitting. AI arms a shot while rising above height 0.8, and OnHitGround
 * re-arms it after each landing.
 */
using UnityEngine;

public class NormalEnemyShot : NormalEnemy
{
    bool isShot = false;
    public Transform shootPoint;
    public override void Init(Enemy.SIZE pSize, DIRECTION pDirect)
    {
        // pSize is ignored, and the values below override what the base Init set for LARGE.
        base.Init(Enemy.SIZE.LARGE, pDirect);
        transform.localScale = new Vector3(1f, 1f, 1f);
        bounceForce = 11;
        velocity = 2;
        // Starting true blocks shooting until the first landing clears it.
        isShot = true;
    }

    public override void DeathEffect()
    {
        MyPool.SpawnObj("Effect", "NormalLargeEff", transform.position, Quaternion.identity);
        var eff = MyPool.SpawnObj("Effect", "RocksNormal", this.transform.TransformPoint(Vector3.up * 0.8f), Quaternion.identity);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(053, 051, 091, 255), new Color32(169, 000, 206, 255));
    }

    public override void AI()
    {
        base.AI();
        if(transform.position.y > 0.8f && isShot == false)
        {
            if(rigid.velocity.y > 0)
            {
                anim.Play("attack");
                // Shoot runs by name 0.65 seconds after the attack animation starts.
                Invoke("Shoot", 0.65f);
                isShot = true;
            }
        }
    }

    public override void OnHitGround()
    {
        base.OnHitGround();
        isShot = false;
    }

    public void Shoot()
    {
        // The bullets are rotated 210 and 150 degrees about the z axis, 30 degrees either side of
        // 180.
        MyPool.SpawnObj("Bullet", "EnemyBul1", shootPoint.position,Quaternion.AngleAxis(210,Vector3.forward));
        MyPool.SpawnObj("Bullet", "EnemyBul1", shootPoint.position, Quaternion.AngleAxis(150, Vector3.forward));
    }
}
