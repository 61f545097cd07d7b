/*
 * Base component for pooled enemies that bounce around an arena of tagged walls, take damage, and
 * on death update kill counters, missions, combo, score, item drops and coins. Init reads health,
 * coins and score from EnemyDataConstant for the enemy's type and size, faces the model, adds to
 * the static count and enables the collider after a short delay. Movement comes from collisions:
 * the "down" floor sets horizontal speed from the direction and jumps, and "left" or "right" walls
 * reverse it. Update runs AI each frame unless frozen. Freezing parks the rigidbody and animator,
 * and the base OnFrezee thaws it after frezeeTime through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour {

    public enum DIRECTION {
        NONE, LEFT, RIGHT
    }

    public enum SIZE {
        GIANT, LARGE, MEDIUM, SMALL 
    }

    public enum TYPE {
        NORMAL, SHOOTING, LINEAR, LINEAR_BIG,
        BAT, BEE, BUG, SMALL_BLUE, SMALL_YELLOW, SMALL_RED, SMALL_PUP, 
        SPAWNER,
        BOSS1, BOSS2, BOSS3, BOSS4, BOSS5,
        WORM, SQUID, MAX, ITEM_RAMDOM, ITEM_HEART, ITEM_ENERGY, ITEM_SHIELD, ITEM_BULLET
    }

    /// <summary>
    /// Number of live enemies: Init adds one and OnDeath takes one away.
    /// </summary>
    public static int count;

    public Rigidbody2D rigid;

    public Transform model;

    /// <summary>
    /// Signed horizontal speed applied by Jump, negative when moving left and built from velocity
    /// and direction.
    /// </summary>
    protected float currentVelocity;

    /// <summary>
    /// Unsigned horizontal speed. This class never assigns it; subclasses such as EnemyLinear (3)
    /// and EnemySpawner (2.1) do.
    /// </summary>
    protected float velocity;

    /// <summary>
    /// Upward speed given by Jump and JumpSpawn.
    /// </summary>
    protected float bounceForce;

    /// <summary>
    /// Remaining health, loaded from data in Init. Once it reaches 0 or less, both damage methods
    /// return at once, so OnDeath runs a single time per life.
    /// </summary>
    protected float heart;

    public float Heart { get { return heart; } }

    public int baseScore;

    public Animator anim;

    public GameObject ice;

    /// <summary>
    /// Coin amount from data. SpawnMoney overwrites it with the rolled amount, and the next Init
    /// reloads it.
    /// </summary>
    public int value;

    private bool isFrezee;

    private float frezeeAnimSpeed;

    /// <summary>
    /// The setter acts only when the flag changes. Freezing saves the velocity, zeroes it and makes
    /// the body kinematic so physics stops moving it, then pauses the Animator on this object and
    /// schedules the thaw. Unfreezing restores the body and the saved velocity. The animator speed
    /// is put back by OnDefrezee, not by this setter.
    /// </summary>
    public bool IsFrezee {
        get { return isFrezee; }
        set {
            if (isFrezee != value) {
                isFrezee = value;
                if (isFrezee) {
                    frezeeVelocity = this.rigid.velocity;
                    this.rigid.velocity = Vector3.zero;
                    this.rigid.isKinematic = true;
                    // This is the Animator on this object itself, which need not be the one in the
                    // anim field.
                    var animator = this.GetComponent<Animator>();
                    if (animator != null) {
                        frezeeAnimSpeed = animator.speed;
                        animator.speed = 0f;
                    }
                    OnFrezee();
                }
                else {
                    this.rigid.isKinematic = false;
                    this.rigid.velocity = frezeeVelocity;
                }
                ice.SetActive(isFrezee);
            }
        }
    }

    private Vector2 frezeeVelocity = Vector2.zero;

    protected float frezeeTime = 3f;
    /// <summary>
    /// Schedules OnDefrezee by name after frezeeTime seconds (3 by default).
    /// </summary>
    public virtual void OnFrezee() {
        Invoke("OnDefrezee", frezeeTime);
    }

    public virtual void OnDefrezee() {
        IsFrezee = false;
        var animator = this.GetComponent<Animator>();
        if (animator != null) { 
            animator.speed = frezeeAnimSpeed;
        }
    }

    /// <summary>
    /// LEFT sets the model rotation to zero. Any other value, NONE included, turns it 180 degrees
    /// about Y.
    /// </summary>
    public DIRECTION Direction {
        get { return direction; }
        set{
            direction = value;
            if (this.direction == DIRECTION.LEFT) {
                model.eulerAngles = Vector3.zero;
            }
            else {
                model.eulerAngles = Vector3.up * 180f;
            }
        }
    }

    private DIRECTION direction;

    public SIZE size;

    public TYPE type;

    /// <summary>
    /// Counts every death and is never reset here.
    /// </summary>
    [HideInInspector]public static int totalKill = 0;

    public string groundSound;

    public string hitSound;

    public string deathSound;

    /// <summary>
    /// Order matters: type must already be set on the prefab because it keys the data lookup
    /// together with pSize. Clearing the freeze here resets a pooled enemy that was frozen when it
    /// was despawned.
    /// </summary>
    public virtual void Init(SIZE pSize, DIRECTION pDirect) {
        this.size = pSize;
        Direction = pDirect;
        count++;
        var data = EnemyDataConstant.GetData(type, pSize);
        heart = data.health;
        value = data.coinDrop;
        baseScore = data.score;
        this.IsFrezee = false;
        // Application.loadedLevelName is the active scene's name. The scene "Map4" gets a 0.2 s
        // collider delay, and every other scene gets 0.6 s.
        if (Application.loadedLevelName == "Map4") {
            Invoke("ActiveCollider", 0.2f);
        }
        else {
            Invoke("ActiveCollider", 0.6f);
        }
    }

    void ActiveCollider() {
        this.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// A frozen enemy skips AI entirely, so any movement a subclass does in AI also stops.
    /// </summary>
    void Update () {
	    if(!IsFrezee){
            AI();
		}
	}

    /// <summary>
    /// Passes the vertical velocity to the animator float "y", but only while the anim object is
    /// active in the hierarchy.
    /// </summary>
    public virtual void AI() {
        if (anim != null && anim.gameObject.activeInHierarchy) {
            anim.SetFloat("y", this.rigid.velocity.y);
        }
    }

    /// <summary>
    /// A floor hit rebuilds currentVelocity from the direction. NONE keeps the previous value.
    /// </summary>
    protected virtual void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.tag == "down") {
            switch (direction) {
                case DIRECTION.LEFT: currentVelocity = -velocity;
                    break;
                case DIRECTION.RIGHT: currentVelocity = velocity;
                    break;
            }
            OnHitGround();
        }
        else if (col.gameObject.tag == "left") {
            OnHitLeft();
        }
        else if (col.gameObject.tag == "right") {
            OnHitRight();
        }
        if (col.gameObject.tag == "up") {
            OnHitUp();
        }
    }

    public virtual void OnHitUp() {
    }

    /// <summary>
    /// Plays the "tiepdat" state, then jumps straight away. The sound plays only when a name is
    /// set.
    /// </summary>
    public virtual void OnHitGround() {
        if (anim != null) {
            anim.Play("tiepdat");
        }
        this.Jump();
        if (groundSound != string.Empty) {
            SoundManager.PlaySound(groundSound);
        }
    }

    /// <summary>
    /// For example, velocity 2.1 facing left with bounceForce 13 gives a velocity of (-2.1, 13).
    /// </summary>
    public virtual void Jump() {
        this.rigid.velocity = Vector2.right * currentVelocity + Vector2.up * bounceForce;
    }

    /// <summary>
    /// Same launch as a floor bounce, without the landing animation or sound.
    /// </summary>
    public virtual void JumpSpawn() {
        switch (direction) {
            case DIRECTION.LEFT: currentVelocity = -velocity;
                break;
            case DIRECTION.RIGHT: currentVelocity = velocity;
                break;
        }
        this.rigid.velocity = Vector2.right * currentVelocity + Vector2.up * bounceForce;
    }

    /// <summary>
    /// Flips only the horizontal part and keeps the current vertical velocity.
    /// </summary>
    public virtual void OnHitLeft() {
        this.Direction = DIRECTION.RIGHT;
        currentVelocity = velocity;
        this.rigid.velocity = new Vector2(this.velocity, this.rigid.velocity.y);
    }

    public virtual void OnHitRight () { 
        this.Direction = DIRECTION.LEFT;
        currentVelocity = -velocity;
        this.rigid.velocity = new Vector2(-this.velocity, this.rigid.velocity.y);
    }

    /// <summary>
    /// Like JumpSpawn, but with a fixed upward speed of 3 instead of bounceForce.
    /// </summary>
    public virtual void ActiveMove() {
        switch (this.Direction) {
            case DIRECTION.LEFT: currentVelocity = -velocity;
                break;
            case DIRECTION.RIGHT: currentVelocity = velocity;
                break;
        }
        this.rigid.velocity = Vector2.right * currentVelocity + Vector2.up * 3f;
    }

    public virtual void GetDamage(float damage) {
        if (heart <= 0) {
            return;
        }
        // luk is 0..9999. With abilityRate 0.25, values below 2500 double the damage, a 25%
        // chance.
        if (PlayerController.instance.Data.abilityType == "DOUBLE DAMAGE") {
            var luk = Random.Range(0, 10000);
            if (luk < 10000f * PlayerController.instance.Data.abilityRate) { 
                damage *= 2f;
                PoolText.instance.SpawnTextNoti(this.transform.position + Vector3.up*1f, "Double damage", new Color32(0,255,223,255));
            }
        }
        // BtSpecial's AddKill is called on every hit that lands while the enemy is not frozen,
        // lethal or not.
        if(!IsFrezee){
            BtSpecial.instance.AddKill();
        }
        heart -= damage;
        if (heart <= 0) {
            OnDeath();
        }
        else if (anim != null) {
            // The hit reaction is skipped while layer 0 is in "prepare_attack" or "attack", so a
            // hit does not replace those animations.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("prepare_attack")) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("attack")) {
                    OnGetDamage();
                }
            }
        }
    }

    protected virtual void OnGetDamage() {
        anim.Play("trung don");
        if (hitSound != string.Empty) {
            SoundManager.PlaySound(hitSound);
        }
    }

    /// <summary>
    /// Laser hits skip the double-damage roll and the BtSpecial call. OnGetDamageLaser runs on
    /// every non-lethal laser hit, even when there is no animator.
    /// </summary>
    public virtual void GetDamageLaser(float damage) {
        if (heart <= 0) {
            return;
        }
        heart -= damage;
        if (heart <= 0) {
            OnDeath();
        }
        else {
            if (anim != null) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("prepare_attack")) {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("attack")) {
                        anim.Play("trung don");
                    }
                }
            }
            OnGetDamageLaser();
        }
    }

    protected virtual void OnGetDamageLaser() {

    }

    /// <summary>
    /// Decrements count once, since damage stops at 0 health. The kill mission popup shows when
    /// ButtonMission reports the kill mission done.
    /// </summary>
    public virtual void OnDeath() {
        count--;
        ButtonMission.KILL_COUNT++;
        if (ButtonMission.CheckDone(ButtonMission.MISSION_TYPE.KILL)) {
            MissionPopup.instance.ShowMission(ButtonMission.MISSION_TYPE.KILL);
        }

        totalKill++;
        // The enemy goes back to the "Enemy" pool before the rewards below; those still read
        // transform.position.
        MyPool.DespawnObj("Enemy", this.transform);
        Combo.instance.AddCombo(transform.position);
        AddScore();
        // canDropItem is a one-shot flag: the first death after it is set clears it and drops one
        // item. An itemType of MAX means a random item.
        if (GameManager.instance.canDropItem) {
            GameManager.instance.canDropItem = false;
            if (GameManager.instance.itemType == DropItem.ITEM_TYPE.MAX) {
                DropItem.SpawnItemRandom(transform.position);
            }
            else {
                DropItem.SpawnItem(GameManager.instance.itemType, transform.position);
            }
        }
        SpawnMoney();
        if (deathSound != string.Empty) {
            SoundManager.PlaySound(deathSound);
        }
    }

    protected virtual void AddScore() {
        // For example, baseScore 10 with a combo bonus of 3 gives 30, and BOOST POINT at rate 0.5
        // adds 15 for 45.
        int score = baseScore * Combo.instance.GetScoreBonus();
        if (PlayerController.instance.Data.abilityType == "BOOST POINT") {
            score += (int)(score * PlayerController.instance.Data.abilityRate);
        }
        GameManager.instance.Score += score;
        PoolText.instance.SpawnText(transform.position, score.ToString(), Color.white);
    }

    public virtual void SpawnMoney() {
        if (value != 0) {
            var luck = Random.Range(0, 1000);
            // luck is 0..999. With a luckyRate entry of 0.1, baseRate is 600, so 601 of 1000 rolls
            // drop coins.
            int baseRate = (int)(500 + Constant.luckyRate[AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.LUCK)] * 1000);
            if (luck > baseRate) {
                return;
            }
            // Integer Random.Range excludes its upper bound, so 30 becomes 25..34.
            value = Random.Range(value - 5, value+5);
            float bonus = Combo.instance.GetScoreBonus();
            if (PlayerController.instance.Data.abilityType == "BOOST COIN") {
                value += (int)(value * PlayerController.instance.Data.abilityRate);
            }
            // The combo bonus is averaged with 1, so a bonus of 3 becomes a multiplier of 2. For
            // example, 32 × 2 = 64, which is at least 20, so two coins of 32 spawn. Amounts under
            // 20 spawn one coin.
            bonus = (1f + bonus) / 2f;
            value = (int)(value * bonus);
            if (value < 20) {
                var coin = MyPool.SpawnObj("Enemy", "Coin", this.transform.position, Quaternion.identity);
                coin.GetComponent<CoinController>().Init(value);
            }
            else {
                for (int i = 0; i < 2; i++) {
                    var coin = MyPool.SpawnObj("Enemy", "Coin", this.transform.position, Quaternion.identity);
                    coin.GetComponent<CoinController>().Init(value / 2);
                }
            }
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "Player") {
            OnAttackPlayer();
        }
    }

    /// <summary>
    /// Touching the player hurts it only while this enemy is not frozen.
    /// </summary>
    protected virtual void OnAttackPlayer() {
        if (!IsFrezee) {
            PlayerController.instance.GetDamage();
        }
    }
}
