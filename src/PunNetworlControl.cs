using UnityEngine;

/// <summary>
/// Owns the online match from the Multi lobby into Multi1: swaps hero and gun with the other player, loads Multi1
/// once both know each other, and carries the match's RPCs. Destroyed by PlayerSpawn when Multi1 ends.
/// </summary>
public class PunNetworlControl : MonoBehaviour
{
	public static PunNetworlControl instance;
	// The other player's hearts.
	public static float playerHeart;
	public PhotonView punView;
	public bool playerReady;
	public bool otherPlayerReady;
	// The other player's hero (PlayerData.TYPE) and gun (GunData.TYPE, -1 none).
	public int playerType;
	public int gunType = -1;
	bool infoSent;

	void Awake()
	{
		if (instance != null && instance != this)
			Destroy(instance.gameObject);
		instance = this;
		DontDestroyOnLoad(gameObject);
		if (punView == null)
			punView = GetComponent<PhotonView>();
	}

	void OnJoinedRoom()
	{
		playerReady = otherPlayerReady = infoSent = false;
		// The second player in speaks first; the first one answers.
		if (PhotonNetwork.playerList.Length > 1)
			SendMyInfo();
	}

	void SendMyInfo()
	{
		infoSent = true;
		punView.RPC("SendInfo", PhotonTargets.Others, PlayerData.GetIndex(), GunData.GetIndex());
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		// Left mid-match: the one who stays wins.
		if (GameManager.instance != null && GameManager.instance.IsStart)
			GameManager.instance.OnVictory();
	}

	// Sends an enemy to the other player; its icon stays by their avatar until they kill it.
	public void SendEnemy(Enemy.TYPE type)
	{
		punView.RPC("SpawnEnemy", PhotonTargets.Others, (int)type);
		if (type != Enemy.TYPE.ITEM_BULLET)
			PlayerSpawn.instance.AddBugIcon(type, type.ToString().ToLower());
		PlayerSpawn.instance.EnemyChat();
	}

	[PunRPC]
	void SendInfo(int hero, int gun)
	{
		playerType = hero;
		gunType = gun;
		if (!infoSent)
			SendMyInfo();
		// The online stage is world 1 stage 10.
		MapDetail.selectedMap = 0;
		MapDetail.selectedLevel = 10;
		Application.LoadLevel("Multi1");
	}

	[PunRPC]
	void Ready()
	{
		otherPlayerReady = true;
	}

	[PunRPC]
	void StartWave()
	{
		GameStart.instance.StartCount();
	}

	[PunRPC]
	void SendPlayerHeart(float heart)
	{
		playerHeart = heart;
		if (PlayerSpawn.instance != null)
			PlayerSpawn.instance.UpdateHeart();
	}

	[PunRPC]
	void OnVictory()
	{
		if (GameManager.instance.IsStart)
			GameManager.instance.OnVictory();
	}

	[PunRPC]
	void OnGameOver()
	{
		if (GameManager.instance.IsStart)
			GameManager.instance.OnGameOver();
	}

	[PunRPC]
	void SpawnEnemy(int type)
	{
		PlayerSpawn.instance.SpawnEnemy((Enemy.TYPE)type);
	}

	[PunRPC]
	void RemoveEnemy(Enemy.TYPE type)
	{
		PlayerSpawn.instance.RemoveBugIcon(type);
	}
}
