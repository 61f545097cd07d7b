/*
 * Holds only an enemy type.
 */
using UnityEngine;


public class EnemyData  {

    public Enemy.TYPE type;
}
