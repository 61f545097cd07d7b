using UnityEngine;

/// <summary>
/// Hero bullet: flies along its local up, damages the first "enemy" it touches and goes back to pool "Bullet", as it
/// does at the top and side walls or after lifeTime.
/// </summary>
public class PlayerBullet : MonoBehaviour
{
	public float damage = 1f;
	public float velocity = 15f;
	public float lifeTime = 3f;

	void OnEnable()
	{
		CancelInvoke("Deactive");
		Invoke("Deactive", lifeTime);
	}

	void Update()
	{
		transform.position += transform.up * Time.deltaTime * velocity;
	}

	protected virtual void OnTriggerEnter2D(Collider2D col)
	{
		if (!gameObject.activeInHierarchy)
			return;
		if (col.tag == "enemy")
		{
			Enemy aEnemy = col.GetComponent<Enemy>();
			if (aEnemy != null)
				TakeDamage(aEnemy);
			Deactive();
		}
		else if (col.tag == "up" || col.tag == "left" || col.tag == "right")
		{
			Deactive();
		}
	}

	public virtual void TakeDamage(Enemy aEnemy)
	{
		aEnemy.GetDamage(damage);
	}

	protected void Deactive()
	{
		if (gameObject.activeInHierarchy)
			MyPool.DespawnObj("Bullet", transform);
	}
}
