/*
 * Using this market item runs the dodge cooldown upgrade.
 */
using UnityEngine;

[System.Serializable]

// decrease dodge cooldown
public class DodgeKing : UsableItem
{
	public override void UseItem ()
	{
		PlayerManager.Upgrades.HalveDodgeCooldown();
	}
}
