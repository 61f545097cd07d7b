/*
 * An enemy that emerges, walks left or right, and now and then spawns small blue enemies. Init
 * plays the opening animation and calls ActiveMove after 1 s. From then on, AI moves it while
 * IDLE. When a random timer runs out, AI plays the attack animation, and Attack spawns two small
 * enemies 0.4 s later, one heading each way. Hitting a side reverses its direction. Death spawns
 * effects and two more small enemies.
 */
using UnityEngine;

public class BugEnemy : Enemy {
	public Transform attackPoint;
	public enum STATE{NONE, IDLE, ATTACK, ATTACk_DONE, DIE}
	STATE state;
	float attackTime = 5;
	protected float MAXTIME = 7;
	protected float MINTIME = 4;
	public override void Init (SIZE pSize, DIRECTION pDirect)
	{
		// Drawn at sorting order 0 while emerging; ActiveMove raises it to 3 once it starts
		// moving.
		anim.GetComponent<MeshRenderer> ().sortingOrder = 0;
		base.Init (pSize, pDirect);
		velocity = 0.8f;
		state = STATE.NONE;
		if (anim != null) {
			anim.Play("bo");
		}
		// The first attack comes 4 to 7 s after Init; later delays use MINTIME and MAXTIME.
		attackTime = Random.Range(4f, 7f);
		GetComponent<Animator>().Play("openning");
		Invoke ("ActiveMove", 1f);
	}

	public override void ActiveMove(){
		switch (Direction) {
		case DIRECTION.LEFT:
			currentVelocity = -velocity;
			break;
		case DIRECTION.RIGHT:
			currentVelocity = velocity;
			break;
		}
		anim.GetComponent<MeshRenderer> ().sortingOrder = 3;
		state = STATE.IDLE;
	}

	public override void OnHitLeft ()
	{
		Direction = DIRECTION.RIGHT;
		currentVelocity = velocity;
	}

	public override void OnHitRight ()
	{
		Direction = DIRECTION.LEFT;
		currentVelocity = -velocity;
	}

	public override void AI(){
		base.AI ();
		if (state == STATE.IDLE) {
			attackTime -= Time.deltaTime;
			if(attackTime <= 0){
				attackTime = Random.Range(MINTIME, MAXTIME);
				anim.Play("prepare_attack");
				state = STATE.ATTACK;
				Invoke("Attack", 0.4f);
			}
			// Moves only while IDLE, so it stands still during the attack animation.
			transform.position +=  new Vector3(currentVelocity, 0) * Time.deltaTime;
		}else if(state == STATE.ATTACK){
			// Returns to IDLE once the animator is back in the bo state.
			if(anim.GetCurrentAnimatorStateInfo(0).IsName( "bo")){
				state = STATE.IDLE;
			}
		}
	}

	public virtual void Attack(){
		// Skips spawning while GameManager reports the game is not started.
		if (!GameManager.instance.IsStart)
			return;
		Transform eggNormal = MyPool.SpawnObj ("Enemy", TYPE.SMALL_BLUE.ToString (), attackPoint.position, Quaternion.identity);
		eggNormal.GetComponent<NormalEnemy> ().Init (SIZE.SMALL, DIRECTION.LEFT);
		// The two spawns get opposite horizontal velocities, one unit left and one unit right.
		eggNormal.GetComponent<Rigidbody2D> ().velocity = -Vector2.right;
		eggNormal = MyPool.SpawnObj ("Enemy", TYPE.SMALL_BLUE.ToString (), attackPoint.position, Quaternion.identity);
		eggNormal.GetComponent<Enemy> ().Init (SIZE.SMALL, DIRECTION.RIGHT);
		eggNormal.GetComponent<Rigidbody2D> ().velocity = Vector2.right;
	}

	public override void OnDeath ()
	{
		model.gameObject.SetActive (false);
		base.OnDeath ();
		anim.Play ("diebug");
		SpawnDeath ();
	}

	protected virtual void SpawnDeath(){
		Transform ef = MyPool.SpawnObj ("Effect", "BugEff", model.position, Quaternion.identity);
		ef = MyPool.SpawnObj ("Effect", "RocksNormal", transform.TransformPoint (Vector3.up * 0.8f), Quaternion.identity);
		ef.GetComponent<ParticleColor> ().InitColor (new Color32 (8, 123, 123, 255), new Color32 (61, 55, 135, 255));

		Transform eggNormal = MyPool.SpawnObj ("Enemy", TYPE.SMALL_BLUE.ToString (), attackPoint.position, Quaternion.identity);
		eggNormal.GetComponent<NormalEnemy> ().Init (SIZE.SMALL, DIRECTION.LEFT);
		// Death spawns have ActiveMove called directly instead of being given a velocity.
		eggNormal.GetComponent<NormalEnemy> ().ActiveMove ();
		eggNormal = MyPool.SpawnObj ("Enemy", TYPE.SMALL_BLUE.ToString (), attackPoint.position, Quaternion.identity);
		eggNormal.GetComponent<Enemy> ().Init (SIZE.SMALL, DIRECTION.RIGHT);
		eggNormal.GetComponent<NormalEnemy> ().ActiveMove ();
	}
}
