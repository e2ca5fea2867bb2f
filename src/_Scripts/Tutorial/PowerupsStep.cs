using UnityEngine;
using System.Collections;

/// <summary>
/// Manages the powerup tutorial step.
/// </summary>
public class PowerupsStep : TutorialStep {
	
	private int randomPowerupIndex;
	private GameObject displayedPowerup;
	public float timeBetweenChangePowerups = 2f;
	
	/// <summary>
	/// Displays the powerup tutorial step.
	/// </summary>
	public override void DisplayTutorialStep()
	{
		base.DisplayTutorialStep();
		// The cycle starts with the instructions, not with PerformTutorialStep. It ends only when
		// a wait finishes after Completed is set.
		StartCoroutine(DisplayRandomPowerups());
	}
	
	/// <summary>
	/// Displays a random powerup in a random Y value.
	/// The random powerups changes each timeBetweenChangePowerups seconds.
	/// </summary>
	private IEnumerator DisplayRandomPowerups()
	{
		while (!this.Completed) {
			
			// Disable the previous powerup.
			if (displayedPowerup != null) {
				displayedPowerup.active = false;
			}
			
			// Get a random powerup.
			randomPowerupIndex = UnityEngine.Random.Range(0, SpawnPowerups.Instance.spawnablePowerups.Length);
			displayedPowerup = SpawnPowerups.Instance.PowerupInstances[randomPowerupIndex];
			// Place it at a random position.
			displayedPowerup.transform.position = new Vector3(2f, UnityEngine.Random.Range(SideScrollerController.topEdge, SideScrollerController.bottomEdge), 
				UnityEngine.Random.Range(GameManager.PlayerTransform.position.z + 3f, GameManager.PlayerTransform.position.z + 12f));
			// Display powerup.
			displayedPowerup.active = true;
			
			yield return new WaitForSeconds(timeBetweenChangePowerups);
		}
	}
	
	/// <summary>
	/// Called when the tutorial step instance is disabled.
	/// Disables last displayed powerup.
	/// </summary>
	void OnDisable()
	{
		// Hides the powerup when the manager deactivates the step, since the loop may still be
		// inside its wait.
		if (displayedPowerup != null) {
			displayedPowerup.active = false;
		}
	}
}
