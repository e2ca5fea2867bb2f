using UnityEngine;

[System.Serializable]

// increase movement speed of sub
public class Fuel : UsableItem
{
	/// <summary>
	/// Applied once per purchase and again each time the unlocked item is reloaded.
	/// </summary>
	public override void UseItem ()
	{
		PlayerManager.Upgrades.AddSpeedIncreaseToSubs();
	}
}
