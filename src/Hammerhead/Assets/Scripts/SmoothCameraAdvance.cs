/*
 * Moves this object forward along z each frame at EnemySpawnManager's PreviousCameraPush speed
 * until game over. Movement pauses during boss fights, pauses, or while StopAdvancingCamera is
 * set; ReAdvance starts the loop again.
 */
using UnityEngine;
using System.Collections;

public class SmoothCameraAdvance : MonoBehaviour {

	public float pushAmount;
	public Vector3 pushVector;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(UpdateCamera());
	}
	
	private IEnumerator UpdateCamera(){
		EnemySpawnManager esm = EnemySpawnManager.Instance;
		while(!GameManager.PlayerCharacter.GameOver){
			if(!esm.FightingBoss && !GameManager.StopAdvancingCamera && !GameManager.GamePaused){
				pushAmount = EnemySpawnManager.Instance.PreviousCameraPush;
				// Scaling by deltaTime makes pushAmount units per second: a push of 2 at 60 fps
				// moves about 0.033 per frame.
				pushVector = Vector3.forward * (Time.deltaTime * pushAmount);
				transform.position += pushVector;
				yield return null;
			}else
				yield return null;
		}
	}
	
	public void ReAdvance(){
		StartCoroutine(UpdateCamera());
	}
}
