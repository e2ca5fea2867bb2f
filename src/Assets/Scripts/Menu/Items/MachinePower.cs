using UnityEngine;

// add a hit point to sub hit points
public class MachinePower : UsableItem
{
	/// <summary>
	/// Runs on purchase and again each time loaded or reassigned progress shows this item unlocked.
	/// </summary>
	public override void UseItem ()
	{
		PlayerManager.Upgrades.AddHitPointToSubs();
	}
}
