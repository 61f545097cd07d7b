/*
 * Drives a bouncing enemy that hops sideways and rebounds each time it lands on a "down"-tagged
 * collider. On death it splits into two copies one size step away and spawns pooled effects. Init
 * sets scale, bounce force and speed from the size, and it must run before ActiveMove, which reads
 * the velocity Init chose. A landing passes from OnCollisionStay2D into OnHitGround, which zeroes
 * velocity and calls Jump. Damage, laser hits and death arrive through overrides of Enemy hooks,
 * and DeathEffect respawns children through MyPool, calling Init and then ActiveMove on each.
 */
using UnityEngine;

public class NormalEnemy : Enemy
{

    /// <summary>
    /// Upward speed given on a damage hit taken while falling.
    /// </summary>
    public float velocityHit = 3;
    /// <summary>
    /// Upward force added on a damage hit taken while rising or still.
    /// </summary>
    public float forceHit = 100;

    public override void Init(Enemy.SIZE pSize,DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        // Each size step adds 0.25 to the scale and one to bounceForce, and raises speed slightly;
        // for example, MEDIUM gives half scale, bounceForce 12 and velocity 2.
        switch (this.size)
        {
            case SIZE.SMALL:
                transform.localScale = new Vector3(0.25f,0.25f,1f);
                bounceForce = 11;
                velocity = 1.5f;
                break;
            case SIZE.MEDIUM:
                transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bounceForce = 12;
                velocity = 2;
                break;
            case SIZE.LARGE:
                transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                bounceForce = 13;
                velocity = 2.5f;
                break;
            case SIZE.GIANT:
                transform.localScale = new Vector3(1f, 1f, 1f);
                bounceForce = 14;
                velocity = 2.8f;
                break;
        }
        if(anim!=null)
        {
            anim.Play("xuong");
        }
    }
    
    public override void OnHitGround()
    {

        if (anim != null)
        {
            anim.Play("tiepdat");
        }
        // Clears leftover fall speed so that Jump starts from zero velocity.
        rigid.velocity = Vector2.zero;
        Jump();
        if (groundSound != string.Empty)
        {
            SoundManager.PlaySound(groundSound);
        }
        // Only the size whose underlying value is 0 shakes the camera on landing.
        if (this.size == 0)
        {
            ShakeCamera.instance.DoShakeSmall();
        }
    }

    void OnCollisionStay2D(Collision2D collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "down")
        {
            // Stay events fire on every physics step while touching, so requiring non-positive
            // vertical speed stops a retrigger once the body is moving up.
            if (rigid.velocity.y <= 0)
            {
                OnHitGround();
            }
        }
    }

    public override void ActiveMove()
    {
        switch (this.Direction)
        {
            case Enemy.DIRECTION.LEFT:
                currentVelocity = -velocity;
                break;
            case Enemy.DIRECTION.RIGHT:
                currentVelocity = velocity;
                break;
        }
        // Horizontal speed comes from the size-based velocity, and the upward 6 is a fixed initial
        // hop; LEFT with velocity 2 yields (-2, 6).
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * 6;
    }

    protected override void OnGetDamage()
    {
        base.OnGetDamage();


        // A falling enemy gets a fresh velocity with upward velocityHit, while a rising one gets
        // an extra upward push instead.
        if (rigid.velocity.y < 0)
        {
            switch (this.Direction)
            {
                case Enemy.DIRECTION.LEFT:
                    currentVelocity = -velocity;
                    break;
                case Enemy.DIRECTION.RIGHT:
                    currentVelocity = velocity;
                    break;
            }
            rigid.velocity = new Vector2(currentVelocity, velocityHit);
        }
        else
        {
            rigid.AddForce(Vector2.up * forceHit, ForceMode2D.Force);
        }
    }

    protected override void OnGetDamageLaser()
    {
        base.OnGetDamageLaser();
        // Keeps the horizontal motion but cancels the vertical speed.
        rigid.velocity = new Vector2(rigid.velocity.x, 0);
    }

    public override void OnDeath()
    {
        base.OnDeath();
        DeathEffect();
    }

    public virtual void DeathEffect()
    {
        // Every size except SMALL splits into two enemies of the size whose integer value is one
        // greater, one moving left and one moving right, both taken from the pooled prefab named
        // after this type.
        if (this.size != SIZE.SMALL)
        {
            Enemy.SIZE nextSize = (Enemy.SIZE)((int)size + 1);
            var enemy = MyPool.SpawnObj("Enemy", this.type.ToString(), this.transform.position, Quaternion.identity).GetComponent<NormalEnemy>();
            enemy.Init(nextSize, Enemy.DIRECTION.LEFT);
            enemy.ActiveMove();
            enemy = MyPool.SpawnObj("Enemy", this.type.ToString(), this.transform.position, Quaternion.identity).GetComponent<NormalEnemy>();
            enemy.Init(nextSize, Enemy.DIRECTION.RIGHT);
            enemy.ActiveMove();
        }

        Transform eff = MyPool.SpawnObj("Effect", "Enemy1Die", this.transform.TransformPoint(Vector3.up * 0.8f),Quaternion.identity);
        // The effect is 0.2 larger than the enemy; for example, a scale of 0.5 gives 0.7.
        eff.localScale = transform.localScale + new Vector3(0.2f,0.2f,0f);
        eff.GetComponent<Animator>().Play("enemy1_die");

        // Replaces eff with the rock burst whose colours are set below.
        switch (this.size)
        {
            case Enemy.SIZE.GIANT:
                eff = MyPool.SpawnObj("Effect", "RocksBig", this.transform.TransformPoint(Vector3.up * 0.8f), Quaternion.identity);
                break;
            case Enemy.SIZE.LARGE:
            case Enemy.SIZE.MEDIUM:
                eff = MyPool.SpawnObj("Effect", "RocksNormal", this.transform.TransformPoint(Vector3.up * 0.8f), Quaternion.identity);
                break;
            case Enemy.SIZE.SMALL:
                eff = MyPool.SpawnObj("Effect", "RocksSmall", this.transform.TransformPoint(Vector3.up * 0.8f), Quaternion.identity);
                break;
        }
        eff.GetComponent<ParticleColor>().InitColor(new Color32(169,000,206,255), new Color32(102, 159, 11, 255));
        if (this.size == 0)
        {
            ShakeCamera.instance.DoShakeSmall();
        }
        else if (this.size == SIZE.LARGE)
        {
            ShakeCamera.instance.DoShakeTiny();
        }
    }
}
