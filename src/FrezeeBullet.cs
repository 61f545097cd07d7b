/*
 * Player bullet that takes the equipped gun's damage and freezes each enemy it hits.
 */
using UnityEngine;

public class FrezeeBullet : PlayerBullet {

    void Start()
    {
        damage = PlayerController.instance.GunData.damage;
    }

    public override void TakeDamage(Enemy aEnemy)
    {
        base.TakeDamage(aEnemy);
        aEnemy.IsFrezee = true;

    }
}
