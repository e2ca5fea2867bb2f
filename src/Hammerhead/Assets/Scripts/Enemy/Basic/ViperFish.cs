/*
 * Enemy whose head light shows its threat level. Every half second the light turns red while the
 * enemy is Attacking, yellow when the player is nearer than distanceBeforeCaution, and magenta
 * otherwise.
 */
using UnityEngine;
using System.Collections;

public class ViperFish : Enemy {

	public Light headLight;
	public float distanceBeforeCaution;

	void Awake(){
		SetReferences();
		MyPosition = GetComponent<Position>();
		movementCopy = movement;
		invincibleCopy = invincibleCount;
		stateCopy = state;
	}
	
	void OnEnable(){
		if(GameObjectPools.DoneLoading){
			PrepareEnemyForGame();
			headLight.enabled = true;
			StartCoroutine(CheckHeadlightColor());
		}
	}
	
	private IEnumerator CheckHeadlightColor(){
		while(gameObject.active){
			yield return new WaitForSeconds(.5f);
			// The Attacking state is checked before distance, so an attacking viper shows red even
			// when the player is close.
			if(state == CharacterState.Attacking)
				headLight.color = Color.red;
			else if(MyPosition.distanceFromPlayer < distanceBeforeCaution)
				headLight.color = Color.yellow;
			else
				headLight.color = Color.magenta;
		}
	}
}
