using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled pickup that moves toward the player and gives one effect on contact.
/// </summary>
public class Powerup : SpawnableObject
{
	// what the powerup gives the player when picked up
	public enum PowerupType
	{
		LevelUp,
		WaterRing,
		SupportBombardment,
		SpecialTorpedo,
		ShellMagnet
	}
	
	public PowerupType powerupType;
	
	// how long the effect lasts before the sub's and the upgrades' bonuses
	public float duration = 10f;
	
	// pooled object the effect uses: the ring projectile, the support sub or the special torpedo
	public string effectObjectName;
	
	// velocity powerup moves towards the player
	public float velocity;
	
	public bool canMove;
	
	// how long powerup lives
	public float timeToLive = 30f;
	
	// amount powerup can pass behind player before getting reset
	public float amountPassedPlayerBeforeReset = 5f;
	
	// ring projectiles shot in each wave of the water ring
	const int ringProjectiles = 8;
	/// <summary>
	/// A 10 s ring gives about 10 waves of 8 projectiles.
	/// </summary>
	const float timeBetweenRings = 1f;
	
	// when the last of the shell magnets picked up ends: one that ends before it leaves the shells to that one
	static float magnetEndTime;
	
	void Awake()
	{
		SetReferences();
	}
	
	void OnEnable()
	{
		// Copies enabled while the pools are still loading don't start moving.
		if(GameObjectPools.DoneLoading)
		{
			StartCoroutine(MovePowerup());
		}
	}
	
	// when colliding with player give the effect
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			GiveEffect();
			PlayerManager.Stats.PowerupsCollected++;
			ResetPowerup();
		}
	}
	
	public void ResetPowerup()
	{
		// a powerup that was in play is no longer alive
		if(gameObject.active && GameManager.PowerupsAlive > 0)
		{
			GameManager.PowerupsAlive--;
		}
		
		gameObject.active = false;
		MyTransform.position += Vector3.up * 100;
	}
	
	// move towards the player until the player has passed it or its time is up
	IEnumerator MovePowerup()
	{
		float startTime = Time.time;
		
		while(gameObject.active)
		{
			if(canMove)
			{
				// Moves toward -z: a velocity of 4 covers 4 units a second.
				MyTransform.position += Vector3.forward * -velocity * Time.deltaTime;
			}
			
			// Player at z 20 and powerup at z 14 differ by 6, past the default 5, so it resets.
			if(Time.time > startTime + timeToLive || GameManager.PlayerTransform.position.z - MyTransform.position.z > amountPassedPlayerBeforeReset)
			{
				ResetPowerup();
			}
			yield return null;
		}
	}
	
	// timed effects run on the sub, since the powerup is reset as soon as it is picked up
	void GiveEffect()
	{
		PlayerSub player = GameManager.PlayerCharacter;
		// With duration 10 and a sub bonus of 2, a water ring with the upgrade's 5 lasts 17 s.
		float effectDuration = duration + player.powerupDurationBonus;
		
		switch(powerupType)
		{
			case PowerupType.LevelUp:
				player.PowerUp(true);
				break;
			case PowerupType.WaterRing:
				GameManager.PlayerController.AnimateWaterRing();
				player.StartCoroutine(ShootWaterRings(effectDuration + PlayerManager.Upgrades.WaterRingDurationBonus));
				break;
			case PowerupType.SupportBombardment:
				CallSupportSub(effectDuration + PlayerManager.Upgrades.SupportDurationBonus);
				break;
			case PowerupType.SpecialTorpedo:
				player.primaryWeaponKey = effectObjectName;
				player.tertiaryWeaponKey = effectObjectName;
				player.RestoreNormalTorpedoFire(effectDuration);
				break;
			case PowerupType.ShellMagnet:
				player.StartCoroutine(AttractShells(effectDuration));
				break;
		}
	}
	
	// waves of ring projectiles spread out from the sub in every direction
	IEnumerator ShootWaterRings(float ringDuration)
	{
		float endTime = Time.time + ringDuration;
		
		while(Time.time < endTime && !GameManager.PlayerCharacter.isDead)
		{
			for(int i = 0; i < ringProjectiles; i++)
			{
				GameObject ring = GameObjectPools.instance.CreateProjectile(effectObjectName);
				
				if(ring != null)
				{
					// Eight projectiles sit 45° apart; i = 2 gives 90°, straight up along y.
					float angle = i * (360f / ringProjectiles) * Mathf.Deg2Rad;
					Vector3 direction = new Vector3(0, Mathf.Sin(angle), Mathf.Cos(angle));
					
					Projectile projectile = ring.GetComponent<Projectile>();
					projectile.ShooterId = GameManager.PlayerCharacter.CharacterNumber;
					projectile.Direction = direction;
					ring.transform.position = GameManager.PlayerTransform.position + direction;
					ring.SetActiveRecursively(true);
					ProjectileManager.Projectiles.Add(projectile);
				}
			}
			yield return new WaitForSeconds(timeBetweenRings);
		}
	}
	
	// the support sub arrives behind the player, supports it for the duration and leaves
	void CallSupportSub(float supportDuration)
	{
		GameObject supportObject = GameObjectPools.instance.CreateEnemy(effectObjectName);
		
		if(supportObject != null)
		{
			PlayerSupport support = supportObject.GetComponent<PlayerSupport>();
			support.timeToLive = supportDuration;
			support.state = Character.CharacterState.Arriving;
			support.PointRelativeToSub = new Vector3(0, support.playerYDistance, 2);
			// It appears 5 units behind the sub at its support height.
			supportObject.transform.position = GameManager.PlayerTransform.position + new Vector3(0, support.playerYDistance, -5);
			supportObject.SetActiveRecursively(true);
			
			// counted like a spawned enemy, since ResetEnemy counts it off when it leaves
			GameManager.EnemiesAlive++;
		}
	}
	
	// shells swim to the sub for the duration; those still on their way at the end are counted in
	IEnumerator AttractShells(float magnetDuration)
	{
		GameManager.MoveShellsTowardsPlayer = true;
		// Magnets at t 0 and t 4, each 10 s, set the end to 14, so the first wakes at 10 and
		// leaves the shells to the second.
		magnetEndTime = Mathf.Max(magnetEndTime, Time.time + magnetDuration);
		yield return new WaitForSeconds(magnetDuration);
		if(Time.time < magnetEndTime)
		{
			yield break;
		}
		GameManager.MoveShellsTowardsPlayer = false;
		
		if(!GameManager.PlayerCharacter.isDead)
		{
			int shellsAttracted = 0;
			foreach(SingleShell shell in FindObjectsOfType(typeof(SingleShell)))
			{
				// Only active shells in an active hierarchy count; special shells are left alone.
				if(shell.gameObject.active && shell.transform.root.gameObject.active && !(shell is SpecialShell))
				{
					shell.ResetShell();
					shellsAttracted++;
				}
			}
			
			GameManager.PlayerCharacter.TallyShells(shellsAttracted);
			PlayerManager.Stats.ShellsCollected += shellsAttracted;
			GameManager.PlayerCharacter.SetShells(PlayerManager.PlayerShells);
		}
	}
}
