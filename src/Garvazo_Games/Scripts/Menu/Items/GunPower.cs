using UnityEngine;

[System.Serializable]

// increase shoot button damage
public class GunPower : UsableItem
{
	/// <summary>
	/// Applied on purchase, then again whenever unlocked progress is reapplied.
	/// </summary>
	public override void UseItem ()
	{
		PlayerManager.Upgrades.UpgradeSubsToDualTorpedo();
	}
}
