using UnityEngine;

[System.Serializable]

// give warfare sub an extra "gun" to shoot harpoon by shoot button
public class Secondary : UsableItem
{
	/// <summary>
	/// Runs on purchase and again each time the market reapplies unlocked items.
	/// </summary>
	public override void UseItem ()
	{
		PlayerManager.Upgrades.UpgradeSubsToHarpoon();
	}
}
