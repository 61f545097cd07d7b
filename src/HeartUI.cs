/*
 * Shows the player's health as a row of heart children, redrawing only when the health value
 * changes.
 */
using UnityEngine;

public class HeartUI:MonoBehaviour
{


    public GameObject lowhp;
    void Start()
    {
        instance = this;
    }

    public static HeartUI instance;
    float heart = 0;
    void Update()
    {
        // heart starts at 0, so the first frame that sees nonzero health redraws.
        if (PlayerController.instance != null && PlayerController.instance.Data.health != heart)
        {
			heart = PlayerController.instance.Data.health; 
			if(Application.loadedLevelName == "Multi1")
			{
				// In the Multi1 scene, the new value is sent to other players over Photon.
				PunNetworlControl.instance.punView.RPC("SendPlayerHeart",PhotonTargets.Others,heart);
			}

            // The warning shows only for health in (0, 1]; 0.5 shows it, while 0 hides it.
            if (heart <= 1 && heart > 0)
            {
                lowhp.SetActive(true);
                SoundManager.PlaySound("danger");
            }
            else
            {
                lowhp.SetActive(false);
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                // Health 2.5 shows children 0, 1 and 2.
                transform.GetChild(i).gameObject.SetActive(i < heart);
            }

            GetComponent<UIGrid>().Reposition();
        }
    }
}
