/*
 * Enemy projectile that moves each frame along its local up axis at velocity. On touching any
 * trigger not tagged "up", "left" or "right", it spawns its optional effect, plays its optional
 * sound, returns to the "Bullet" pool, and damages the player if that is what it hit.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {


    public string effect;

    public string sound;

    public float damage;

    public float velocity;

    void Start() {
        // Start sets damage to 1 whatever the inspector holds.
        damage = 1f;
    }
    void Update() {
        Moving();
    }

    public virtual void Moving() {
        this.transform.position += this.transform.up * Time.deltaTime * velocity;
    }

    void Deactive() {
        if (this.gameObject.activeInHierarchy) {
            if (effect != string.Empty) {
                MyPool.SpawnObj("Bullet", this.effect, this.transform.position, Quaternion.identity);
            }
            if (sound != string.Empty) {
                SoundManager.PlaySound(sound);
            }
            MyPool.DespawnObj("Bullet", this.transform);
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "up" || col.tag =="left" || col.tag=="right") {
            return;
        }
        Deactive();
        if (col.tag == "Player") {
            PlayerController.instance.GetDamage();
        }
    }
}
