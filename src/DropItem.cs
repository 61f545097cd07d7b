/*
 * Implements pickup items that the player collects by trigger contact. Static SpawnItem maps an
 * item kind to a pooled prefab name, spawns it from the Effect pool and flings it with a random
 * impulse. Once enabled, each item returns itself to the pool after ten seconds unless it is
 * picked up first. On pickup it applies the matching player effect, spawns pooled effects and
 * text, then despawns.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {

    public enum ITEM_TYPE
    {
        BULLET, ENERGY, SHIELD,
        HEALTH, SPEED, MAX
    }
    public ITEM_TYPE itemType;


    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")        
            OnGetItem();        
    }

    public void OnCollisionEnter2D(Collision2D col)
    {
        // Any solid collision stops the item's motion, so the spawn impulse ends when it lands.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnGetItem()
    {
        switch (itemType)
        {
            case ITEM_TYPE.BULLET:
                PlayerController.instance.BulletEffect = true;
                MyPool.SpawnObj("Effect", "PickupExplodeYellow", transform.position, Quaternion.identity);
                PoolText.instance.SpawnTextNoti(transform.position, "Mega Fire", new Color32(255, 227, 0, 255));
                GameManager.instance.SlowDown();
                break;
            case ITEM_TYPE.ENERGY:
                PlayerController.instance.EnergyEffect = true;
                MyPool.SpawnObj("Effect", "PickupExplodeBlue", transform.position, Quaternion.identity);
                PoolText.instance.SpawnTextNoti(transform.position, "Energy Mode", new Color32(0, 223, 255, 255));
                GameManager.instance.SlowDown();
                break;
            case ITEM_TYPE.HEALTH:
                PlayerController.instance.AddHeart();
                MyPool.SpawnObj("Effect", "PickupExplodeGreen", transform.position, Quaternion.identity);
                MyPool.SpawnObj("Effect", "healthEff", transform.position, Quaternion.identity);
                PoolText.instance.SpawnTextNoti(transform.position, "Health Increase", new Color32(0, 255, 218, 255));
                break;
            case ITEM_TYPE.SHIELD:
                PlayerController.instance.IsShield = true;
                MyPool.SpawnObj("Effect", "PickupExplodePurple", transform.position, Quaternion.identity);
                break;
            // SPEED has no effect of its own and only gets the shared bubble and despawn.
            case ITEM_TYPE.SPEED:
                break;
        }
        MyPool.SpawnObj("Effect", "Bubble", transform.position, Quaternion.identity);
        Deactive();
    }

    void OnEnable()
    {
        // Pool reuse re-enables the same object, so the previous ten-second timer is cancelled
        // before a new one starts.
        CancelInvoke();
        Invoke("Deactive", 10f);
    }

    void Deactive()
    {
        // Skips despawning when the object is already inactive, as it is after being returned to
        // the pool.
        if (gameObject.activeSelf)
            MyPool.DespawnObj("Effect", transform);
    }

    //static
    public static Transform SpawnItem(ITEM_TYPE aType,Vector3 position){
        Transform item = null;
        string nameObj = string.Empty;
        switch (aType)
        {
            case ITEM_TYPE.BULLET:
                nameObj = "PowerupBullet";
                break;
            case ITEM_TYPE.ENERGY:
                nameObj = "PowerupEnergy";
                break;
            case ITEM_TYPE.HEALTH:
                nameObj = "PowerupHealth";
                break;
            case ITEM_TYPE.SHIELD:
                nameObj = "PowerupShield";
                break;
            case ITEM_TYPE.SPEED:
                nameObj = "PowerupSpeed";
                break;
        }

        item = MyPool.SpawnObj("Effect",nameObj, position, Quaternion.identity);
        // Horizontal force is -150 to 149 and vertical force 0 to 299, since integer Random.Range
        // excludes the maximum.
        item.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-150, 150), Random.Range(0, 300)));
        
        return item;
    }

    public static Transform SpawnItemRandom(Vector3 position)
    {
        // Integer Random.Range excludes the upper bound, so with SPEED as the bound only BULLET,
        // ENERGY, SHIELD and HEALTH can be chosen.
        int index = Random.Range(0,(int)ITEM_TYPE.SPEED);
        ITEM_TYPE aType = (ITEM_TYPE)index;
        return SpawnItem(aType, position);
    }
}
