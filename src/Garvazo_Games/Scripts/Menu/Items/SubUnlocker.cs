/*
 * When used, unlocks the sub chosen in the inspector, looking up its index in
 * PlayerManager.Upgrades.
 */
using UnityEngine;

[System.Serializable]

// unlock default sub
public class SubUnlocker : UsableItem
{
	// what upgrade to give
	public subToUnlock chosenSub;
	
	/// <summary>
	/// These enum numbers only select a case; the unlocked index comes from the Upgrades fields
	/// instead.
	/// </summary>
	public enum subToUnlock 
	{ 
	 Tank = 0, 
	 Stealth = 1, 
	 Warfare = 2
	}
	
	private int subIndex;
	
	public override void UseItem ()
	{
		switch(chosenSub)
		{
			case subToUnlock.Tank:
			{
				subIndex = PlayerManager.Upgrades.tankSubIndex;
				break;
			}
			case subToUnlock.Stealth:
			{
				subIndex = PlayerManager.Upgrades.stealthSubIndex;
				break;
			}
			case subToUnlock.Warfare:
			{
				subIndex = PlayerManager.Upgrades.warfareSubIndex;
				break;
			}
		}
		
		PlayerManager.Upgrades.UnlockSub(subIndex);
	}
	
	
}
