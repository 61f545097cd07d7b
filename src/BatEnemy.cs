/*
 * Flying enemy that rises to y 1.4 on spawn, then patrols left and right and breathes fire from
 * time to time. AI cycles through IDLE, then ATTACK (a 1 s wind-up), then ATTACk_DONE (2 s with
 * fire shown), then back to IDLE. Outside IDLE it moves at half speed. Init resets the timers,
 * cancels pending Invokes and hides fire and col, so a reused bat starts from a clean state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatEnemy : Enemy
{
    public SpriteRenderer attackHint;
    public GameObject fire;
    public GameObject col;
    float timeCount;
    public enum STATE
    {
        NONE,
        IDLE,
        ATTACK,
        ATTACk_DONE,
        DIE
    }
    STATE state;
    /// <summary>
    /// The 7 is only a default. Init replaces it with a random value from 2 to 3 seconds.
    /// </summary>
    float attackTime = 7;

    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        velocity = 3.5f;
        state = STATE.NONE;
        if (anim != null)
        {
            anim.Play("bay");
        }

        attackTime = Random.Range(2f, 3f);
        timeCount = 0;

        // Until this 1 s rise finishes, the state stays NONE and the collider is not enabled here.
        // During that time AI neither moves nor attacks the bat.
        LeanTween.moveY(gameObject, 1.4f, 1).
            setOnComplete(() =>
           {
               ActiveMove();
               GetComponent<Collider2D>().enabled = true;
               state = STATE.IDLE;
           });

        // Clears any ActiveCol or ReturnIdle call still pending from this object's previous use.
        CancelInvoke();
        col.SetActive(false);
        fire.SetActive(false);
    }

    public override void OnHitGround()
    {
        anim.Play("attacked");
        // After 1 s, ReturnIdle puts the bat into ATTACk_DONE with the timer at 0. The bat then
        // waits another 2 s before going back to IDLE.
        Invoke("ReturnIdle", 1);
    }

    public void ReturnIdle()
    {
        state = STATE.ATTACk_DONE;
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
        // When reached from the rise's completion callback, this stops the rise tween so it no
        // longer drives the bat.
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
            // For example, with attackTime 2.5 the bat patrols for 2.5 s of IDLE before it starts
            // the wind-up animation.
            if (timeCount >= attackTime)
            {
                state = STATE.ATTACK;
                anim.Play("prepare_attack");
                timeCount = 0;
            }
            transform.position += new Vector3(currentVelocity, 0) * Time.deltaTime;
        }
        else if (state == STATE.ATTACK)
        {
            timeCount += Time.deltaTime;
            if (timeCount > 1)
            {
                anim.Play("attack");
                state = STATE.ATTACk_DONE;
                timeCount = 0;
                fire.SetActive(true);
                // The fire visual appears at once, but the damaging col is only enabled 0.8 s
                // later.
                Invoke("ActiveCol", 0.8f);
            }
            transform.position += new Vector3(currentVelocity / 2, 0) * Time.deltaTime;
        }
        else if (state == STATE.ATTACk_DONE)
        {
            timeCount += Time.deltaTime;
            if (timeCount > 2)
            {
                // After 2 s the fire and col are switched off and patrolling resumes.
                timeCount = 0;
                state = STATE.IDLE;
                anim.Play("bay");
                col.SetActive(false);
                fire.SetActive(false);
            }
            transform.position += new Vector3(currentVelocity / 2, 0) * Time.deltaTime;
        }
    }

    void ActiveCol()
    {
        col.SetActive(true);
    }

    public override void OnDeath()
    {
        base.OnDeath();
        // Both death effects are placed at the ice object's position, not at this transform's
        // position.
        Transform eff = MyPool.SpawnObj("Effect", "BatEff", ice.transform.position, Quaternion.identity);

        eff = MyPool.SpawnObj("Effect", "RocksNormal", ice.transform.position, Quaternion.identity);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(179, 27, 15, 255),new Color32(220, 145, 75, 255));
    }
}
