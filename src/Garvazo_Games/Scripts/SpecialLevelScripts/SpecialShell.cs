using UnityEngine;
using System.Collections;

public class SpecialShell : SingleShell
{
	private bool wasCollected;
	// amount given to player before multiplier
	public int baseValue;
	
	void Awake()
	{
		// Neither records MyOriginalPosition nor picks a random direction; OnEnable sets a fixed
		// one.
		SetReferences();	
	}
	
	// add shells to player
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			// multiply and add shells
			GameManager.PlayerCharacter.AddShells(baseValue * (SpawnPowerups.Instance.SpecialShellsCollected +1));
			// SpawnPowerups is told on reset whether this shell was picked up or missed.
			wasCollected = true;
			
			// sets active multiplier label and all collected shells to special shells
			DisplayManager.Instance.PlayerCollectedSpecialShell();
			ResetShell();
		}
	} 
	
	/// <summary>
	/// Replaces the base reset entirely. It always parks the shell 100 units up and requires a
	/// particle system.
	/// </summary>
	public override void ResetShell()
	{		
		// let special shell control reset of multiplier so it doesnt
		// affect the other shells (use polymorphism right way)
		SpawnPowerups.Instance.SpecialShellWasReset(wasCollected);		
		
		MyParticleSystem.enableEmission = false;
		MyTransform.position+=Vector3.up * 100;
		gameObject.active = false;
	}
	
	void OnEnable()
	{
		if(GameObjectPools.DoneLoading)
		{
			direction = Vector3.forward * -1;
			// Cleared on each reuse so that a missed shell is not reported as collected.
			wasCollected = false;
			MyParticleSystem.enableEmission = true;
			StartCoroutine (MoveShell());
			StartCoroutine(CheckOffScreen());
		}
	}
	
	// check off screen and reset
	IEnumerator CheckOffScreen()
	{
		yield return new WaitForSeconds(timeToLive);
		ResetShell();
	}
	
}
