using UnityEngine;
using System.Collections;

/// <summary>
/// Manages the movement tutorial step. The user has to move the bathysphere up or down to be able to clear this step.
/// </summary>
public class MovementStep : TutorialStep {
	
	/// <summary>
	/// Captured when the step starts. Any later Y above it passes the check.
	/// </summary>
	private float initialSubY;
	
	public float freeMovementTime = 1.5f;
	
	/// <summary>
	/// Performs the movement tutorial step.
	/// </summary>
	public override void PerformTutorialStep () {
		// Store the bathysphere initial Y coordinate to compare it with the current at runtime.
		initialSubY = GameManager.PlayerTransform.position.y;
		
		// Only want the player to go up.
		GameManager.PlayerController.CanMoveDown = false;
		// Enable controller so that the player can move.
		GameManager.PlayerController.ControllerEnabled = true;
		
		// Start watching if the player has moved.
		StartCoroutine(HandleMovement());
	}
	
	/// <summary>
	/// Handles the engine of position the player in the Y axis.
	/// </summary>
	private IEnumerator HandleMovement () {
		while (!this.Completed) {
			
			// Check if the player went up.
			if (GameManager.PlayerTransform.position.y > initialSubY) {
				
				DisplayManager.Instance.DisplayTutorialStepCheck(true);
				// Downward movement comes back as soon as the check passes, so the player moves
				// freely during the wait.
				GameManager.PlayerController.CanMoveDown = true;
				yield return new WaitForSeconds(freeMovementTime);
				
				// Set before the controller is disabled, in the same frame the manager can next
				// observe.
				this.Completed = true;
				
				DisplayManager.Instance.DisplayTutorialStepCheck(false);
				GameManager.PlayerController.ControllerEnabled = false;
			}
			
			yield return null;
			
		}
	}
}
