using UnityEngine;

public class FrezeeBullet : PlayerBullet {

    void Start()
    {
        // The shop preview fires these with no hero in the scene.
        if (PlayerController.instance != null && PlayerController.instance.GunData != null)
            damage = PlayerController.instance.GunData.damage;
    }

    /// <summary>
    /// Applies normal bullet damage first, then sets the freeze flag on the hit enemy.
    /// </summary>
    public override void TakeDamage(Enemy aEnemy)
    {
        base.TakeDamage(aEnemy);
        aEnemy.IsFrezee = true;

    }
}
