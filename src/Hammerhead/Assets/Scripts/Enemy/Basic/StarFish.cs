/*
 * Enemy that resets itself each time it is enabled after the pools have loaded. If attackPlayer is
 * set, it checks the player's distance every half second, plays an attack when the player is
 * close, and stops moving once the animation ends. Meanwhile it turns back toward its spawn
 * rotation every 1.5 seconds. Awake caches references, copies the movement, invincibility and
 * state fields, and records the starting rotation. OnDisable restores that rotation before the
 * object is reused.
 */
using UnityEngine;
using System.Collections;

public class StarFish : Enemy {

	public float distanceFromPlayerThreshold;
	public Collider starFishCollider;
	public bool attackPlayer;

	void Awake(){
		SetReferences();
		MyPosition = GetComponent<Position>();
		movementCopy = movement;
		invincibleCopy = invincibleCount;
		stateCopy = state;
		originalRotation = MyTransform.rotation;
		// Half speed doubles the attack clip's effective length, and StopMoving waits on that
		// length.
		MyAnimation["attack"].speed = 0.5f;
	}
	
	void OnEnable(){
		// Activations that happen before GameObjectPools.DoneLoading skip all setup.
		if(GameObjectPools.DoneLoading){
			starFishCollider.enabled = true;
			PrepareEnemyForGame();
			if(attackPlayer){
				StartCoroutine(CheckRotation());
				StartCoroutine(CheckPlayerDistance());
			}
			MyAnimation.Play("idle");
		}
	}
	
	void OnDisable(){
		StopAllCoroutines();
		MyTransform.rotation = originalRotation;
	}
	
	private IEnumerator CheckPlayerDistance(){
		while(gameObject.active && !isDead){
			yield return new WaitForSeconds(.5f);
			float squareDistance = (MyTransform.position - GameManager.PlayerTransform.position).sqrMagnitude;
			// Comparing squared values avoids a square root: a threshold of 4 is compared against
			// a squared distance of 16.
			if(squareDistance < distanceFromPlayerThreshold * distanceFromPlayerThreshold){
				if(!isDead){
					MyAudio.PlayOneShot(attackSoundEffect);
					MyAnimation.CrossFade("attack");
					// Every check that finds the player in range starts another StopMoving, so a
					// player who stays close triggers a fresh attack every half second.
					StartCoroutine(StopMoving());
				} else {
					starFishCollider.enabled = false;
				}
			}
		}
	}
	
	IEnumerator StopMoving(){
		// After the attack clip's length the velocity is zeroed even if the starfish has died;
		// only the idle blend depends on it being alive.
		yield return new WaitForSeconds(MyAnimation["attack"].length);
		if(!isDead)
			MyAnimation.Blend("idle");
		MyPosition.velocity = Vector3.zero;
	}
	
	private IEnumerator CheckRotation(){
		while(gameObject.active){
			yield return new WaitForSeconds(1.5f);
			// Turns at most 5 degrees toward the spawn rotation per check.
			MyTransform.rotation = Quaternion.RotateTowards(MyTransform.rotation, originalRotation, 5f);
		}
	}
}
