/*
 * Starts a two-player Photon match. Start marks the local player ready and sends a Ready RPC to
 * the others. Once both flags are set, Update spawns this player's hero exactly once, and only the
 * master client broadcasts StartWave.
 */
using UnityEngine;

public class GameNetwork : MonoBehaviour
{
    private bool isInit;

    static PhotonView view;
    void Start()
    {
        PunNetworlControl.instance.playerReady = true;
        view = GetComponent<PhotonView>();
        PunNetworlControl.instance.punView.RPC("Ready", PhotonTargets.Others);
    }

    void Update()
    {
        if (!isInit && PunNetworlControl.instance.playerReady && PunNetworlControl.instance.otherPlayerReady)
        {
            PhotonNetwork.Instantiate("HeroMulti", new Vector3(0f, -2.73f, 0f), Quaternion.identity, 0);
            if (PhotonNetwork.isMasterClient)
            {
                PunNetworlControl.instance.punView.RPC("StartWave", PhotonTargets.AllViaServer);
            }
            // Prevents a second spawn on later frames.
            isInit = true;
        }
    }
}
