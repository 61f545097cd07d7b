/*
 * Enemy that travels in straight diagonals instead of jumping. AI rewrites its velocity every
 * frame from currentVelocity and v_y, with a vertical speed of velocity+2, which is 5. The floor
 * sets v_y to 1, the ceiling sets it to -1, and walls flip the horizontal direction. Init starts
 * it with no horizontal speed, moving down, and with its collider off for 1 second. Death adds a
 * particle effect after the base death handling.
 */
using UnityEngine;

public class EnemyLinear : Enemy {

    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        this.transform.localScale = new Vector3(1, 1, 1);
        this.velocity = 3f;
        this.rigid.velocity = Vector2.down * 5;

        CancelInvoke("EnableCollider");
        this.GetComponent<Collider2D>().enabled = false;
        Invoke("EnableCollider", 1f);

        // Horizontal speed stays 0 until ActiveMove or a wall hit sets it.
        currentVelocity = 0;
        v_y = -1;
    }

    /// <summary>
    /// Only switches to upward travel; the horizontal speed is unchanged.
    /// </summary>
    public override void JumpSpawn() {
        v_y = 1;
    }

    public void EnableCollider() {
        this.GetComponent<Collider2D>().enabled = true;
    }

    public override void ActiveMove()
    {

        switch (this.Direction)
        {
            case DIRECTION.LEFT:
                currentVelocity = -velocity;
                break;
            case DIRECTION.RIGHT:
                currentVelocity = velocity;
                break;
        }
        // ActiveMove turns the collider on at once instead of waiting out the 1 second delay.
        if (!this.GetComponent<Collider2D>().enabled) {
            EnableCollider();
        }
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2f) * v_y;
    }

    /// <summary>
    /// Vertical sign: 1 up, -1 down.
    /// </summary>
    private int v_y;
    public override void AI()
    {
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2f) * v_y;
    }

    public override void OnDeath() {
        base.OnDeath();
        DeathEffect();
    }

    public virtual void DeathEffect() {
        var eff = MyPool.SpawnObj("Effect", "NormalSmallEff", this.transform.position, Quaternion.identity);
        eff.GetComponent<ParticleColor>().InitColor(new Color32(4, 108, 109, 255), new Color32(11, 227, 227, 255));
    }

    public override void OnHitGround()
    {
        v_y = 1;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2f) * v_y;
    }

    /// <summary>
    /// Repeats the floor response while resting on the floor, so it keeps being pushed up.
    /// </summary>
    void OnCollisionStay2D(Collision2D collisionInfo) {
        if (collisionInfo.gameObject.tag == "down") {
            OnHitGround();
        }
    }

    public override void OnHitLeft()
    {
        this.Direction = DIRECTION.RIGHT;
        currentVelocity = velocity;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2f) * v_y;
    }

    public override void OnHitRight()
    {
        this.Direction = DIRECTION.LEFT;
        currentVelocity = -velocity;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2f) * v_y;
    }

    protected override void OnTriggerEnter2D(Collider2D col) {
        base.OnTriggerEnter2D(col);
        // Entering an "up" trigger also calls ActiveMove, which sets the horizontal speed from
        // Direction before heading down.
        if (col.tag == "up") {
            v_y = -1;
            ActiveMove();
            rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2f) * v_y;
        }
    }

    public override void OnHitUp() {
        v_y = -1;
        rigid.velocity = Vector2.right * currentVelocity + Vector2.up * (velocity + 2f) * v_y;
    }
}
