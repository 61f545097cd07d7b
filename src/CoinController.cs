using UnityEngine;

/// <summary>
/// A dropped coin worth value: pops up, falls, is pulled by the hero's magnet and is earned when the hero touches it.
/// </summary>
public class CoinController : MonoBehaviour
{
	public int value;
	public float speed = 8f;
	Rigidbody2D rigid;
	Transform magnet;

	public void Init(int pValue)
	{
		value = pValue;
		magnet = null;
		rigid = GetComponent<Rigidbody2D>();
		rigid.velocity = new Vector2(Random.Range(-2f, 2f), Random.Range(3f, 6f));
	}

	void Update()
	{
		if (magnet != null && magnet.gameObject.activeInHierarchy)
			rigid.velocity = (magnet.position - transform.position).normalized * speed;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		PlayerController player = PlayerController.instance;
		if (col.tag == "Player")
			Collect(player);
		else if (player != null && (col.gameObject == player.magnet || col.gameObject == player.magnet1))
			magnet = col.transform;
	}

	void Collect(PlayerController player)
	{
		if (!gameObject.activeSelf)
			return;
		int coin = value;
		// DOUBLE COIN: a chance of abilityRate to earn the coin twice.
		if (player != null && player.Data.abilityType == "DOUBLE COIN" && Random.value < player.Data.abilityRate)
			coin *= 2;
		CoinManager.instance.EarnedCoin += coin;
		ButtonMission.COIN_COUNT += coin;
		if (ButtonMission.CheckDone(ButtonMission.MISSION_TYPE.COIN))
			MissionPopup.instance.ShowMission(ButtonMission.MISSION_TYPE.COIN);
		PoolText.instance.SpawnText(transform.position, "+" + coin, Color.yellow);
		MyPool.DespawnObj("Enemy", transform);
	}
}
