/*
 * Controls the single player hero in a 2D Unity scene. It takes touch, double-tap and arrow or
 * space input, moves the hero left or right, runs a small state machine and fires the equipped
 * gun. Awake loads PlayerData, sets the static instance, picks the character's animator and hand,
 * then calls InitGunData to set up the gun. Start sets up the magnet and the timed shield. Each
 * frame, Update zeroes the rigidbody velocity, polls the keys, moves the hero according to the
 * current state, and calls Shoot only in IDLE. It then counts down three 10-second buffs.
 * Assigning State runs OnChangeState, which plays animations and handles death. All damage goes
 * through GetDamage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DigitalRuby.LightningBolt;
using UnityEngine;

/// <summary>
/// Uses GetComponent to fetch a Rigidbody2D and a Collider2D from the same GameObject, so both must
/// be present. Other scripts reach the hero through the static instance.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// NONE has two meanings. While moving, it means Update steers by the pointer's screen half.
    /// When passed to OnDash, it means dash toward the way the hero is facing.
    /// </summary>
    public enum DIRECTION
    {
        NONE,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// NONE is the pre-attack standing state: the hero can move but Update never shoots. IDLE is
    /// the attack state, where movement, the special timer and Shoot all run. VICTORY is terminal:
    /// the State setter refuses to leave it.
    /// </summary>
    public enum STATE
    {
        NONE,
        IDLE,
        DAMAGE,
        DIE,
        DASH,
        VICTORY
    }

    /// <summary>
    /// Assigned in Awake, so the most recently awakened hero wins. FrezeeShot, ThunderShot and
    /// RocketSpawn read the gun level through this field rather than through this object.
    /// </summary>
    public static PlayerController instance;

    public Animator anim;

    /// <summary>
    /// If it is left unassigned, GetDamage looks up a scene object named "danger" the first time
    /// the hero takes non-lethal damage.
    /// </summary>
    public Animator danger;

    public Transform shootPoint;

    public GameObject bullet;

    public SpriteRenderer gunImage;

    /// <summary>
    /// Indexed by (int)gunData.type in InitGunData, so the array needs an entry at every type index
    /// in use.
    /// </summary>
    public Sprite[] gunImages;

    public Sprite gunDefault;

    public GameObject laser;

    public GameObject magnet;

    public GameObject magnet1;

    public GameObject shield;

    public GameObject electric;

    public GameObject saw;

    /// <summary>
    /// Goes up on every hit that reaches health, lethal or not. Hits absorbed by the shield,
    /// evaded, or landing during invulnerability or a dash are not counted.
    /// </summary>
    private int hitCount;

    public GameObject checkTouch;

    /// <summary>
    /// Goes up once per OnDash call that gets past the DIE/VICTORY guard.
    /// </summary>
    private int dashCount = 0;

    /// <summary>
    /// Goes up each time IsSpecial changes from false to true.
    /// </summary>
    private int specialCount = 0;

    public int HitCount
    {
        get {  return hitCount; }
    }

    public int DashCount
    {
        get {  return dashCount; }
    }

    public int SpecialCount
    {
        get {  return specialCount; }
    }

    private bool shieldEffect;

    private bool energyEffect;

    private bool bulletEffect;

    private bool isShield;

    protected IEnumerator coroutine;

    #region ////// BUFF /////

    /// <summary>
    /// Has no visual. Turning it on starts a 10-second shieldTime, but setting true while it is
    /// already on does not restart the timer. Update turns it off when shieldTime drops below zero.
    /// </summary>
    public bool ShieldEffect
    {
        get
        {
            return shieldEffect;
        }
        set
        {
            if(shieldEffect != value)
            {
                shieldEffect = value;

                if(shieldEffect)
                    shieldTime = 10f;
            }
        }
    }

    /// <summary>
    /// Turning it on starts a 10-second timer and plays blueBuff. Setting true while already on
    /// only refreshes the timer back to 10. While it is on, Update forces move speed to 6, and both
    /// normal shot methods halve fireRate.
    /// </summary>
    public bool EnergyEffect
    {
        get
        {
            return energyEffect;
        }
        set
        {
            if(energyEffect != value)
            {
                energyEffect = value;
                if(energyEffect)
                {
                    energyTime = 10f;

                    blueBuff.Play();
                }
                else
                {
                    blueBuff.Stop();
                }

            }
            else if(value)
            {
                energyTime = 10f;
            }
        }
    }

    /// <summary>
    /// Same timer pattern as EnergyEffect, but it drives yellowBuff. While it is on, NormalShoot
    /// ignores fireRate, fires every 0.1 s and adds up to ±10° of random spread. NormalThunderShot
    /// instead adds a second bolt.
    /// </summary>
    public bool BulletEffect
    {
        get
        {
            return bulletEffect;
        }
        set
        {
            if(bulletEffect != value)
            {
                bulletEffect = value;
                if(bulletEffect)
                {
                    bulletTime = 10f;

                    yellowBuff.Play();
                }
                else
                {
                    yellowBuff.Stop();
                }

            }
            else if(value)
            {
                bulletTime = 10f;
            }
        }
    }

    #endregion
    /// <summary>
    /// Seconds of special attack left. InitGunData refills it from gunData.duration. Update drains
    /// it while IsSpecial is on in IDLE (except for POISON guns), and Space only starts a special
    /// while it is above zero.
    /// </summary>
    protected float timeSpecial = 0;

    /// <summary>
    /// Units per second during a dash. A dash lasts a little over 0.2 s, so at a steady frame rate
    /// it covers roughly 16 × 0.2 = 3.2 units.
    /// </summary>
    private float dashSpeed = 16;

    public float TimeSpecial
    {
        get
        {
            return timeSpecial;
        }
        set
        {
            timeSpecial = value;
        }
    }

    protected GunData gunData;

    public GunData GunData
    {
        get
        {
            return gunData;
        }
    }

    protected PlayerData data;

    public PlayerData Data
    {
        get
        {
            return data;
        }
    }
    
    private bool isSpecial;

    /// <summary>
    /// Any real change hides the laser and sets shootTime to 0. The next normal-shot cycle
    /// therefore starts fresh, and RocketShot fires on its first frame. Turning the special off
    /// stops the looping lightning sound and plays saw_end on an active saw. Turning it on counts
    /// the special and plays saw_start.
    /// </summary>
    public bool IsSpecial
    {
        get
        {
            return isSpecial;
        }
        set
        {
            if(isSpecial != value)
            {
                isSpecial = value;
                laser.SetActive(false);

                shootTime = 0;
                if(!isSpecial)
                {
                    SoundManager.StopSound("lightning_loop");

                    if(saw.activeInHierarchy)
                    saw.GetComponent<Animator>().Play("saw_end");
                }
                else
                {
                    specialCount++;
                    if(saw.activeInHierarchy)
                    saw.GetComponent<Animator>().Play("saw_start");
                }
            }
        }
    }

    private STATE state;

    /// <summary>
    /// Holds the state that was current just before the last change. The DASH branch of Update uses
    /// it to return to NONE or IDLE when the dash ends.
    /// </summary>
    private STATE oldState;

    /// <summary>
    /// Assigning the current value does nothing, so OnChangeState runs only on real transitions.
    /// Once the state is VICTORY, further assignments are ignored. Entering VICTORY first hides the
    /// laser and ends any special.
    /// </summary>
    public STATE State
    {
        get
        {
            return state;
        }
        set
        {
            if(state != value)
            {
                if(state == STATE.VICTORY) return;

                if(value == STATE.VICTORY && IsSpecial)
                {
                    laser.SetActive(false);
                    IsSpecial = false;
                }

                oldState = state;
                state = value;

                OnChangeState();
            }
        }
    }

    /// <summary>
    /// Only NONE, IDLE, DAMAGE, DASH and DIE have cases; entering VICTORY does nothing here, and
    /// OnVictory plays its animation. DAMAGE plays no animation of its own here, because GetDamage
    /// already played "hit".
    /// </summary>
    private void OnChangeState()
    {
        switch(State)
        {
            case STATE.NONE:
                anim.CrossFade("stand_idle", 0.3f);
                break;

            case STATE.IDLE:
                anim.CrossFade("idle", 0.3f);
                break;

            case STATE.DAMAGE:
                // Invoke finds the method by its name string, so renaming BackToIdle would stop
                // this call from reaching it.
                Invoke("BackToIdle",0.2f);
                break;

            case STATE.DASH:
                anim.Play("truot");

                break;

            case STATE.DIE:
                // Death ends any special, zeroes the velocity and makes the body kinematic, and
                // disables the collider and the touch checker. Revive reverses each of these
                // steps.
                IsSpecial = false;
                rigid.velocity = Vector2.zero;
                rigid.isKinematic = true;
                GetComponent<Collider2D>().enabled = false;
                if(checkTouch != null)
                checkTouch.SetActive(false);

                SoundManager.StopSound("lightning_loop");

                // If the ask board is present and CanAsk agrees, it opens with reason DEAD and the
                // game is paused. Otherwise game over is declared straight away.
                if(GameManager.instance.askBoard != null && GameManager.instance.askBoard.CanAsk())
                {
                    GameManager.instance.askBoard.reason = AskBoard.REASON.DEAD;
                    GameManager.instance.askBoard.gameObject.SetActive(true);
                    // A time scale of 0 also freezes scaled-time waits such as Invoke and
                    // WaitForSeconds until something restores it.
                    Time.timeScale = 0;
                }
                else
                GameManager.instance.OnGameOver();

                break;

        }
    }

    /// <summary>
    /// Called 0.2 s after entering DAMAGE. It always targets IDLE, whatever oldState was.
    /// </summary>
    private void BackToIdle()
    {
        State = STATE.IDLE;
    }

    private bool isMove;

    /// <summary>
    /// The setter writes the animator's "is_move" bool on every assignment, even when the value is
    /// unchanged.
    /// </summary>
    public bool IsMove
    {
        get
        {
            return isMove;
        }
        set
        {
            isMove = value;

            anim.SetBool("is_move", isMove);
        }
    }

    /// <summary>
    /// Only a change toggles the shield object. Gaining the shield shows a "Shield created" text
    /// one unit above the hero. GetDamage clears it to absorb one hit.
    /// </summary>
    public bool IsShield
    {
        get
        {
            return isShield;
        }
        set
        {
            if(isShield != value)
            {
                isShield = value;
                shield.SetActive(isShield);
                if(isShield)
                {
                    PoolText.instance.SpawnTextNoti(transform.position + Vector3.up * 1, "Shield created", new Color32(0, 255, 223, 255));
                }
            }
        }
    }

    /// <summary>
    /// LEFT and RIGHT come from the on-screen buttons or the arrow keys. The touch handlers reset
    /// it to NONE so movement follows the pointer.
    /// </summary>
    protected DIRECTION direct;

    protected DIRECTION lastDirect;

    protected DIRECTION dashDirect;

    /// <summary>
    /// Seconds since the current dash began. OnDash resets it to zero and Update's DASH branch adds
    /// to it.
    /// </summary>
    private float dashTime;

    /// <summary>
    /// Indexed by (int)data.type, in parallel with animators, so both arrays need an entry for each
    /// character type.
    /// </summary>
    public GameObject[] hands;

    public Animator[] animators;

    /// <summary>
    /// The hero's look is chosen by data.type. The matching animator is enabled and its shared
    /// material is tinted white, which affects every renderer that uses that material.
    /// </summary>
    void Awake()
    {
        instance = this;

        data = PlayerData.Load();

        anim = animators[(int)data.type];
        anim.gameObject.SetActive(true);
        anim.GetComponent<Renderer>().sharedMaterial.color = Color.white;

        // Assigning Transform.parent keeps the world pose and changes the local values. So the
        // local position and angles are saved first and reapplied under the new hand.
        Vector3 pos = gunImage.transform.localPosition;
        Vector3 angles = gunImage.transform.localEulerAngles;

        gunImage.transform.parent = hands[(int)data.type].transform;
        gunImage.transform.localPosition = pos;
        gunImage.transform.localEulerAngles = angles;

        InitGunData();
    }

    /// <summary>
    /// The default MAX means "use the saved gun". It is loaded only when no gun exists yet, so
    /// repeated default calls keep the current gun and its remaining timeSpecial. Any other type
    /// builds a fresh GunData with its upgrade time and stats, and refills timeSpecial. In both
    /// cases the sprite, shoot point, electric effect (THUNDER only) and saw (MELEE only) are then
    /// reapplied.
    /// </summary>
    public void InitGunData(GunData.TYPE ptype = GunData.TYPE.MAX)
    {
        if(ptype == GunData.TYPE.MAX)
        {
            if(gunData == null)
            {
                gunData = GunData.Load();

                if(gunData != null)
                timeSpecial = gunData.duration;
            }
        }
        else
        {
            // Inside this branch, data is the local GunData, not the PlayerData field of the same
            // name.
            GunData data = new GunData();

            data.type = ptype;

            data.upgradeTime = GunData.GetUpgradeTime(data.type);

            data.UpdateStats();

            gunData = data;

            timeSpecial = gunData.duration;
        }

        if(gunData != null)
        {
            gunImage.sprite = gunImages[(int)gunData.type];

            shootPoint.localPosition = gunData.shootPoint;

            electric.SetActive(gunData.type == GunData.TYPE.THUNDER);
            saw.SetActive(gunData.type == GunData.TYPE.MELEE);
        }
    }


    protected Rigidbody2D rigid;

    // Use this for initialization
    void Start()
    {
        // The state field starts as NONE, its enum default, so this assignment matches the current
        // value and the setter does not call OnChangeState.
        State = STATE.NONE;

        BtSpecial.instance.Init();

        // The magnet is scaled uniformly by the MAGNET ability level. For example, level 3 gives a
        // scale of (3, 3, 3); level 0 leaves the magnet off.
        int magnetLevel = 0;
        if(data.abilityType == "MAGNET") magnetLevel = data.abilityLevel;

        if(magnetLevel > 0)
        {
            magnet.SetActive(true);
            magnet.transform.localScale = new Vector3(1, 1, 1) * magnetLevel;
        }

        // The armor level is the larger of the SHIELD ability item level and, with the ARMOR
        // ability, abilityRate truncated to an int. A shield countdown starts only when this is
        // above zero.
        int armorLevel = AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.SHIELD);

        if(data.abilityType == "ARMOR")
        {
            armorLevel = Mathf.Max((int)data.abilityRate, armorLevel);
        }

        if(armorLevel > 0)
        {
            // The enumerator is kept in a field so GetDamage can stop it and start a fresh
            // countdown after each hit.
            coroutine = CreateShield();
            StartCoroutine(coroutine);
        }

        // Update and the DIE case both use rigid, which is only set here.
        rigid = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Waits once and then grants the shield, so it has to be restarted to give another. The wait
    /// is 21 minus the SHIELD item level. For example, level 5 gives 16 s; with ARMOR and an
    /// abilityRate of 10, the wait becomes min(10, 16) = 10 s.
    /// </summary>
    protected IEnumerator CreateShield()
    {
        float timeShield = 21 - AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.SHIELD);

        if(data.abilityType == "ARMOR")
        {
            timeShield = Mathf.Min((int)data.abilityRate, timeShield);
        }

        yield return new WaitForSeconds(timeShield);
        IsShield = true;
    }

    void OnEnable()
    {
        // Only the local hero (instance set in Awake) follows the touches.
        if (instance != this) return;
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
        EasyTouch.On_DoubleTap += EasyTouch_On_DoubleTap;
    }

    /// <summary>
    /// Removing a handler that was never added leaves a C# event unchanged, so unsubscribing
    /// without the instance check is harmless.
    /// </summary>
    void OnDisable()
    {
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
        EasyTouch.On_DoubleTap -= EasyTouch_On_DoubleTap;
    }

    /// <summary>
    /// Does nothing while Dash.instance.canDash is false. A double tap on the left half of the
    /// screen dashes left, otherwise right. The Dash control is then activated.
    /// </summary>
    private void EasyTouch_On_DoubleTap(Gesture gesture)
    {
        if(!Dash.instance.canDash)
        {
            return;
        }

        if(gesture.position.x < Screen.width / 2)
        {
            OnDash(DIRECTION.LEFT);
        }
        else
        {
            OnDash(DIRECTION.RIGHT);
        }
        Dash.instance.Active();
    }

    /// <summary>
    /// Setting direct to NONE makes Update steer by the pointer's x position for as long as the
    /// touch is held.
    /// </summary>
    private void EasyTouch_On_TouchDown(Gesture gesture)
    {
        IsMove = true;
        direct = DIRECTION.NONE;
    }

    private void EasyTouch_On_TouchUp(Gesture gesture)
    {
        IsMove = false;
        direct = DIRECTION.NONE;
    }

    /// <summary>
    /// Dashes are ignored once the hero is dead or has won. Entering DASH records the previous
    /// state in oldState. If the hero is already dashing, the setter ignores the assignment, and
    /// only dashTime and the direction restart.
    /// </summary>
    public void OnDash(DIRECTION pDirect)
    {
        if(State == STATE.DIE || State == STATE.VICTORY)
            return;

        dashCount++;

        dashDirect = pDirect;

        dashTime = 0;

        State = STATE.DASH;

        anim.Play("dash");

        Vector3 effectPos = Vector3.zero;
        float angle = 0;

        // A Y rotation of 180 is how Update faces the hero left, so a NONE dash goes whichever way
        // the hero is currently facing.
        if(dashDirect == DIRECTION.NONE)
        {
            if(Mathf.RoundToInt(transform.eulerAngles.y) == 180)
            {
                dashDirect = DIRECTION.LEFT;
            }
            else
            {
                dashDirect = DIRECTION.RIGHT;
            }
        }

        // The dash effect spawns 3 units ahead of the hero in the dash direction and 0.3 units up.
        // It is turned ±90° about Y to face the dash direction.
        if(dashDirect == DIRECTION.LEFT)
        {
            effectPos = transform.position - Vector3.right * 3f + Vector3.up * 0.3f;
            angle = 90;
        }
        else
        {
            effectPos = transform.position + Vector3.right * 3f + Vector3.up * 0.3f;
            angle = -90;
        }

        MyPool.SpawnObj("Effect", "Dash", effectPos, Quaternion.AngleAxis(angle, Vector3.up));
    }

    public void OnMoveLeftDown()
    {
        IsMove = true;

        direct = DIRECTION.LEFT;
    }

    /// <summary>
    /// Only movement stops; direct stays LEFT until another input changes it.
    /// </summary>
    public void OnMoveLeftUp()
    {
        IsMove = false;
    }

    public void OnMoveRightDown()
    {
        IsMove = true;

        direct = DIRECTION.RIGHT;
    }

    public void OnMoveRightUp()
    {
        IsMove = false;
    }

    /// <summary>
    /// A key-up only stops movement when it matches the current direction. For example, pressing
    /// Right while holding Left and then releasing Left keeps the hero moving right. Space starts a
    /// special only while timeSpecial is above zero, and releasing Space always ends it.
    /// </summary>
    protected virtual void ControlKey()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            direct = DIRECTION.LEFT;
            IsMove = true;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            direct = DIRECTION.RIGHT;
            IsMove = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow) && direct == DIRECTION.LEFT)
        {
            IsMove = false;
        }

        if (Input.GetKeyUp(KeyCode.RightArrow) && direct == DIRECTION.RIGHT)
        {
            IsMove = false;
        }

        if (Input.GetKeyDown(KeyCode.Space) && timeSpecial > 0)
        {
            IsSpecial = true;
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            IsSpecial = false;
            laser.SetActive(false);
        }
    }

    /// <summary>
    /// Cleared on a non-lethal hit; no code in this class sets it back to true after its
    /// initializer.
    /// </summary>
    public bool unTouch = true;

    /// <summary>
    /// Velocity is zeroed every frame, so the hero is moved only through its position here and
    /// physics forces do not carry over between frames. The base speed is data.speed, plus
    /// abilityRate under SPEED UP (for example 4 + 1 = 5 units/s). Energy overrides it to a flat 6.
    /// </summary>
    void Update()
    {
        rigid.velocity = Vector2.zero;

        ControlKey();

        float speed = data.speed;
        if(data.abilityType == "SPEED UP")
        {
            speed += data.abilityRate;
        }

        if(EnergyEffect)
            speed = 6f;

        switch(state)
        {
            // In NONE the hero can walk but does not shoot or drain the special.
            case STATE.NONE:

                if(IsMove && direct == DIRECTION.NONE)
                {
                    // Pointer mode: Input.mousePosition on the left half of the screen faces the
                    // hero left (Y rotation 180) and moves it left; otherwise it faces and moves
                    // right.
                    if(Input.mousePosition.x < Screen.width / 2)
                    {
                        transform.eulerAngles = Vector3.up * 180;

                        transform.position += speed * Time.deltaTime * Vector3.left;
                    }
                    else
                    {
                        transform.eulerAngles = Vector3.zero;

                        transform.position += speed * Time.deltaTime * Vector3.right;
                    }
                }
                else if(IsMove)
                {
                    if(direct == DIRECTION.LEFT)
                    {
                        transform.eulerAngles = Vector3.up * 180;

                        transform.position += speed * Time.deltaTime * Vector3.left;
                    }
                    else
                    {
                        transform.eulerAngles = Vector3.zero;

                        transform.position += speed * Time.deltaTime * Vector3.right;
                    }
                }

                break;

            case STATE.IDLE:

                if(IsMove && direct == DIRECTION.NONE)
                {
                    if(Input.mousePosition.x < Screen.width / 2)
                    {
                        transform.eulerAngles = Vector3.up * 180;

                        transform.position += speed * Time.deltaTime * Vector3.left;
                    }
                    else
                    {
                        transform.eulerAngles = Vector3.zero;

                        transform.position += speed * Time.deltaTime * Vector3.right;
                    }
                }
                else if(IsMove)
                {
                    if(direct == DIRECTION.LEFT)
                    {
                        transform.eulerAngles = Vector3.up * 180;

                        transform.position += speed * Time.deltaTime * Vector3.left;
                    }
                    else
                    {
                        transform.eulerAngles = Vector3.zero;

                        transform.position += speed * Time.deltaTime * Vector3.right;
                    }

                }

                // The special drains only in IDLE. POISON guns do not drain it, because their
                // special fires once and Shoot ends it in the same frame.
                if(IsSpecial)
                {
                    if(gunData != null && gunData.type != GunData.TYPE.POISON)
                    timeSpecial -= Time.deltaTime;

                    if(timeSpecial <= 0)
                    {
                        IsSpecial = false;
                        laser.SetActive(false);

                        SoundManager.StopSound("lightning_loop");
                    }
                    else if(gunData != null && gunData.type == GunData.TYPE.FIRE)
                    {
                        if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle")
                            || anim.GetCurrentAnimatorStateInfo(0).IsName("run"))
                        {
                            if(!laser.activeInHierarchy)
                            {
                                laser.SetActive(true);

                                SoundManager.PlaySound("lightning_loop");
                            }
                        }
                        else
                        {
                            laser.SetActive(false);

                            SoundManager.StopSound("lightning_loop");
                        }
                    }
                }

                // If the "die" animation is still playing after a return to IDLE, as can happen
                // after Revive, it is replaced with "idle".
                if(anim.GetCurrentAnimatorStateInfo(0).IsName("die"))
                {
                    anim.Play("idle");
                }

                Shoot();

                break;

            // The dash moves the Rigidbody2D position directly. Once dashTime passes 0.2 s, the
            // hero returns to NONE if the dash began from NONE, and to IDLE otherwise.
            case STATE.DASH:

                if(dashDirect == DIRECTION.LEFT)
                {
                    transform.eulerAngles = Vector3.up * 180;

                    rigid.position += dashSpeed * Time.deltaTime * Vector2.left;
                }
                else
                {
                    transform.eulerAngles = Vector3.zero;

                    rigid.position += dashSpeed * Time.deltaTime * Vector2.right;
                }

                dashTime += Time.deltaTime;

                if(dashTime > 0.2f)
                {
                    if(oldState == STATE.NONE)
                        State = STATE.NONE;
                    else
                        State = STATE.IDLE;
                }

                break;
        }

        // Each buff counts down only while it is on. When its timer drops below zero, the property
        // setter turns it off, which also stops that buff's particles.
        if(BulletEffect)
        {
            bulletTime -= Time.deltaTime;
            if(bulletTime < 0)
            {
                BulletEffect = false;
            }
        }

        if(ShieldEffect)
        {
            shieldTime -= Time.deltaTime;
            if(shieldTime < 0)
            {
                ShieldEffect = false;
            }
        }

        if(EnergyEffect)
        {
            energyTime -= Time.deltaTime;
            if(energyTime < 0)
            {
                EnergyEffect = false;
            }
        }
    }

    public ParticleSystem blueBuff;

    public ParticleSystem yellowBuff;

    private float bulletTime = 0;

    private float energyTime = 0;

    private float shieldTime = 0;

    /// <summary>
    /// A timer shared by NormalShoot, NormalThunderShot and RocketShot. The first two count it up
    /// toward fireRate; RocketShot counts it down to zero. The IsSpecial setter resets it to 0.
    /// </summary>
    private float shootTime;

    /// <summary>
    /// Moves the hero from NONE into IDLE, which is the only state in which Update shoots.
    /// </summary>
    public virtual void StartAttack()
    {
        State = STATE.IDLE;
    }

    /// <summary>
    /// The ICE, POISON, ROCKET, THUNDER and PLASMA specials fire once and end the special in the
    /// same frame. FIRE and MELEE have no case, so while they are special no shot is fired here and
    /// the special lasts until timeSpecial runs out or Space is released. For ROCKET, the setter
    /// has just zeroed shootTime, so RocketShot fires at once.
    /// </summary>
    public void Shoot()
    {
        if(isSpecial == false)
        {
            NormalShoot();
        }
        else
        {
            if(gunData != null)
            {
                switch(gunData.type)
                {
                    case GunData.TYPE.ICE:
                        FrezeeShot();
                        IsSpecial = false;
                        break;

                    case GunData.TYPE.POISON:
                        PosionShot();
                        IsSpecial = false;
                        break;

                    case GunData.TYPE.ROCKET:
                        RocketShot();
                        IsSpecial = false;
                        break;

                    case GunData.TYPE.THUNDER:
                        ThunderShot();
                        IsSpecial = false;
                        break;

                    case GunData.TYPE.PLASMA:
                        MissileShot();
                        IsSpecial = false;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Spawns 16 missiles (i runs from 0 to 15 inclusive) at random rotations about Z. Each missile
    /// carries the gun's damage.
    /// </summary>
    public void MissileShot()
    {
        SoundManager.PlaySound("shoot_laser3");

        Transform agun = MyPool.SpawnObj("Bullet", "RedFireMuzzleFlash", shootPoint.position, Quaternion.identity);

        agun.parent = transform;

        for(int i = 0;i <= 15;i++)
        {
            Transform aBull = MyPool.SpawnObj("Bullet", "Missile", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);

            aBull.GetComponent<PlayerBullet>().damage = gunData.damage;

            aBull.eulerAngles += Vector3.forward * UnityEngine.Random.Range(0f, 360f);
        }

        if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            anim.Play("idle", 0, 0);
        }
    }

    /// <summary>
    /// Picks pooled muzzle and bullet names by gun type; PLASMA and any type without a case keep
    /// the red defaults, and THUNDER hands off entirely to NormalThunderShot. LAST STAND at 1
    /// health or less cuts fireRate by abilityRate as a fraction (0.5 × (1 − 0.3) = 0.35), and
    /// Energy then halves it. The leftover time carries into the next cycle, but at most one shot
    /// fires per frame.
    /// </summary>
    public void NormalShoot()
    {
        float fireRate = data.fireRate;

        string muzz = "RedFireMuzzleFlash";
        string buul = "RedFireBullet";

        if(gunData != null)
        {
            switch(gunData.type)
            {
                case GunData.TYPE.FIRE:
                    buul = "YellowFireBullet";
                    break;

                case GunData.TYPE.ICE:
                    muzz = "IceMuzzle";
                    buul = "BlueFireBullet";
                    break;

                case GunData.TYPE.POISON:
                    muzz = "GreenFireMuzzleFlash";
                    buul = "GreenFireBullet";
                    break;

                
                case GunData.TYPE.ROCKET:
                    muzz = "PurpleFireMuzzleFlash";
                    buul = "PurpleFireBullet";
                    break;


                case GunData.TYPE.THUNDER:
                    NormalThunderShot();
                    return;

                case GunData.TYPE.MELEE:
                    muzz = "GreenFireMuzzleFlash";
                    buul = "SawBullet";
                    break;
            }
        }

        if(data.health <= 1 && data.abilityType == "LAST STAND")
        {
            fireRate -= fireRate * data.abilityRate;
        }


        if(EnergyEffect)
            fireRate /= 2;

        if(!BulletEffect)
        {
            shootTime += Time.deltaTime;
            if(shootTime >= fireRate)
            {
                shootTime -= fireRate;

                SoundManager.PlaySound("shoot_laser3");

                Transform agun = MyPool.SpawnObj("Bullet", muzz, shootPoint.position, Quaternion.identity);

                agun.parent = this.transform;

                Transform aBull = MyPool.SpawnObj("Bullet", buul, shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);

                if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
                {
                    anim.Play("idle", 0, 0);
                }
            }
        }
        else
        {
            shootTime += Time.deltaTime;
            if(shootTime >= 0.1f)
            {
                shootTime -= 0.1f;

                SoundManager.PlaySound("shoot_laser3");

                Transform agun = MyPool.SpawnObj("Bullet", muzz, shootPoint.position, Quaternion.identity);

                agun.parent = this.transform;

                Transform aBull = MyPool.SpawnObj("Bullet", buul, shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles += Vector3.forward * UnityEngine.Random.Range(-10f, 10f);

                if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
                {
                    anim.Play("idle", 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Every frame it scans all enemies within 7 units of the shoot point. target ends as the
    /// nearest one. target2 is whichever enemy was the nearest so far when a closer one replaced
    /// it. For example, distances scanned in the order 5, 6, 3 give target 3 and target2 5, while
    /// the order 3, 5 leaves target2 null.
    /// </summary>
    public void NormalThunderShot()
    {
        float fireRate = data.fireRate;

        var enemies = FindObjectsOfType<Enemy>();

        Enemy target = null;
        Enemy target2 = null;

        float dis = 7;
        for(int i = 0;i < enemies.Length; i++)
        {
            float aD = Vector2.Distance(shootPoint.position, enemies[i].transform.position);
            if(aD < dis)
            {
                dis = aD;

                if(target != null)
                {
                    target2 = target;
                }

                target = enemies[i];
            }
        }

        if(EnergyEffect)
            fireRate /= 2;

        if(!BulletEffect)
        {
            shootTime += Time.deltaTime;
            if(shootTime >= fireRate)
            {
                shootTime -= fireRate;

                SoundManager.PlaySound("shoot_laser3");

                Transform agun = MyPool.SpawnObj("Bullet", "LightningMuzzle", shootPoint.position, Quaternion.Euler(90 , 0 , 0));

                agun.parent = this.transform;

                Transform aBull = MyPool.SpawnObj("Bullet", "Lightning", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                aBull.parent = shootPoint;

                // With no enemy in range, the bolt ends 15 units above the shoot point and deals
                // no damage. Otherwise it ends on the target and deals 0.5 damage.
                Vector3 tartPos = shootPoint.position + Vector3.up * 15;

                if(target != null)
                {
                    tartPos = target.transform.position;

                    target.GetDamage(0.5f);

                    MyPool.SpawnObj("Bullet", "LightningMuzzle", tartPos, Quaternion.Euler(90 , 0 , 0));
                }

                aBull.GetComponent<LightningBoltScript>().EndObject.transform.position = tartPos;

                if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
                {
                    anim.Play("idle", 0, 0);
                }
            }
        }
        else
        {
            shootTime += Time.deltaTime;
            if(shootTime >= fireRate)
            {
                shootTime -= fireRate;

                SoundManager.PlaySound("shoot_laser3");

                Transform agun = MyPool.SpawnObj("Bullet", "LightningMuzzle", shootPoint.position, Quaternion.Euler(90 , 0 , 0));

                agun.parent = this.transform;

                Transform aBull = MyPool.SpawnObj("Bullet", "Lightning", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                aBull.parent = shootPoint;

                Vector3 tartPos = shootPoint.position + Vector3.up * 15;

                if(target != null)
                {
                    tartPos = target.transform.position;

                    target.GetDamage(0.5f);

                    MyPool.SpawnObj("Bullet", "LightningMuzzle", tartPos, Quaternion.Euler(90 , 0 , 0));
                }

                aBull.GetComponent<LightningBoltScript>().EndObject.transform.position = tartPos;

                if(target2 != null)
                {
                    aBull = MyPool.SpawnObj("Bullet", "Lightning", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                    aBull.parent = shootPoint;

                    tartPos = target2.transform.position;

                    target2.GetDamage(0.5f);

                    MyPool.SpawnObj("Bullet", "LightningMuzzle", tartPos, Quaternion.Euler(90 , 0 , 0));

                    aBull.GetComponent<LightningBoltScript>().EndObject.transform.position = tartPos;
                }

                if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
                {
                    anim.Play("idle", 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Counts down rather than up. It fires when shootTime reaches zero or below and then adds the
    /// gun's fireRate.
    /// </summary>
    public void RocketShot()
    {
        shootTime -= Time.deltaTime;

        if(shootTime <= 0)
        {
            shootTime += gunData.fireRate;

            SoundManager.PlaySound("shoot2");

            Transform agun = MyPool.SpawnObj("Bullet", "BlueFireMuzzleFlash", shootPoint.position, Quaternion.Euler(90 , -180 , 0));

            agun.parent = this.transform;

            Transform aBull = MyPool.SpawnObj("Bullet", "PurpleBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);

            if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            {
                anim.Play("idle", 0, 0);
            }
        }
    }

    /// <summary>
    /// Fires ultimateLevel + 2 ice bullets, spread 15° apart and centred on 0. For example, 3
    /// bullets go at −15, 0 and 15°, and 4 go at −22.5, −7.5, 7.5 and 22.5°.
    /// </summary>
    public void FrezeeShot()
    {
        SoundManager.PlaySound("shoot4");

        int level = instance.GunData.ultimateLevel;

        int count = (level + 2);
        for(int i = 0;i < count;i++)
        {
            Transform aBull = MyPool.SpawnObj("Bullet", "FrezeeBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);

            float angle = 15 * i - ((count - 1) / 2f) * 15;

            aBull.eulerAngles = Vector3.forward * angle;
        }

        Transform agun = MyPool.SpawnObj("Bullet", "IceMuzzle", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);

        agun.parent = this.transform;

        if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            anim.Play("idle", 0, 0);
        }
    }

    /// <summary>
    /// The rockets are spawned by the RocketSpawn coroutine, so some of them appear over the
    /// following tenths of a second.
    /// </summary>
    public void PosionShot()
    {
        Transform agun = MyPool.SpawnObj("Bullet", "BlueFireMuzzleFlash", shootPoint.position, Quaternion.Euler(90 , -180 , 0));

        agun.parent = this.transform;

        StartCoroutine(RocketSpawn());

        if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            anim.Play("idle", 0, 0);
        }
    }

    /// <summary>
    /// Chains lightning. Level 1 reaches up to 3 enemies, level 2 up to 5, level 3 up to 7, and any
    /// other level up to 10. Each hop greedily takes the nearest active enemy: the first is
    /// measured from the shoot point, later ones from the last enemy picked. Each picked enemy is
    /// removed from the candidates, so none is hit twice.
    /// </summary>
    public void ThunderShot()
    {
        int level = instance.GunData.ultimateLevel;

        Enemy[] enemies = FindObjectsOfType<Enemy>();

        List<Enemy> allEnemy = new List<Enemy>(enemies);

        List<Enemy> listFind = new List<Enemy>();

        int maxTargets = 3;
        switch(level)
        {
            case 1:
                maxTargets = 3;
                break;

            case 2:
                maxTargets = 5;
                break;

            case 3:
                maxTargets = 7;
                break;

            default:
                maxTargets = 10;
                break;
        }

        for(int i = 0;i < maxTargets; i++)
        {
            // Only enemies strictly closer than 100 units can be picked. If no enemy qualifies,
            // that hop adds nothing, and the remaining hops behave the same way.
            float aDis = 100;
            float newDis = 100;
            Enemy target = null;
            for(int j = 0;j < allEnemy.Count;j++)
            {
                if(allEnemy[j].gameObject.activeInHierarchy)
                {
                    if(listFind.Count == 0)
                    {
                        newDis = Vector2.Distance(shootPoint.position, allEnemy[j].transform.position);
                    }
                    else
                    {
                        newDis = Vector2.Distance(listFind[listFind.Count-1].transform.position, allEnemy[j].transform.position);
                    }

                    if(newDis < aDis)
                    {
                        aDis = newDis;

                        target = allEnemy[j];
                    }
                }
            }

            if(target != null)
            {
                listFind.Add(target);
                allEnemy.Remove(target);
            }
        }

        // The first bolt runs from the shoot point to the first enemy, and each later bolt runs
        // from the previous enemy to the next. Every enemy in the chain takes the gun's full
        // damage.
        for(int i = 0; i < listFind.Count; i++)
        {
            Transform lightN = MyPool.SpawnObj("Bullet", "LightningUl");
            if(i == 0)
            {
                lightN.position = shootPoint.position;
                lightN.GetComponent<LightningBoltScript>().EndObject.transform.position = listFind[0].transform.position;
            }
            else
            {
                lightN.position = listFind[i-1].transform.position;
                lightN.GetComponent<LightningBoltScript>().EndObject.transform.position = listFind[i].transform.position;
            }

            listFind[i].GetDamage(gunData.damage);
        }
    }

    /// <summary>
    /// In the scene named "Tut", three homing rockets fire 0.1 s apart at 20, 0 and −20°.
    /// Elsewhere, level 1 fires one straight rocket, and level 2 fires two at once at ±10°. Every
    /// other level fires the three-rocket sequence, which homes only at level 4 or above. Each
    /// EnemyFind is added only if missing, so a rocket never carries two.
    /// </summary>
    private IEnumerator RocketSpawn()
    {
        if(Application.loadedLevelName == "Tut")
        {
            Transform aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
            aBull.eulerAngles = Vector3.forward * 20;
            SoundManager.PlaySound("shoot3");

            if(aBull.GetComponent<EnemyFind>() == null)
            {
                aBull.gameObject.AddComponent<EnemyFind>();
            }

            yield return new WaitForSeconds(0.1f);
            aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
            if(aBull.GetComponent<EnemyFind>() == null)
            {
                aBull.gameObject.AddComponent<EnemyFind>();
            }
            SoundManager.PlaySound("shoot3");

            yield return new WaitForSeconds(0.1f);
            aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
            if(aBull.GetComponent<EnemyFind>() == null)
            {
                aBull.gameObject.AddComponent<EnemyFind>();
            }
            SoundManager.PlaySound("shoot3");

            aBull.eulerAngles = Vector3.forward * -20;
            yield return new WaitForSeconds(0.1f);


        }
        else
        {
            int level = instance.GunData.ultimateLevel;

            if(level == 1)
            {
                Transform aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                SoundManager.PlaySound("shoot3");
            }
            else if(level == 2)
            {
                Transform aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles = Vector3.forward * 10;

                aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles = Vector3.forward * -10;
                SoundManager.PlaySound("shoot3");
            }
            else
            {
                Transform aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles = Vector3.forward * 20;
                SoundManager.PlaySound("shoot3");

                if(level >= 4 && aBull.GetComponent<EnemyFind>() == null)
                {
                    aBull.gameObject.AddComponent<EnemyFind>();
                }

                yield return new WaitForSeconds(0.1f);
                aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                if(level >= 4 && aBull.GetComponent<EnemyFind>() == null)
                {
                    aBull.gameObject.AddComponent<EnemyFind>();
                }
                SoundManager.PlaySound("shoot3");

                yield return new WaitForSeconds(0.1f);
                aBull = MyPool.SpawnObj("Bullet", "RocketBullet", shootPoint.position - Vector3.up * 0.1f, Quaternion.identity);
                if(level >= 4 && aBull.GetComponent<EnemyFind>() == null)
                {
                    aBull.gameObject.AddComponent<EnemyFind>();
                }
                SoundManager.PlaySound("shoot3");

                aBull.eulerAngles = Vector3.forward * -20;
                yield return new WaitForSeconds(0.1f);


            }
        }

        yield return null;
    }

    /// <summary>
    /// Hits are ignored after victory or death. EVADE ATTACK misses with probability abilityRate:
    /// with a rate of 0.25, the ints 0 to 2499 out of 0 to 9999 miss, which is 25%. Invulnerability
    /// and dashing also block the hit. Any hit that gets through starts one second of
    /// invulnerability, including one the shield absorbs.
    /// </summary>
    public void GetDamage()
    {
        if(State == STATE.VICTORY || state == STATE.DIE) return;

        if(data.abilityType == "EVADE ATTACK" && UnityEngine.Random.Range(0, 10000) < 10000 * data.abilityRate)
        {
            PoolText.instance.SpawnTextNoti(transform.position + Vector3.up * 1, "Miss", Color.white);
            return;
        }

        if(!isInvu && State != STATE.DASH)
        {
            // Health is taken first. If a shield is up it absorbs the hit and the health is given
            // back, so the death check only runs when there is no shield.
            data.health--;

            isInvu = true;

            Invoke("CancelInvu", 1);

            if(IsShield)
            {
                IsShield = false;

                data.health++;
            }
            else if(data.health <= 0)
            {
                anim.CrossFade("die", 1);

                State = STATE.DIE;

                Combo.instance.StopCombo();

                ShakeCamera.instance.DoShake();

                hitCount++;
            }
            else
            {
                anim.Play("hit");

                if(danger == null)
                    danger = GameObject.Find("danger").GetComponent<Animator>();

                danger.Play("danger");

                SoundManager.PlaySound("hero_damage");

                State = STATE.DAMAGE;
                unTouch = false;

                Combo.instance.StopCombo();

                ShakeCamera.instance.DoShakeSmall();

                hitCount++;

                if(data.health == 1 && data.abilityType == "LAST STAND")
                {
                    PoolText.instance.SpawnTextNoti(transform.position + Vector3.up * 1, "Last stand activated", new Color32(0, 255, 223, 255));
                }
            }

            // The shield countdown restarts after each hit that gets through, but only when Start
            // began one, which requires an armor level above zero.
            if(coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = CreateShield();
                StartCoroutine(coroutine);
            }
        }
    }

    /// <summary>
    /// Kills the hero outright, bypassing the shield, evasion and the dash check; only
    /// invulnerability blocks it.
    /// </summary>
    public void SuddenDeath()
    {
        if(!isInvu)
        {
            data.health = 0;

            anim.CrossFade("die", 1);

            State = STATE.DIE;

            Combo.instance.StopCombo();
        }
    }

    private bool isInvu;

    private void CancelInvu()
    {
        isInvu = false;
    }

    /// <summary>
    /// Adds a heart only while health is 5 or less, so health tops out at 6. For example, 5 becomes
    /// 6, and 6 stays 6.
    /// </summary>
    public void AddHeart()
    {
        if(data.health <= 5)
        {
            data.health += 1;
        }
    }

    /// <summary>
    /// Undoes the DIE setup: health is set to 1, one second of invulnerability starts, the state
    /// goes to IDLE, and the physics, collider and touch checker are restored.
    /// </summary>
    public void Revive()
    {
        data.health = 1;

        anim.Play("idle");

        isInvu = true;

        Invoke("CancelInvu", 1);

        State = STATE.IDLE;

        rigid.isKinematic = false;

        rigid.velocity = Vector2.zero;

        GetComponent<Collider2D>().enabled = true;

        if(checkTouch != null)
        checkTouch.SetActive(true);
    }

    /// <summary>
    /// The special is ended before switching to VICTORY, because once in VICTORY the State setter
    /// ignores every later assignment. magnet1 is then switched on.
    /// </summary>
    public void OnVictory()
    {
        IsSpecial = false;

        State = STATE.VICTORY;

        anim.Play("victory");

        magnet1.SetActive(true);
    }
}
