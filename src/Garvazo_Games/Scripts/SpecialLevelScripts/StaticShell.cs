using UnityEngine;

public class StaticShell : SpawnableObject
{
	// See if player hit it
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			GameManager.PlayerCharacter.AddShells(1);
			// Only deactivated, not moved, so it reappears in the same place if enabled again.
			gameObject.active = false;
		}
	}
	
}
