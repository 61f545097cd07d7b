/*
 * Homing steering: while its timer lasts, the object turns its z rotation toward the nearest
 * active Enemy at rotation degrees per second. It keeps one target until that target goes
 * inactive, then scans again.
 */
using UnityEngine;

public class EnemyFind : MonoBehaviour {

    private Enemy target;

    public float rotation = 180f;

    public float timeTrace = -1f;

    private float timeCount = -1f;

    void OnEnable() {
        // A timeTrace of -1 means no limit was set, so homing lasts 100 seconds.
        if (timeTrace != -1f) {
            timeCount = timeTrace;
        }
        else {
            timeCount = 100f;
        }
    }

	void Update () {
        if (timeCount > 0) {
            timeCount -= Time.deltaTime;
            FindEnemy();
            if (target != null && target.gameObject.activeInHierarchy) {
                // Subtracting 90 aims the object's up axis, which is the way it moves, at the
                // target. Wrapping to -180..180 makes it turn the short way: an error of 200
                // becomes -160, a clockwise turn.
                float angle = Constant.GetAngel(this.transform.position, target.transform.position) - 90f - this.transform.eulerAngles.z;
                if (angle < -180f)
                    angle += 360f;
                if (angle > 180f)
                    angle -= 360f;
                if (angle > 0) {
                    this.transform.eulerAngles += Vector3.forward * Time.deltaTime * rotation;
                }
                else if (angle < 0) {
                    this.transform.eulerAngles -= Vector3.forward * Time.deltaTime * rotation;
                }
            }
        }
	}

    void FindEnemy() {
        if (target == null ||  !target.gameObject.activeInHierarchy) {
            var enemys = GameObject.FindObjectsOfType<Enemy>();
            // Enemies 1000 or more units away are never chosen.
            float minDistance = 1000;
            for (int i = 0; i < enemys.Length; i++) {
                float dis = Vector2.Distance(this.transform.position, enemys[i].transform.position);
                if (dis < minDistance) {
                    minDistance = dis;
                    target = enemys[i];
                }
            }
        }
    }
}
