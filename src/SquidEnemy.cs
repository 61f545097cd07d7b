/*
 * Enemy that rises into place, patrols sideways and fires a bullet from time to time. Init starts
 * a LeanTween rise to y 1.4, and when the rise completes it starts movement, enables the collider
 * and enters IDLE. AI counts time in IDLE until attackTime, then plays a windup and schedules
 * Attack one second later. After more than two seconds in ATTACK it returns to IDLE, and a ground
 * hit also returns it to IDLE a second later through ReturnIdle.
 */
using UnityEngine;

public class SquidEnemy : Enemy
{
    float attackTime = 7;
    float timeCount = 0;

    public Transform attackPoint;
    public enum STATE
    {
        NONE,
        IDLE,
        ATTACK,
        ATTACk_DONE,
        DIE
    }

    STATE state;

    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        velocity = 1.5f;
        state = STATE.NONE;
        if (anim != null)
        {
            anim.Play("bay");
        }

        // Each spawn waits a random 2 to 3 seconds before its first attack, replacing the field's
        // starting value of 7.
        attackTime = Random.Range(2f, 3f);
        timeCount = 0;

        LeanTween.moveY(gameObject, 1.4f, 1).setOnComplete(() => {
            ActiveMove();
            GetComponent<Collider2D>().enabled = true;
            state = STATE.IDLE;
            
        });
        // Clears pending Invoke calls on this component, such as Attack or ReturnIdle.
        CancelInvoke();

    }

    public override void OnHitGround()
    {
        anim.Play("attacked");
        Invoke("ReturnIdle", 1);
    }
    public void ReturnIdle()
    {
        state = STATE.IDLE;
        timeCount = 0;
        anim.Play("bay");
    }

    public override void ActiveMove()
    {
        switch (Direction)
        {
            case DIRECTION.LEFT:
                currentVelocity = -velocity;
                break;
            case DIRECTION.RIGHT:
                currentVelocity = velocity;
                break;
        }
        // Stops any running tween on the object, including the rise started in Init, once movement
        // begins.
        LeanTween.cancel(gameObject);
    }

    public override void OnHitLeft()
    {
        Direction = DIRECTION.RIGHT;
        currentVelocity = velocity;
    }

    public override void OnHitRight()
    {
        Direction = DIRECTION.LEFT;
        currentVelocity = -velocity;
    }

    public override void AI()
    {
        base.AI();
        if (state == STATE.IDLE)
        {
            timeCount += Time.deltaTime;
            if (timeCount >= attackTime)
            {
                state = STATE.ATTACK;
                anim.Play("prepare_attack");
                timeCount = 0;
                Invoke("Attack", 1);
            }

            // Movement happens only in IDLE, so the squid holds its position during ATTACK.
            transform.position += new Vector3(currentVelocity, 0, 0) * Time.deltaTime;
            
            
        }
        else if (state == STATE.ATTACK)
        {
            timeCount += Time.deltaTime;
            if (timeCount > 2)
            {
                anim.Play("bay");
                state = STATE.IDLE;
                timeCount = 0;
            }
        }
        
    }

    public void Attack()
    {
        Transform bullet = MyPool.SpawnObj("Bullet", "EnemyBul5", attackPoint.position, Quaternion.identity);
    }

    public override void OnDeath()
    {
        base.OnDeath();
        // Cancels an Attack still pending from a windup, so a dead squid fires nothing.
        CancelInvoke("Attack");
        Transform t = MyPool.SpawnObj("Effect", "BatEff", ice.transform.position, Quaternion.identity);
        t = MyPool.SpawnObj("Effect", "RocksNormal", ice.transform.position, Quaternion.identity);
        t.GetComponent<ParticleColor>().InitColor(new Color32(179, 27, 15, 255), new Color32(220,145,75,255));
    }
}
