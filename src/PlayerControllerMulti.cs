/*
 * Runs one of the two player copies in a networked match. The copy owned by this client becomes
 * PlayerController.instance and loads local saved data. The other copy becomes instance_other, has
 * its collider and touch area switched off, and takes its character and gun from
 * PunNetworlControl. Only the owned copy reads input, and starting its attack also starts the
 * other copy's attack.
 */
using UnityEngine;

public class PlayerControllerMulti : PlayerController {

    public static PlayerController instance_other;
    public PhotonView view;
    public GameObject checkTouch;
    private void Awake()
    {
        if (view.isMine)
        {
            instance = this;
            data = PlayerData.Load();
            InitGunData(GunData.TYPE.MAX);

            // Both clients put the master client's player 3 units left and the other player 3
            // units right, so the two screens agree. Here the owned copy moves left on the master
            // and right otherwise, and the remote branch below mirrors this.
            if (PhotonNetwork.isMasterClient)
            {
                this.transform.position -= Vector3.right * 3;
            }
            else
            {
                this.transform.position += Vector3.right * 3;
            }
        }
        else
        {
            instance_other = this;
            GetComponent<Collider2D>().enabled = false;
            checkTouch.SetActive(false);
            data = PlayerData.Load((PlayerData.TYPE)PunNetworlControl.instance.playerType);
            // A gunType of -1 leaves the remote copy with no gun data.
            if (PunNetworlControl.instance.gunType == -1)
            {
                gunData = null;
            }
            else
            {
                InitGunData((GunData.TYPE)PunNetworlControl.instance.gunType);
            }

            if (PhotonNetwork.isMasterClient)
            {
                this.transform.position += Vector3.right * 3;
            }
            else
            {
                this.transform.position -= Vector3.right * 3;
            }
        }

        anim = animators[(int)data.type];
        anim.gameObject.SetActive(true);
        anim.GetComponent<Renderer>().sharedMaterial.color = Color.white;

        // Assigning parent keeps the world position and changes the local one. So the local offset
        // and angles are saved first and restored under the chosen character's hand.
        Vector3 pos = gunImage.transform.localPosition;
        Vector3 angel = gunImage.transform.localEulerAngles;
        gunImage.transform.parent = hands[(int)data.type].transform;
        gunImage.transform.localPosition = pos;
        gunImage.transform.localEulerAngles= angel;
    }
	   
	void Start () {
        State = STATE.NONE;
        BtSpecial.instance.Init();

        int value = 0;
        // Only the "MAGNET" ability turns on the magnet; its scale grows with abilityLevel, so
        // level 2 doubles it.
        if (data.abilityType == "MAGNET")
        {
            value = data.abilityLevel;
            
        }
        if (value > 0)
        {
            magnet.SetActive(true);
            magnet.transform.localScale = new Vector3(1, 1, 1) * value;
        }

        int shieldAb = AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.SHIELD);
        if (shieldAb > 0)
        {
            coroutine = CreateShield();
            StartCoroutine(coroutine);
        }
        rigid = GetComponent<Rigidbody2D>();
    }
	
    protected override void ControlKey() {
        if (view.isMine)
        {
            base.ControlKey();
        }
    }
    public override void StartAttack()
    {
        base.StartAttack();
        if (view.isMine)
        {
            // Precondition: instance_other must already be set. On the remote copy view.isMine is
            // false, so this call does not recurse.
            instance_other.StartAttack();
            CameraFollower.instance.target = transform;
        }
    }
}
