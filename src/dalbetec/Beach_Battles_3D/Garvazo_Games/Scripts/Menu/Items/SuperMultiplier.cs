using UnityEngine;

[System.Serializable]

// "sets" the multiplier at 3x to start off the game mode level
// this doesnt give the player a higher multiplier, it starts the game off
// as if the multiplier is 3x (maximum)
public class SuperMultiplier : UsableItem
{
	/// <summary>
	/// Applied on purchase and again on each reload while the item is unlocked.
	/// </summary>
	public override void UseItem ()
	{
		PlayerManager.Upgrades.SetMaximumMultiplierAtSpawn();
	}
}
