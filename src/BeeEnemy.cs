/*
 * Flying enemy that rises to y 1.88 and then bobs while patrolling. Each IDLE frame it casts a ray
 * along attackHint's down direction. If the player is hit, it stops, fades in a red hint for 1 s
 * and dives to attackPoint in 0.3 s. Reaching the target calls OnHitGround. One second later
 * ReturnIdle sets ATTACk_DONE, and the bee climbs until y reaches 1.88. It then restarts the bob
 * and goes back to IDLE.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BeeEnemy : Enemy
{
    public SpriteRenderer attackHint;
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

        // The collider is enabled and IDLE is set only after the 1 s rise, so a rising bee does
        // not attack.
        LeanTween.moveY(gameObject, 1.88f, 1).
            setOnComplete(() =>
           {
               ActiveMove();
               GetComponent<Collider2D>().enabled = true;
               state = STATE.IDLE;
           });
    }

    public override void OnHitGround()
    {
        anim.Play("attacked");
        Invoke("ReturnIdle", 1);
    }

    public void ReturnIdle()
    {
        state = STATE.ATTACk_DONE;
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
        LeanTween.cancel(gameObject);
        // The value ping-pongs between -0.1 and 0.1 every 0.3 s and is written as y = 1.88 +
        // value. This keeps y between 1.78 and 1.98, while AI moves x.
        LeanTween.value(gameObject, -0.1f, 0.1f, 0.3f).
            setLoopPingPong().setOnUpdate((float value) =>
            {
                transform.position = new Vector3(transform.position.x, 1.88f + value, transform.position.z);
            });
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
            if (CheckAttack())
            {
                // Stops the bob tween so it does not fight the dive tween for the y position.
                LeanTween.cancel(gameObject);
                StartCoroutine(PrepareAttack());
                // AI has no branch for ATTACK, so during the coroutine the bee is moved only by
                // the dive tween.
                state = STATE.ATTACK;
            }
            transform.position += new Vector3(currentVelocity, 0) * Time.deltaTime;
        }
        else if (state == STATE.ATTACk_DONE)
        {
            // Climbs at 3 units per second while still drifting horizontally. ActiveMove restarts
            // the bob once y reaches 1.88.
            transform.position += new Vector3(currentVelocity, 3) * Time.deltaTime;
            if (transform.position.y >= 1.88f)
            {
                state = STATE.IDLE;
                ActiveMove();
            }
        }
    }

    IEnumerator PrepareAttack()
    {
        rigid.velocity = Vector3.zero;
        anim.CrossFade("prepare_attack", 1);
        // The hint's alpha rises from 0 to 150/255 over 1 s. Halfway through it is about 75/255.
        LeanTween.value(attackHint.gameObject, 0, 150, 1).setOnUpdate((float value) =>
        {
            Color clr = Color.red;
            clr.a = value / 255;
            attackHint.color = clr;
        });
        yield return new WaitForSeconds(1);
        // Hides the hint completely once the dive begins.
        Color clr2 = Color.red;
        clr2.a = 0;
        attackHint.color = clr2;
        anim.Play("attack");
        // Reaching the attack point goes through the same OnHitGround path, which starts the 1 s
        // ReturnIdle delay.
        LeanTween.move(gameObject, attackPoint.position, 0.3f).setOnComplete(() => { OnHitGround(); });
    }

    public override void OnDeath()
    {
        base.OnDeath();
        Transform eff = MyPool.SpawnObj("Effect", "NormalSmallEff", transform.position, Quaternion.identity);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(4, 108, 109, 255), new Color32(11, 227, 227, 255));
        eff = MyPool.SpawnObj("Effect", "RocksNormal", transform.TransformPoint(Vector3.up * 0.8f), Quaternion.identity);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(112, 132, 218, 255), new Color32(71, 44, 139, 255));
    }

    /// <summary>
    /// Returns true only when the first collider the ray hits belongs to the player's transform.
    /// Any other collider in between blocks the attack, and hitting nothing returns false.
    /// </summary>
    public bool CheckAttack()
    {

        RaycastHit2D hit = Physics2D.Raycast(attackHint.transform.position, -attackHint.transform.up);
        if (hit.transform != null)
        {
            return hit.transform == PlayerController.instance.transform;
        }
        return false;
    }
}
