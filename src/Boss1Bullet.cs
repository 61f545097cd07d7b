/*
 * Projectile that Boss1 scatters. Init launches it with a random velocity (x from -4 to 4, y from
 * 2 to 5) and 1 heart. Touching the ground, or any trigger not tagged "up", returns it to the
 * "Bullet" pool with destroyEff. Dying also returns it, with a small hit effect and an extra ice
 * effect when frozen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss1Bullet : SmallEnemy
{
    public string destroyEff = "GroundEx";

    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        if (anim != null)
        {
            anim.Play("batlen");
        }
        rigid.velocity = new Vector2(Random.Range(-4f, 4f), Random.Range(2f, 5f));
        heart = 1;
    }

    public override void OnHitGround()
    {
        // The activeSelf check means a bullet already returned to the pool is not despawned again
        // and does not spawn a second effect.
        if (gameObject.activeSelf)
        {
            MyPool.DespawnObj("Bullet", transform);
            MyPool.SpawnObj("Effect", destroyEff, transform.position, Quaternion.identity);
        }
    }

    public override void OnDeath()
    {
        if (gameObject.activeSelf)
        {
            MyPool.DespawnObj("Bullet", transform);
            if (IsFrezee)
                MyPool.SpawnObj("Effect","IceEffect_Small",transform.position,Quaternion.identity);
            MyPool.SpawnObj("Effect", "NormalSmallEff", transform.position, Quaternion.identity);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        base.OnTriggerEnter2D(col);
        // Runs after the base trigger handling. Any collider not tagged "up" counts as a ground
        // hit.
        if (col.tag != "up")
        {
            OnHitGround();
        }
    }
}
