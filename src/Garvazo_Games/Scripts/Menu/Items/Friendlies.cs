using UnityEngine;

[System.Serializable]

// increase support bomb time
public class Friendlies : UsableItem
{
	/// <summary>
	/// Runs on purchase and again whenever saved unlocks are loaded or reassigned.
	/// </summary>
	public override void UseItem ()
	{
		PlayerManager.Upgrades.IncreaseSupportBombardmentDuration();
	}
}
