using UnityEngine;

[System.Serializable]
// increase bubble ring duration
public class BubblePower : UsableItem
{
	/// <summary>
	/// Applied on purchase and again whenever unlocked progress is loaded or reassigned.
	/// </summary>
	public override void UseItem ()
	{
		PlayerManager.Upgrades.IncreaseWaterRingDuration();
	}
}
