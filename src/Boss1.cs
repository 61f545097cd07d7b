/*
 * Boss that rises to y 1 over 2 s and then follows random 8-point iTween paths without end. From
 * IDLE it waits timeCount seconds, then moves to the next attack in the cycle ATTACK, ATTACk1,
 * ATTACK2, then ATTACK again. The State setter runs OnChangeState, which sets each attack's
 * duration, animation and laser start point. ATTACK spreads Boss1Bullet shots while the "Open"
 * animation plays and aims a shot at the player every second. The laser states sweep a laser point
 * and aim a shot every 0.3 s. Separately, every 10 to 15 s it spawns minions through the
 * GameManager gates, chosen by remaining heart. Laser objects are switched on and off by animation
 * events relayed through Boss1Event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss1 : Enemy
{
    public SpriteRenderer attackHint;
    public Transform attackPoint1;
    public Transform attackPoint2;
    public Transform attackPoint3;
    float timeCount;

    public enum STATE
    {
        NONE,
        IDLE,
        ATTACK,
        ATTACk1,
        ATTACK2,
        DIE
    }

    STATE state;
    /// <summary>
    /// Remembers the last attack used. It starts at IDLE, so the first increment by enum order
    /// gives ATTACK.
    /// </summary>
    STATE stateAttack = STATE.IDLE;
    /// <summary>
    /// OnChangeState runs only when the value actually changes. Lines that write the state field
    /// directly skip it, such as the rise callback setting IDLE, whose case does nothing anyway.
    /// </summary>
    public STATE State
    {
        get { return state; }
        set
        {
            if (state != value)
            {
                state = value;
                OnChangeState();
            }
        }
    }
    float shootingTime;
    float timeAttack;      
    /// <summary>
    /// Set only here and not in Init, so the first wave comes 10 s after the object is created.
    /// </summary>
    float timeSpawn=10;
    public GameObject laserLeft;
    public GameObject laserPointLeft;
    public GameObject laserRight;
    public GameObject laserPointRight;
    public override void Init(SIZE pSize, DIRECTION pDirect)
    {
        base.Init(pSize, pDirect);
        velocity = 1.5f;
        State = STATE.NONE;
        if (anim != null)
        {
            anim.Play("Close");
        }

        LeanTween.moveY(gameObject, 1, 2).
            setOnComplete(() =>
            {
                ActiveMove();
                GetComponent<Collider2D>().enabled = true;
                state = STATE.IDLE;
                // The first attack starts 3 s after the rise finishes.
                timeCount = 3;
                RandomMove();
            });
        model.eulerAngles = Vector3.zero;

        frezeeTime = 0.5f;

        BossHealthBar.instance.Init(this);
    }

    public void RandomMove()
    {
        Vector3[] path = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            // Each point has x in -5..5 and y in 0.4..1.7. Point 0 is then replaced with the
            // current position so the path starts where the boss already is.
            path[i] = new Vector3(Random.Range(-5f, 5f),Random.Range(0.4f,1.7f));
        }
        path[0] = transform.position;
        // Each path takes 25 s at constant speed. Its oncomplete calls RandomMove again, so a new
        // path begins every 25 s.
        iTween.MoveTo(gameObject,
            iTween.Hash("path", path, "time", 25, "oncomplete", "RandomMove", "easetype", iTween.EaseType.linear));
    }

    public override void ActiveMove()
    {
    }

    public override void AI()
    {
        base.AI();
        if (State == STATE.IDLE)
        {
            timeCount -= Time.deltaTime;
            if (timeCount <= 0)
            {
                // Wraps ATTACK2 back to ATTACK. Otherwise the enum increment gives ATTACK to
                // ATTACk1 and ATTACk1 to ATTACK2.
                if (stateAttack == STATE.ATTACK2) stateAttack = STATE.ATTACK;
                else stateAttack++;
                State = stateAttack;
            }
        }
        else if (state == STATE.ATTACK)
        {
            timeCount -= Time.deltaTime;
            if (timeCount <= 0)
            {
                // When ATTACK's 10 s run out, the boss plays Closing and rests for 1 s in IDLE.
                State = STATE.IDLE;
                anim.Play("Closing");
                timeCount = 1;
            }
            // Spread bullets only come out while the animator is in the "Open" state, so none are
            // fired during Opening or Closing.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Open"))
            {
                shootingTime -= Time.deltaTime;

                if (shootingTime <= 0)
                {
                    // Adding 0.3 instead of resetting keeps leftover time, so the average rate
                    // stays at one shot per 0.3 s.
                    shootingTime += 0.3f;
                    Transform p1 = MyPool.SpawnObj("Bullet", "Boss1Bullet", attackPoint1.position, Quaternion.identity);
                    p1.GetComponent<Boss1Bullet>().Init(SIZE.SMALL, DIRECTION.NONE);
                }
            }
        }
        else if (state == STATE.ATTACk1)
        {
            timeCount -= Time.deltaTime;
            if (timeCount <= 0)
            {
                State = STATE.IDLE;
                timeCount = 1;
            }
            // The left laser point moves right at 4 units per second from x -5. Over ATTACk1's 3 s
            // it reaches x 7. ATTACK2 mirrors this, going from 5 to -7.
            laserPointLeft.transform.localPosition += Vector3.right * Time.deltaTime * 4;
        }
        else if (state == STATE.ATTACK2)
        {
            timeCount -= Time.deltaTime;
            if (timeCount <= 0)
            {
                State = STATE.IDLE;
                timeCount = 1;
            }
            laserPointRight.transform.localPosition -= Vector3.right * Time.deltaTime * 4;
        }

        if (state == STATE.ATTACk1 || state == STATE.ATTACK2)
        {
            // The timer keeps its remainder, so one aimed shot comes every 0.3 s over time, at
            // most one per frame. The angle also removes the boss's own z rotation.
            timeAttack += Time.deltaTime;
            if (timeAttack > 0.3f)
            {
                timeAttack -= 0.3f;
                Transform p1 = MyPool.SpawnObj("Bullet", "EnemyBul3", attackPoint1.position, Quaternion.identity);
                p1.GetComponent<EnemyBullet>().velocity = 6;
                float angel = Constant.GetAngel(attackPoint1.position, PlayerController.instance.transform.position) - 90 - transform.eulerAngles.z;
                p1.eulerAngles = Vector3.forward * angel;
            }
        }
        else if (state == STATE.ATTACK)
        {
            timeAttack += Time.deltaTime;
            // Same carry-over timer as the laser states, but with a 1 s interval during ATTACK.
            if (timeAttack > 1)
            {
                timeAttack--;
                Transform p1 = MyPool.SpawnObj("Bullet", "EnemyBul3", attackPoint1.position, Quaternion.identity);
                p1.GetComponent<EnemyBullet>().velocity = 6;
                float angel = Constant.GetAngel(attackPoint1.position, PlayerController.instance.transform.position) - 90 - transform.eulerAngles.z;
                p1.eulerAngles = Vector3.forward * angel;
            }
        }

        timeSpawn -= Time.deltaTime;
        // Above 200 heart, the wave is small NORMAL enemies from the left and right gates, and the
        // next wave comes after 15 s. Above 100 up to 200, it is medium BUGs on both sides plus a
        // NORMAL from the centre. At 100 or less, WORMs replace the BUGs. Both of the lower tiers
        // repeat every 10 s.
        if (timeSpawn < 0)
        {
            if (heart > 200)
            {
                GameManager.instance.gateLeft.Add(TYPE.NORMAL, SIZE.SMALL, DIRECTION.LEFT, 1, 0.5f);
                GameManager.instance.gateLeft.Init();
                GameManager.instance.gateRight.Add(TYPE.NORMAL, SIZE.SMALL, DIRECTION.RIGHT, 1, 0.5f);
                GameManager.instance.gateRight.Init();
                timeSpawn += 15;
            }
            else if (heart > 100)
            {
                GameManager.instance.gateLeft.Add(TYPE.BUG, SIZE.MEDIUM, DIRECTION.LEFT, 1, 0.5f);
                GameManager.instance.gateLeft.Init();
                GameManager.instance.gateRight.Add(TYPE.BUG, SIZE.MEDIUM, DIRECTION.RIGHT, 1, 0.5f);
                GameManager.instance.gateRight.Init();
                GameManager.instance.gateCenter.Add(TYPE.NORMAL, SIZE.MEDIUM, DIRECTION.RIGHT, 1, 0.5f);
                GameManager.instance.gateCenter.Init();
                timeSpawn += 10;
            }
            else
            {
                GameManager.instance.gateLeft.Add(TYPE.WORM, SIZE.MEDIUM, DIRECTION.LEFT, 1, 0.5f);
                GameManager.instance.gateLeft.Init();
                GameManager.instance.gateRight.Add(TYPE.WORM, SIZE.MEDIUM, DIRECTION.RIGHT, 1, 0.5f);
                GameManager.instance.gateRight.Init();
                GameManager.instance.gateCenter.Add(TYPE.NORMAL, SIZE.MEDIUM, DIRECTION.RIGHT, 1, 0.5f);
                GameManager.instance.gateCenter.Init();
                timeSpawn += 10;
            }
        }
    }

    

    /// <summary>
    /// Sets up the attack just entered. IDLE needs nothing here, because its callers set timeCount
    /// themselves.
    /// </summary>
    void OnChangeState()
    {
        switch (state)
        {
            case STATE.ATTACK:
                timeCount = 10;
                anim.Play("Opening");
                break;
            case STATE.IDLE:
                break;
            case STATE.ATTACk1:
                timeCount = 3;
                anim.Play("LaserLeft");
                // Resets each laser point to its sweep start, so every laser attack covers the
                // same range.
                laserPointLeft.transform.localPosition = new Vector3(-5,-6);
                break;
            case STATE.ATTACK2:
                timeCount = 3;
                anim.Play("LaserRight");
                laserPointRight.transform.localPosition = new Vector3(5, -6);
                break;
        }
    }

    public override void OnDeath()
    {
        base.OnDeath();
    }

    public void StartLaserLeft()
    {
        laserLeft.SetActive(true);
    }
    public void StartLaserRight()
    {
        laserRight.SetActive(true);
    }
    public void EndLaserLeft()
    {
        laserLeft.SetActive(false);
    }

    public void EndLaserRight()
    {
        laserRight.SetActive(false);
    }

    LTDescr des;
    protected override void OnGetDamage()
    {
        base.OnGetDamage();
        ChangeColor();
    }

    void ChangeColor()
    {
        // Cancelling the previous red tween lets a new hit restart the flash. The white fade-back
        // tween is not tracked or cancelled.
        if (des != null)
        {
            LeanTween.cancel(des.id);
        }
        des = LeanTween.color(model.gameObject, Color.red,0.1f).setOnComplete(()=>{
            LeanTween.color(model.gameObject, Color.white,0.1f);
        });
    }

    public override void SpawnMoney()
    {
        // Integer division, so for example a value of 100 drops 6 coins. Each coin is worth 10 to
        // 19, because Random.Range with ints excludes the maximum.
        int coinCount = value / 15;
        for (int i = 0; i < coinCount; i++)
        {
            Transform p1 = MyPool.SpawnObj("Enemy", "Coin", transform.position, Quaternion.identity);
            p1.GetComponent<CoinController>().Init(Random.Range(10, 20));
        }
    }
}
