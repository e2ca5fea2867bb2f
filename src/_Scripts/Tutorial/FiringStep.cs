using UnityEngine;
using System.Collections;

/// <summary>
/// Manages the Firing tutorial step.
/// </summary>
public class FiringStep : TutorialStep {
	
	/// <summary>
	/// The free movement time. Represents for how many seconds will the player be allowed to move in the Y axis.
	/// </summary>
	public float freeMovementTime = 1.5f;
	
	/// <summary>
	/// The firing tutorial step.
	/// </summary>
	public override void PerformTutorialStep () {
		GameManager.PlayerController.ControllerEnabled = true;
		GameManager.PlayerController.CanShoot = true;
		
		// Start watching if a torpedo has been fired.
		StartCoroutine(HandleFiring());
	}
	
	/// <summary>
	/// Waits until the player has fired a torpedo.
	/// </summary>
	private IEnumerator HandleFiring () {
		// The loop ends only after Completed is set, which happens after the wait below.
		while (!this.Completed) {
			
			// Check if a torpedo has been fired.
			if (PlayerManager.Stats.TorpedoShots > 0) {
				
				DisplayManager.Instance.DisplayTutorialStepCheck(true);
				// Controls stay enabled for freeMovementTime seconds after the first shot. With
				// the default, that is 1.5 s.
				yield return new WaitForSeconds(freeMovementTime);

				// The manager may read this next frame. The controls are still turned off below in
				// this same frame.
				this.Completed = true;
				
				GameManager.PlayerController.CanShoot = false;
				DisplayManager.Instance.DisplayTutorialStepCheck(false);
				GameManager.PlayerController.ControllerEnabled = false;
			}
			
			yield return null;
			
		}
	}
}
