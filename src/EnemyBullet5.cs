/*
 * Bullet that falls at 2 units per second and drifts 1 unit per second toward the player's x
 * position, with no drift once aligned.
 */
using UnityEngine;

public class EnemyBullet5 : EnemyBullet {

    public override void Moving() {
        this.transform.position += Vector3.down * 2f * Time.deltaTime;
        if (PlayerController.instance.transform.position.x < this.transform.position.x) {
            this.transform.position += Vector3.left * 1f * Time.deltaTime;
        }
        else if (PlayerController.instance.transform.position.x > this.transform.position.x) {
            this.transform.position += Vector3.right * 1f * Time.deltaTime;
        }
    }
}
