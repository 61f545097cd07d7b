/*
 * Player bullet variant that reacts only to "enemy" tagged triggers: it applies TakeDamage to
 * their Enemy component, then deactivates.
 */
using UnityEngine;

public class EneryBullet : PlayerBullet {

    protected override void OnTriggerEnter2D(Collider2D col) {
        if(col.tag == "enemy") {
            TakeDamage(col.GetComponent<Enemy>());
            Deactive();
        }
    }
}
