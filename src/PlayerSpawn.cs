/*
 * Drives a two-player match screen. It shows the opponent's hero and hearts, spawns enemies after
 * a one-second notice and keeps some of them in listSpawnEnemy. Each frame it reports a finished
 * match, and the first tracked enemy that has gone inactive, to the other client by RPC. It also
 * shows random chat lines, adds or removes bug icons per enemy type, and disconnects from Photon
 * when disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerSpawn : MonoBehaviour {

    public static PlayerSpawn instance;
    public Animator anim;
    public Image image;
    public Sprite[] listHero;
    public UI2DSprite player1Ava, player2Ava;
    bool isFinish = false;
    public UIGrid enemyGridHeart;
    public ChatDialog enemyChat;
    public GameObject bugParent;
    public GameObject bugIcon;

    string[] textChat = new string[] { "Đkmm", "Ahhhhh", "Đệch", "Fuck U", "AAAAAA" , "Xong cmnr!" };
    System.Collections.Generic.List<BugIcon> listBugIcon;
    System.Collections.Generic.List<Enemy> listSpawnEnemy;

    void Start () {
        instance = this;
        Instantiate(Resources.Load("AudioPlay"));
        image.sprite = listHero[PunNetworlControl.instance.playerType];
        UpdateHeart();

        player1Ava.sprite2D = listHero[PlayerData.GetIndex()];
        player2Ava.sprite2D = listHero[PunNetworlControl.instance.playerType];
        listBugIcon = new System.Collections.Generic.List<BugIcon>();
        listSpawnEnemy = new System.Collections.Generic.List<Enemy>();
    }

    public void SpawnEnemy(Enemy.TYPE aType)
    {
        anim.gameObject.SetActive(true);
        // The notice appears at a random x between -6 and 6, and Spawn later uses the same x at y
        // = 4.5.
        Vector3 pos = new Vector3(Random.Range(-6f, 6f), 3.6f);
        anim.transform.position = pos;
        anim.Play("NotyText");
        StartCoroutine(Spawn(aType, pos));
    }

    IEnumerator Spawn(Enemy.TYPE aType, Vector3 pos)
    {
        pos.y = 4.5f;
        yield return new WaitForSeconds(1);
        // LINEAR_BIG spawns five enemies 0.1 s apart, but only the last one is tracked, so one
        // RemoveEnemy RPC covers the whole group.
        if (aType == Enemy.TYPE.LINEAR_BIG)
        {
            int i = 0;
            while (i < 5)
            {
                Transform aEnemy = MyPool.SpawnObj("Enemy", aType.ToString(), pos, Quaternion.identity);
                aEnemy.GetComponent<Collider2D>().enabled = false;
                aEnemy.GetComponent<Enemy>().Init(Enemy.SIZE.LARGE, (Enemy.DIRECTION)Random.Range(1, 3));
                if (i == 4)
                {
                    listSpawnEnemy.Add(aEnemy.GetComponent<Enemy>());
                }
                yield return new WaitForSeconds(0.1f);
                i++;
            }
        }
        else if (aType == Enemy.TYPE.ITEM_BULLET)
        {
            // Bullets start at x = -8.2 and step by 1.2 until x reaches about 7.4, giving a row of
            // about 14 across the top. None of them are tracked.
            float bulletX = -9.4f;
            while (bulletX < 7.4f)
            {
                bulletX += 1.2f;
                Transform aEnemy = MyPool.SpawnObj("Bullet", "EnemyBul2", Vector3.up * 4.5f + Vector3.right * bulletX, Quaternion.Euler(Vector3.forward * 180f));
            }

        }
        else
        {
            Transform aEnemy = MyPool.SpawnObj("Enemy", aType.ToString(), pos, Quaternion.identity);
            aEnemy.GetComponent<Collider2D>().enabled = false;
            aEnemy.GetComponent<Enemy>().Init(Enemy.SIZE.LARGE, (Enemy.DIRECTION)Random.Range(1, 3));
            listSpawnEnemy.Add(aEnemy.GetComponent<Enemy>());
        }
    }


    private void OnDisable()
    {
        // Leaving this scene also tears down the network session.
        Destroy(PunNetworlControl.instance.gameObject);
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
    }

    private void Update()
    {
        if (!isFinish)
        {
            // The local game-over screen means the opponent won, so the other client is told
            // OnVictory, and the reverse happens for victory. isFinish keeps this to a single
            // message.
            if (GameManager.instance.gameover.activeInHierarchy)
            {
                isFinish = true;
                PunNetworlControl.instance.punView.RPC("OnVictory", PhotonTargets.Others);
            }
            if (GameManager.instance.victory.activeInHierarchy)
            {
                isFinish = true;
                PunNetworlControl.instance.punView.RPC("OnGameOver", PhotonTargets.Others);
            }
        }
        // At most one inactive enemy is removed per frame. The break avoids skipping entries after
        // RemoveAt shifts the list.
        for (int i = 0; i < listSpawnEnemy.Count; i++)
        {
            if (!listSpawnEnemy[i].gameObject.activeInHierarchy)
            {
                PunNetworlControl.instance.punView.RPC("RemoveEnemy", PhotonTargets.Others, listSpawnEnemy[i].type);
                listSpawnEnemy.RemoveAt(i);
                break;
            }
        }
    }

    public void UpdateHeart()
    {
        for (int i = 0; i < enemyGridHeart.transform.childCount; i++)
        {
            // Shows the first playerHeart children; for example, 3 hearts leaves children 0 to 2
            // visible.
            enemyGridHeart.transform.GetChild(i).gameObject.SetActive(i < PunNetworlControl.playerHeart);
        }
    }

    public void EnemyChat()
    {
        enemyChat.Active(textChat[Random.Range(0, textChat.Length)]);
    }

    public void AddBugIcon(Enemy.TYPE type, string sprName)
    {
        GameObject bug = NGUITools.AddChild(bugParent, bugIcon);
        BugIcon script = bug.GetComponent<BugIcon>();
        listBugIcon.Add(script);
        script.Init(type, sprName);
    }

    public void RemoveBugIcon(Enemy.TYPE type)
    {
        // Only the first icon of the given type is removed and destroyed.
        for (int i = 0; i < listBugIcon.Count; i ++)
        {
            if (listBugIcon[i].type == type)
            {
                BugIcon icon = listBugIcon[i];
                listBugIcon.RemoveAt(i);
                Destroy(icon.gameObject);
                break;
            }
        }
    }
}
