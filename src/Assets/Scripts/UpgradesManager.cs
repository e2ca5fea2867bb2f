using UnityEngine;

//	On the PlayerManager object: the subs the player can play and what the fish market items give the next sub to spawn
public class UpgradesManager : MonoBehaviour
{
	//	The sub prefabs and their descriptions for the aquarium, in the same order
	public PlayerSub[] SubCharacters;
	public AquariumObject[] SubAquariumDescriptions;
	
	/// <summary>
	/// Indices into SubCharacters.
	/// </summary>
	public int tankSubIndex;
	public int stealthSubIndex;
	public int warfareSubIndex;
	
	//	What the Fuel, BubblePower and Friendlies items add
	public float speedIncrease = 2f;
	public float waterRingDurationIncrease = 5f;
	public float supportDurationIncrease = 5f;
	
	private int healthBuffAtSpawn;
	private int levelBuffAtSpawn;
	private int multiplierAtSpawn;
	private float damageBuffAtSpawn;
	/// <summary>
	/// Divides each sub's timeBetweenDodges: 1 leaves it, 2 turns 4 s into 2 s. It is 0 until
	/// InitializeUpgrades runs.
	/// </summary>
	private float dodgeCooldownDivisor;
	private float speedBuffAtSpawn;
	private bool overrideSecondary;
	private float waterRingDurationBonus;
	private float supportDurationBonus;
	
	public int HealthBuffAtSpawn
	{
		get
		{
			return healthBuffAtSpawn;
		}
		set
		{
			healthBuffAtSpawn = value;
		}
	}
	
	public int LevelBuffAtSpawn
	{
		get
		{
			return levelBuffAtSpawn;
		}
		set
		{
			levelBuffAtSpawn = value;
		}
	}
	
	public int MultiplierAtSpawn
	{
		get
		{
			return multiplierAtSpawn;
		}
		set
		{
			multiplierAtSpawn = value;
		}
	}
	
	public float DamageBuffAtSpawn
	{
		get
		{
			return damageBuffAtSpawn;
		}
		set
		{
			damageBuffAtSpawn = value;
		}
	}
	
	public float DodgeCooldownDivisor
	{
		get
		{
			return dodgeCooldownDivisor;
		}
		set
		{
			dodgeCooldownDivisor = value;
		}
	}
	
	public float SpeedBuffAtSpawn
	{
		get
		{
			return speedBuffAtSpawn;
		}
		set
		{
			speedBuffAtSpawn = value;
		}
	}
	
	public bool OverrideSecondary
	{
		get
		{
			return overrideSecondary;
		}
		set
		{
			overrideSecondary = value;
		}
	}
	
	public float WaterRingDurationBonus
	{
		get
		{
			return waterRingDurationBonus;
		}
		set
		{
			waterRingDurationBonus = value;
		}
	}
	
	public float SupportDurationBonus
	{
		get
		{
			return supportDurationBonus;
		}
		set
		{
			supportDurationBonus = value;
		}
	}
	
	//	Every buff at its value without upgrades
	public void InitializeUpgrades ()
	{
		healthBuffAtSpawn = 0;
		levelBuffAtSpawn = 0;
		multiplierAtSpawn = 0;
		damageBuffAtSpawn = 0f;
		dodgeCooldownDivisor = 1f;
		speedBuffAtSpawn = 0f;
		overrideSecondary = false;
		waterRingDurationBonus = 0f;
		supportDurationBonus = 0f;
	}
	
	//	After the single use items are locked again, only the items still unlocked give their upgrade
	public void ResetUpgrades ()
	{
		InitializeUpgrades();
		
		// Every item is checked, so the buffs end exactly as the unlocked items set them.
		foreach(UsableItem usableItem in PlayerManager.FishMarket.usableItems)
		{
			if(usableItem.Item.unlocked)
			{
				usableItem.UseItem();
			}
		}
	}
	
	public void UnlockSub (int subIndex)
	{
		SubCharacters[subIndex].isUnlocked = true;
	}
	
	//	The fish market uses an unlocked item again each time it is entered, so each item sets its value instead of adding to it
	public void AddHitPointToSubs ()
	{
		healthBuffAtSpawn = 1;
	}
	
	public void AddSpeedIncreaseToSubs ()
	{
		speedBuffAtSpawn = speedIncrease;
	}
	
	public void HalveDodgeCooldown ()
	{
		dodgeCooldownDivisor = 2f;
	}
	
	public void IncreaseSupportBombardmentDuration ()
	{
		supportDurationBonus = supportDurationIncrease;
	}
	
	public void IncreaseWaterRingDuration ()
	{
		waterRingDurationBonus = waterRingDurationIncrease;
	}
	
	//	The multiplier starts at its maximum, 3x
	public void SetMaximumMultiplierAtSpawn ()
	{
		multiplierAtSpawn = 3;
	}
	
	//	Level 3 fires the dual torpedo
	public void UpgradeSubsToDualTorpedo ()
	{
		levelBuffAtSpawn = 2;
	}
	
	//	Level 2 fires the harpoon
	public void UpgradeSubsToHarpoon ()
	{
		// Max keeps a dual torpedo from dropping back to the harpoon, in whichever order both
		// items are used.
		levelBuffAtSpawn = Mathf.Max(levelBuffAtSpawn, 1);
	}
	
	//	Values for the sub selection bars, from 0 to 1, relative to the best of the subs
	public float DisplaySubSpeed (int subIndex)
	{
		float fastest = 0f;
		
		foreach(PlayerSub sub in SubCharacters)
		{
			fastest = Mathf.Max(fastest, SubSpeed(sub));
		}
		
		// Speeds 6, 8 and 10 give 0.6, 0.8 and 1.
		return SubSpeed(SubCharacters[subIndex]) / fastest;
	}
	
	public float DisplaySubFireRate (int subIndex)
	{
		float shortestInterval = float.MaxValue;
		
		foreach(PlayerSub sub in SubCharacters)
		{
			shortestInterval = Mathf.Min(shortestInterval, sub.primaryShotInterval);
		}
		
		// Inverted, as a shorter interval fires faster: intervals 0.2 and 0.5 give 1 and 0.4.
		return shortestInterval / SubCharacters[subIndex].primaryShotInterval;
	}
	
	public float DisplaySubHealth (int subIndex)
	{
		int mostHealth = 0;
		
		foreach(PlayerSub sub in SubCharacters)
		{
			// The buff is added on both sides: 3 and 5 points with a buff of 1 give 4/6, about
			// 0.67.
			mostHealth = Mathf.Max(mostHealth, sub.startingHealthPoints + healthBuffAtSpawn);
		}
		
		return (float)(SubCharacters[subIndex].startingHealthPoints + healthBuffAtSpawn) / mostHealth;
	}
	
	public float DisplaySubDodging (int subIndex)
	{
		float shortestCooldown = float.MaxValue;
		
		foreach(PlayerSub sub in SubCharacters)
		{
			// The divisor cancels out in the ratio, so the dodge upgrade leaves these bars as they
			// were.
			shortestCooldown = Mathf.Min(shortestCooldown, sub.timeBetweenDodges / dodgeCooldownDivisor);
		}
		
		return shortestCooldown / (SubCharacters[subIndex].timeBetweenDodges / dodgeCooldownDivisor);
	}
	
	private float SubSpeed (PlayerSub sub)
	{
		// Read from the prefab's controller, plus the speed buff.
		return sub.GetComponent<SideScrollerController>().playerMovementSpeed + speedBuffAtSpawn;
	}
}
