/*
 * Once enabled, waits three seconds, then checks each second until the player reaches this
 * object's z, sets playTutorial, stops the camera, enables shooting and flashes the torpedo
 * warning, then starts the game once every listed rock is inactive.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the torpedo alert when the player has passed the rocks.
/// </summary>
public class TorpedoAlert : MonoBehaviour {
	
	private Transform myTransform;
	public GameObject[] rocksToDestroy;
	
	private int destroyedRocks;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void OnEnable()
	{
		StartCoroutine(WarnPlayerOnPass());
	}
	
	private IEnumerator WarnPlayerOnPass()
	{
		yield return new WaitForSeconds(3f);		
		
		while (myTransform.position.z > GameManager.PlayerTransform.position.z) {
			yield return new WaitForSeconds(1f);
		}
		
		PlayerManager.Settings.playTutorial = true;
		GameManager.StopAdvancingCamera = true;
		GameManager.PlayerController.CanShoot = true;
		StartCoroutine(DisplayTorpedoSprite());
		TutorialManager.Instance.TorpedoWarn();
		
	}
	
	
	private IEnumerator DisplayTorpedoSprite()
	{
		while (destroyedRocks != rocksToDestroy.Length) {
			
			// Reset on each pass so the count reflects only this check; an empty array skips the
			// loop and starts the game at once.
			destroyedRocks = 0;
			
			yield return new WaitForSeconds(1f);
			// Check if all rocks have been destroyed.	
			foreach (GameObject g in rocksToDestroy) {
				
				if (!g.active) {
					destroyedRocks++;
				}
			}
			
		}
		
		GameManager.StartGameFromFirstTime();
	}
}
