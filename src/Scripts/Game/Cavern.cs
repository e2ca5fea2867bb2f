/*
 * Watches the player's z once per second after the cavern is enabled, provided the pools have
 * finished loading. Once the player passes the cavern's end it clears the cavern, bonus-zone and
 * power-up state. Once the player is distanceBeforeDeactivate past the end it clears that state
 * again and deactivates the cavern.
 */
using UnityEngine;
using System.Collections;

public class Cavern : MonoBehaviour {
	
	public Transform endOfCavernTransform;
	public float distanceBeforeDeactivate;
	
	void OnEnable () {
		// If the cavern is enabled before loading finishes, neither poll starts.
		if(GameObjectPools.DoneLoading == true) {
			StartCoroutine(DistanceBeforeActivateEnemies());
			StartCoroutine(DistanceBeforeDeActivate());
		}
	}
	
	IEnumerator DistanceBeforeActivateEnemies () {
		while( endOfCavernTransform.position.z > GameManager.PlayerTransform.position.z) {
			yield return new WaitForSeconds(1.0f);
		}
		ResetGameState();
	}
	
	IEnumerator DistanceBeforeDeActivate () {
		while(GameManager.PlayerTransform.position.z - endOfCavernTransform.position.z < distanceBeforeDeactivate) {
			yield return new WaitForSeconds(1.0f);
		}
		ResetGameState();
		gameObject.SetActiveRecursively(false);
	}
	
	void ResetGameState () {
		PropManager.instance.PlayerInCavern = false;
		GameManager.PlayerInBonusZone = false;
		GameManager.PowerupsAlive = 0;
	}
}
