/*
 * Bouncing enemy built on NormalEnemy that passes LARGE to the base Init whatever size is
 * requested, then sets bounceForce 13 and horizontal speed 2.1. Each landing stops it, shakes the
 * camera, schedules Jump after 0.2 s and re-arms isShot. On the next rise above y 0.7 it plays
 * "prepare_attack", and 0.5 s later Shoot launches four small pooled enemies in a fan.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : NormalEnemy {
    private bool isShot;
    public Transform shootPoint;
    public override void Init(SIZE pSize, DIRECTION pDirect) {
        base.Init(Enemy.SIZE.LARGE, pDirect);
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        bounceForce = 13f;
        velocity = 2.1f;
        // Starting as true means it cannot shoot before its first landing.
        isShot = true;
    }

    public override void DeathEffect() {
        var e = MyPool.SpawnObj("Effect", "BatEff" ,this.transform.position, Quaternion.identity);
        e.localScale = new Vector3(2f, 2f, 2f);

        e = MyPool.SpawnObj("Effect", "RocksBig", ice.transform.position, Quaternion.identity);
        e.GetComponent<ParticleColor>().InitColor(new Color32(233, 113, 5, 255), new Color32(47, 41, 98, 255));
    }

    public override void AI() {
        base.AI();
        // Fires only once per bounce, on the way up and above y 0.7.
        if (this.transform.position.y > 0.7f && !isShot) {
            if (this.rigid.velocity.y > 0f) {
                anim.Play("prepare_attack");
                Invoke("Shoot", 0.5f);
                isShot = true;
            }
        }
    }

    /// <summary>
    /// Plays the hit animation without the hit sound.
    /// </summary>
    protected override void OnGetDamage() {
        anim.Play("trung don");
    }

    /// <summary>
    /// Holds the running red tween so a new call cancels it first. On completion it tweens back to
    /// white and clears the field.
    /// </summary>
    LTDescr des;
    void ChangeColor() {
        if (des != null) {
            LeanTween.cancel(des.id);
        }
        des = LeanTween.color(model.gameObject, Color.red, 0.1f).setOnComplete(()=> {
            LeanTween.color(model.gameObject, Color.white, 0.1f);
            des = null;
        });
    }

    /// <summary>
    /// Unlike the base, it halts for 0.2 s before jumping instead of jumping at once.
    /// </summary>
    public override void OnHitGround() {
        if (anim != null) {
            anim.Play("tiepdat");
        }
        this.rigid.velocity = Vector2.zero;
        Invoke("Jump", 0.2f);
        if (groundSound != string.Empty) {
            SoundManager.PlaySound(groundSound);
        }

        isShot = false;
        ShakeCamera.instance.DoShakeTiny();
    }

    public void Shoot() {
        var e = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position, Quaternion.identity);
        e.GetComponent<NormalEnemy>().Init(SIZE.SMALL, DIRECTION.LEFT);
        // The four launches use horizontal speeds of -1, 1, -2.5 and 2.5, each with upward speed
        // 4.
        e.GetComponent<Rigidbody2D>().velocity = -Vector2.right * 1f + Vector2.up * 4f;

        e = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position, Quaternion.identity);
        e.GetComponent<Enemy>().Init(SIZE.SMALL, DIRECTION.RIGHT);
        e.GetComponent<Rigidbody2D>().velocity = Vector2.right  * 1f + Vector2.up * 4f;

        e = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position, Quaternion.identity);
        e.GetComponent<NormalEnemy>().Init(SIZE.SMALL, DIRECTION.LEFT);
        e.GetComponent<Rigidbody2D>().velocity = -Vector2.right * 2.5f + Vector2.up * 4f;

        e = MyPool.SpawnObj("Bullet", "SpawnerBullet", shootPoint.position, Quaternion.identity);
        e.GetComponent<Enemy>().Init(SIZE.SMALL, DIRECTION.RIGHT);
        e.GetComponent<Rigidbody2D>().velocity = Vector2.right * 2.5f + Vector2.up * 4f;
    }


}
