/*
 * Drives the player preview on a menu panel: it shows the equipped gun, fires it automatically on
 * a timer while the animator sits in the idle state, and returns the panel to full size after it
 * has been shrunk for a while. Update is the loop: it counts fireRate down in idle and calls
 * StartFire, which spawns pooled bullets or switches on the laser according to gunType. OnFire
 * restarts both timers and the idle animation, and the static instance lets other panels tween
 * this object and its three effects.
 */
using UnityEngine;
using System.Collections;

public class PanelPlayer : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the latest instance; PanelTop reaches the player, gun sprites and effects
    /// through it.
    /// </summary>
    public static PanelPlayer instance = null;
    public ParticleSystem upgradeEff;
    public ParticleSystem redEff;
    public ParticleSystem normalEff;
    public GameObject player;
    public SpriteRenderer gun;
    public Sprite gunDefault;
    public Sprite[] guns;
    /// <summary>
    /// MAX means no gun is equipped: OnFire then only resets the timers, and StartFire falls to the
    /// default case.
    /// </summary>
    public GunData.TYPE gunType = GunData.TYPE.MAX;
    public Animator anim;
    public Transform shootPoint;
    public Camera cam;
    /// <summary>
    /// Seconds spent at half scale; once past 3 the panel tweens back to full size.
    /// </summary>
    float timeCount;
    /// <summary>
    /// Countdown to the next shot while idle; each gun case resets it to its own period except
    /// FIRE, so in that case StartFire runs on every idle frame.
    /// </summary>
    float fireRate;
    public GameObject laser;

    void Awake() {
        instance = this;
    }

    public void OnPlayClick() {
        Application.LoadLevel("map1");
    }
    public void OnHomeClick() {
        Application.LoadLevel("MapSelect");
    }
    public void OnFire() {
        // Zeroing timeCount postpones the return to full size by another 3 seconds, and 0.2 is the
        // delay before the first shot once idle.
        timeCount = 0;
        fireRate = 0.2f;
        if (gunType != GunData.TYPE.MAX) {
            // Any gun other than FIRE hides the laser at once; FIRE leaves it, since StartFire
            // turns it on again.
            if (gunType != GunData.TYPE.FIRE) {
                laser.SetActive(false);
            }
          
            // When idle is already playing it is restarted from time 0, so the animation restarts
            // along with the shot countdown.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("idle")) {
                anim.Play("idle");
            }
            else {
                anim.Play("idle", 0, 0);
            }
        }
        
    }
    void Update() {
        if (transform.localScale.x == 0.5f) {
            timeCount += Time.deltaTime;
            if (timeCount > 3) {
                LeanTween.moveLocal(instance.gameObject, Vector3.right * 38, 0.5f);
                LeanTween.scale(instance.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
                // The factor is relative to the current size. With startSize 0.95, factor = 2, which
                // brings startSize back to 1.9.
                float factor = 1.9f / instance.normalEff.startSize;
                instance.normalEff.Scale(factor, 0.5f);
                instance.upgradeEff.Scale(factor, 0.5f);
                instance.redEff.Scale(factor, 0.5f);
                timeCount = 0;
            }
        }
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle")) {
            fireRate -= Time.deltaTime;
            if (fireRate <= 0) {
                StartFire();
                
            }
        }
        else {
            laser.SetActive(false);
        }
        // At any scale other than 0.5 the laser is hidden and the animator is pushed to
        // "dungmotcho", unless it or "update" is already playing.
        if (transform.localScale.x != 0.5f) {
            laser.SetActive(false);
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("dungmotcho")) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("update")) {
                    anim.Play("dungmotcho");
                }
            }
        }
    }
    void StartFire() {
       // Projects the shoot point through cam to the screen and back through the main camera, so
       // bullets spawn where the gun appears in main-camera world space, with z flattened to 0.
       Vector3 pos = cam.WorldToScreenPoint(shootPoint.position);
       pos = Camera.main.ScreenToWorldPoint(pos);
       pos.z = 0;
        switch (gunType) {
            case GunData.TYPE.ICE:
                fireRate = 0.3f;
                Transform muzz = MyPool.SpawnObj( "Bullet", "BlueFireMuzzleFlash", pos, Quaternion.Euler(90,-180,0));
                muzz.parent = transform;
                // Five bullets fan out at 30, 15, 0, -15 and -30 degrees about z; the third keeps
                // the identity rotation it was spawned with.
                Transform aBull = MyPool.SpawnObj("Bullet", "FrezeeBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles = Vector3.forward * 30;

                aBull = MyPool.SpawnObj("Bullet", "FrezeeBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles = Vector3.forward * 15;
                aBull = MyPool.SpawnObj("Bullet", "FrezeeBullet", pos - Vector3.up * 0.1f, Quaternion.identity);

                aBull = MyPool.SpawnObj("Bullet", "FrezeeBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles = Vector3.forward * -15;

                aBull = MyPool.SpawnObj("Bullet", "FrezeeBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
                aBull.eulerAngles = Vector3.forward * -30;

                break;
            case GunData.TYPE.ROCKET:
                fireRate = 0.3f;
                muzz = MyPool.SpawnObj("Bullet", "BlueFireMuzzleFlash", pos, Quaternion.Euler(90, -180, 0));
                muzz.parent = transform;
                aBull = MyPool.SpawnObj("Bullet", "PurpleBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
                
                
                break;
            case GunData.TYPE.POISON:
                fireRate = 0.5f;
                muzz = MyPool.SpawnObj("Bullet", "BlueFireMuzzleFlash", pos, Quaternion.Euler(90, -180, 0));
                // RocketSpawn adds three bullets at 20, 0 and -20 degrees, 0.1 seconds apart, all
                // from the position taken when it starts, well inside the 0.5 second period.
                StartCoroutine(RocketSpawn());
               
                break;
            case GunData.TYPE.FIRE:
                
                laser.SetActive(true);
                break;
            default:
                break;
        }
    }

    IEnumerator RocketSpawn() {
        Vector3 pos = cam.WorldToScreenPoint(shootPoint.position);
        pos = Camera.main.ScreenToWorldPoint(pos);
        pos.z = 0;
        Transform aBull = MyPool.SpawnObj("Bullet", "RocketBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
        aBull.eulerAngles = Vector3.forward * 20;
        yield return new WaitForSeconds(0.1f);
        aBull = MyPool.SpawnObj("Bullet", "RocketBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        aBull = MyPool.SpawnObj("Bullet", "RocketBullet", pos - Vector3.up * 0.1f, Quaternion.identity);
        aBull.eulerAngles = Vector3.forward * -20;
        yield return new WaitForSeconds(0.1f);

    }
}
