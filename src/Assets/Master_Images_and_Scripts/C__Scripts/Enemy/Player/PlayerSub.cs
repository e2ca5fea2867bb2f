/*
 * Drives the player's sub: Awake applies the spawn upgrades in PlayerManager.Upgrades to health,
 * damage, weapon level, dodge cooldown and multiplier, and saves the original weapon keys and
 * dodge time so later resets can restore them. Firing takes projectiles from GameObjectPools by
 * weapon key, places them at the shot transforms and registers them in
 * ProjectileManager.Projectiles. Damage passes to Character.Damage only while invincibleCount is
 * not positive. A surviving hit starts FlashCharacter, and a fatal one starts DeathAnimation. That
 * ends in RespawnPlayer in normal play, or, during the first-time tutorial, restores the sub and
 * pans the camera back. Shell methods update PlayerManager totals, achievements and the shells
 * label.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerSub : Character
{
	public float subDistanceFromEdge = 3f;
	public float primaryShotInterval;
	public float secondaryShotInterval;
	/// <summary>
	/// Raised once in Awake by DamageBuffAtSpawn.
	/// </summary>
	public float torpedoDamage;
	public Transform primaryShotTransform;
	public Transform secondaryShotTransform;
	public Transform tertiaryShotTransform;
	
	[NonSerialized]
	public bool isUnlocked;
	public float powerupDurationBonus;
	
	public string primaryWeaponKey = "Torpedo";
	private string secondaryWeaponKey = "Harpoon";
	// abbreviated version of secondary weapon key - only used for spawning HD harpoons (since the original gets replaced every time you press the hs button)
	private string shortSecondaryWeaponKey = "HN";
	public string tertiaryWeaponKey = "Torpedo";
	
	public int shells;
	/// <summary>
	/// Added on top of startingHealthPoints only when RestorePlayer refills health. Awake ignores
	/// it.
	/// </summary>
	[NonSerialized]
	public int healthBuff;
	
	private bool collectingHammerheadShells = false;
	private bool canDodge = true;
	private bool gameOver = false;
	public SkinnedMeshRenderer skinnedMesh;
	
	private int level;
	
	private DisplayManager displayManager;

	private AudioClip secondarySoundEffect;
	public AudioClip shellCollectedSoundEffect;
	public AudioClip levelOneShotSoundEffect;
	public AudioClip levelTwoShotSoundEffect;
	public AudioClip levelThreeSoundEffect;
	public AudioClip dodgeSoundEffect;

	public float distanceFromBottomCushion;
	
	public float timeBetweenDodges;
	/// <summary>
	/// Captured in Awake after the dodge divisor is applied, so RestorePlayer resets to the
	/// upgraded cooldown rather than the inspector value.
	/// </summary>
	private float originalTimeBetweenDodges;
	
	public GameObject entranceLight;
	
	public string healthSpriteName;

	/// <summary>
	/// Saved in Awake so RestoreTorpedo can undo a timed change to primaryWeaponKey and
	/// tertiaryWeaponKey.
	/// </summary>
	private string originalPrimaryWeaponKey;
	private string originalTertiaryWeaponKey;
	
	public Vector3 bubbleEncapsulationOffset;
	
	public string SecondaryWeaponKey
	{
		get
		{
			return secondaryWeaponKey;	
		}
		set
		{
			secondaryWeaponKey = value;	
		}
	}
	
	public string ShortSecondaryWeaponKey
	{
		get
		{
			return shortSecondaryWeaponKey;	
		}
		set
		{
			shortSecondaryWeaponKey = value;	
		}
	}
	
	public bool CollectingHammerheadShells
	{
		get
		{
			return collectingHammerheadShells;	
		}
		set
		{
			collectingHammerheadShells = value;	
		}
	}
	
	public bool GameOver
	{
		get
		{
			return gameOver;	
		}
		set
		{
			gameOver = value;	
		}
	}
	
	public int Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
		}
	}
	
	public AudioClip SecondarySoundEffect
	{
		get
		{
			return secondarySoundEffect;
		}
		set
		{
			secondarySoundEffect = value;	
		}
	}

	public bool CanDodge
	{
		get
		{
			return canDodge;
		}
		set
		{
			canDodge = value;
		}
	}
	
	// Early Initialization
	private void Awake()
	{
		displayManager = DisplayManager.Instance;
		SetReferences();
			
		if(skinnedMesh != null)
			MyRenderer = skinnedMesh.GetComponent<Renderer>();
			
		// Changing startingHealthPoints itself makes every later refill in RestorePlayer include
		// the upgrade.
		startingHealthPoints += PlayerManager.Upgrades.HealthBuffAtSpawn;
		currentHealthPoints = startingHealthPoints;
		torpedoDamage += PlayerManager.Upgrades.DamageBuffAtSpawn;
		// For example, LevelBuffAtSpawn 1 gives level 2, so the sub starts with an extra health
		// point and the upgrade_harpoon animation plays.
		level = 1 + PlayerManager.Upgrades.LevelBuffAtSpawn;
		
		if(level > 1)
			currentHealthPoints++;
					
		// The divisor is only applied above 1, so 0 or 1 leaves the cooldown unchanged; 4 seconds
		// with a divisor of 2 becomes 2 seconds.
		if(PlayerManager.Upgrades.DodgeCooldownDivisor > 1)
			timeBetweenDodges /= PlayerManager.Upgrades.DodgeCooldownDivisor;
		
		originalTimeBetweenDodges = timeBetweenDodges;
		
		PlayerManager.Stats.TorpedoMultiplier = PlayerManager.Upgrades.MultiplierAtSpawn;
		displayManager.multiplierLabel.text = PlayerManager.Stats.TorpedoMultiplier.ToString();
		
		// DodgeAnimation's wait factor 10/4.5 is the reciprocal of this 0.45 speed, so the two
		// must change together.
		MyAnimation["dodge"].speed = .45f;
		MyAnimation["dodge_harpoon"].speed = .90f;
		MyAnimation["dodge_dtorpedo"].speed = .90f;
		originalPrimaryWeaponKey = primaryWeaponKey;
		originalTertiaryWeaponKey = tertiaryWeaponKey;
		
		if(level == 2)
			MyAnimation.PlayQueued("upgrade_harpoon", QueueMode.PlayNow);
		else if(level == 3)
			MyAnimation.PlayQueued("upgrade_dtorpedo", QueueMode.PlayNow);
	}
	
	// Runs right after Awake
	// Ensures that collider is enabled for GameOver scene,
	//  however, this code does not actually fix the bug - we're not sure why/when PlayerSub is being disabled
	void OnEnable()
	{
		// this conditional was added to keep this warning message from appearing before the game has initially loaded
		if(GameManager.PlayerCharacter != null && MyCollider != null)
			MyCollider.enabled = true;
	}

	public void Shoot()
	{	
		// If the pool returns null, nothing is fired, no sound plays and no shot is counted.
		GameObject gObject = GameObjectPools.instance.CreateProjectile(primaryWeaponKey);
		
		if(gObject != null)
		{
			Projectile projectile = gObject.GetComponent<Projectile>();
			projectile.ShooterId = CharacterNumber;
			gObject.transform.position = primaryShotTransform.position;
			projectile.Direction = Vector3.forward;
			gObject.SetActiveRecursively(true);	
			ProjectileManager.Projectiles.Add(projectile);
			// Levels outside 1 to 3 still fire the primary torpedo, but with no sound.
			switch(level)
			{
				case 1:
					if(PlayerManager.SoundEffectsVolume > 0)
						MyAudio.PlayOneShot(levelOneShotSoundEffect);
					break;
				case 2:
					if(PlayerManager.SoundEffectsVolume > 0)
						MyAudio.PlayOneShot(levelTwoShotSoundEffect);
					break;
				case 3:
					// at level 3 there are three torpedoes being spawned,
					//   this leads to the sounds being played three times, so we prevent that here
					// (since this method calls the other version of Shoot methhod)
					if(PlayerManager.SoundEffectsVolume > 0)
						MyAudio.PlayOneShot(levelThreeSoundEffect);
					Shoot(tertiaryShotTransform);
					break;
			}
			// The overload counts its own torpedo too, so a level 3 volley adds 2 to TorpedoShots.
			PlayerManager.Stats.TorpedoShots++;
		}		
	}
	
	/// <summary>
	/// Fires the tertiary weapon key from the given transform without playing any sound; only the
	/// level 3 branch of Shoot calls it here.
	/// </summary>
	public void Shoot(Transform shotTransform)
	{
		GameObject gObject;
		
		gObject = GameObjectPools.instance.CreateProjectile(tertiaryWeaponKey);
		
		if(gObject != null)
		{

			Projectile projectile = gObject.GetComponent<Projectile>();
			projectile.ShooterId = CharacterNumber;
			// The shot starts half a unit behind the transform, so a transform at z 10 spawns it
			// at z 9.5.
			gObject.transform.position = shotTransform.position - Vector3.forward*.5f;
			projectile.Direction = Vector3.forward;
			gObject.SetActiveRecursively(true);	
			ProjectileManager.Projectiles.Add(projectile);
			PlayerManager.Stats.TorpedoShots++;	
		}		
	}
	
	public void ShootSecondary()
	{	
		GameObject gObject;
		
		gObject = GameObjectPools.instance.CreateProjectile(secondaryWeaponKey);
		
		// The sound plays before the null check, so it sounds even when the pool returns nothing.
		if(SecondarySoundEffect != null && PlayerManager.SoundEffectsVolume > 0)
			MyAudio.PlayOneShot(SecondarySoundEffect);
		
		if(gObject != null)
		{

			Projectile projectile = gObject.GetComponent<Projectile>();
			projectile.ShooterId = CharacterNumber;
			gObject.transform.position = secondaryShotTransform.position;
			gObject.SetActiveRecursively(true);	
			ProjectileManager.Projectiles.Add(projectile);
		}
	}
	
	/// <summary>
	/// Refills health to startingHealthPoints plus healthBuff, clears the game over and dead flags,
	/// and shows the sub again. Outside the first-time tutorial, it moves the sub down 100 units,
	/// the opposite of DeathAnimation's 100-unit lift, and starts a flash for temporary
	/// invulnerability.
	/// </summary>
	public void RestorePlayer()
	{
		timeBetweenDodges = originalTimeBetweenDodges;
		displayManager.ResetDodgeCooldown();
		// Other stats will be set in the respective cave enter methods.
		gameOver = false;
		isDead = false;
		currentHealthPoints = startingHealthPoints + healthBuff;
		collectingHammerheadShells = false;
		MyCollider.enabled = true;
		MyRenderer.enabled = true;
		if(!TutorialManager.Instance.FirstTimePlaying)
		{
			MyTransform.position = MyTransform.position + new Vector3(0,-100,0);
			StartCoroutine(FlashCharacter());
		}
	}
	
	/// <summary>
	/// Only flags game over, saves settings and stops shell attraction. Health and position are
	/// restored separately by RestorePlayer.
	/// </summary>
	public void RespawnPlayer()
	{
		PlayerManager.Settings.SaveSettings();
		GameManager.DisplayGameOver = true;
		gameOver = true;
		GameManager.MoveShellsTowardsPlayer = false;
		CollectingHammerheadShells = false;

	}
	
	/// <summary>
	/// Changes only the label, not PlayerManager.PlayerShells.
	/// </summary>
	public void SetShells(int amount)
	{
		displayManager.shellsLabel.text = amount.ToString();
	}
	
	public void AddShells(int amount)
	{
		if(PlayerManager.SoundEffectsVolume > 0)
			MyAudio.PlayOneShot(shellCollectedSoundEffect);
		
		// For example, amount 5 adds 5 to PlayerShells, to the Shells achievement, to
		// TotalShellsCollected and to ShellsCollected, and also to HammerHead while
		// CollectingHammerheadShells is set.
		PlayerManager.PlayerShells = PlayerManager.PlayerShells + amount;
		displayManager.shellsLabel.text = PlayerManager.PlayerShells.ToString();
		
		PlayerManager.Achievements.AddProgressToAchievement("Shells", amount);
		if(CollectingHammerheadShells)
			PlayerManager.Achievements.AddProgressToAchievement("HammerHead", amount);
		PlayerManager.Stats.TotalShellsCollected += amount;
	
		PlayerManager.Stats.ShellsCollected += amount;
	}
	
	// This method is the same as AddShells except that it does not increment
	//  ShellsCollected stat in PlayerStats (dims attracting scallops powerup does this)
	public void TallyShells(int amount)
	{
		// Also plays no sound, leaves the shells label unchanged and never counts toward
		// HammerHead.
		PlayerManager.PlayerShells = PlayerManager.PlayerShells + amount;
		
		PlayerManager.Achievements.AddProgressToAchievement("Shells", amount);
		PlayerManager.Stats.TotalShellsCollected += amount;
	}
	
	/// <summary>
	/// Does nothing while dead. Going up caps level at 3, and at the cap it replays the
	/// upgrade_dtorpedo animation. Going down lowers level and health by one each without
	/// refreshing the health display.
	/// </summary>
	public void PowerUp(bool up)
	{
		if(!isDead)
		{
			if(up)
			{
				if(level < 3)
					level++;
					
				switch(level)
				{
					case 2:
						// in the case that the player is upgrading from level 1,
						// it is a waste to upgrade from 3hp to 2hp, since the very next powerup
						//	upgrades it back to 3hp, so we add 1 hp
						if(currentHealthPoints != startingHealthPoints)
						{
							// For example, startingHealthPoints 3 with 2 current becomes 3. At
							// full health nothing is added.
							currentHealthPoints++;
							displayManager.HealthDisplayChanged();
						}
						MyAnimation.PlayQueued("upgrade_harpoon", QueueMode.PlayNow);
						break;
					case 3:
						MyAnimation.PlayQueued("upgrade_dtorpedo", QueueMode.PlayNow);
						break;
				}
			} 
			else
			{
				level--;
				currentHealthPoints--;
			}
		}
	}
	
	/// <summary>
	/// Disables the collider for the hit pose length, then toggles the renderer six times at 0.3
	/// seconds each (1.8 seconds). An even count leaves visibility as it started. The counter is
	/// then set to 0, not decremented.
	/// </summary>
	private IEnumerator FlashCharacter()
	{
		invincibleCount++;
		MyCollider.enabled = false;
		
		GameManager.CameraShake.StartSmallShakeWhenHit();
		
		yield return new WaitForSeconds(animation["hit_pose_harpoon"].length);
		
		for(int i =0; i <6; i++)
		{
			MyRenderer.enabled = !MyRenderer.enabled;
			yield return new WaitForSeconds(.3f);
		}
		
		
		invincibleCount = 0;
		MyCollider.enabled = true;
	}
	
	public void StartFlashCharacter() // added to stop coroutine when plyer is hit with bombs, prevent character from disappearing
	{
		StartCoroutine(FlashCharacter());
	}
	
	public override void Damage(int amount, int id)
	{
		// Hits are ignored while any invincibility is counted or after death.
		if(invincibleCount <= 0 && !isDead)
		{
			base.Damage(amount, id);
			if(PlayerPrefs.GetInt("Vibration") == 1)
				Handheld.Vibrate();
	
			GameManager.PlayerController.AnimateHit();

			if(!isDead)
			{
				StartCoroutine(FlashCharacter());
				PlayerManager.Stats.TotalTimesHit++;
			}
			else
			{
				// The explosion waits for the hit_pose clip to finish.
				StartCoroutine(DeathAnimation(MyAnimation["hit_pose"].length));
				PlayerManager.Stats.TotalTimesHit++;
				
				PlayerManager.Stats.TotalTimesDefeated++;
			}
			
			// Every accepted hit drops the weapon level back to 1, whether or not the sub
			// survives.
			level = 1;
			invincibleCount = 0;
		
			displayManager.HealthDisplayChanged();
		}
	}
	
	/// <summary>
	/// Normal play records the enemy from LastHitID, lifts the sub 100 units out of view, waits 1.5
	/// seconds and calls RespawnPlayer. In the first-time tutorial, it restores the player instead,
	/// stops the controller's coroutines, moves the sub to its start position and pans the camera
	/// back before re-entering the cave.
	/// </summary>
	public IEnumerator DeathAnimation(float waitPeriod)
	{	
		if(MyCollider != null)
			MyCollider.enabled = false;
		
		yield return new WaitForSeconds(waitPeriod);
		
		DisplayExplosion();
		
		if(!TutorialManager.Instance.FirstTimePlaying)
		{
			PlayerManager.Stats.DefeatedByEnemy(LastHitID);
		
			MyTransform.position = MyTransform.position + new Vector3(0,100,0);
			yield return new WaitForSeconds(1.5f);
			
			RespawnPlayer();
		}
		else
		{
			TutorialManager.Instance.TutorialSpriteStatus(false);
			RestorePlayer();
			
			GameManager.PlayerController.StopAllCoroutines();
			GameManager.PlayerTransform.position =  GameManager.StartingSubPosition;
			
			float startTime = Time.time;
			while(Time.time < startTime + GameManager.TimePanningCamera)
			{
				// The lerp factor is elapsed time over TimePanningCamera, applied from the
				// camera's current position, so halfway through the pan t is 0.5.
				Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, GameManager.StartingCameraPosition, (Time.time - startTime)/GameManager.TimePanningCamera);
				yield return null;
			}
			// Snaps to the exact target, since the last frame of the loop may stop short of it.
			Camera.main.transform.position = GameManager.StartingCameraPosition;
			GameManager.PlayerController.ReEnterCave();
		}

	}
	
	public void Dodge(float waitPeriod)
	{
		StartCoroutine(DodgeAnimation(waitPeriod));
	}
	
	/// <summary>
	/// Disables the collider and adds one invincibility count for the scaled wait. canDodge is set
	/// false here and not set back in this method; the display manager's dodge cooldown follows the
	/// wait.
	/// </summary>
	public IEnumerator DodgeAnimation(float waitPeriod)
	{
		if(PlayerManager.SoundEffectsVolume > 0)
		{
			MyAudio.PlayOneShot(dodgeSoundEffect);
		}
		
		if(MyCollider != null)
			MyCollider.enabled = false;
		
		invincibleCount++;
		canDodge = false;
		
		// For example, a waitPeriod of 0.9 seconds waits 2 seconds, the length of a 0.9-second
		// clip played at 0.45 speed.
		yield return new WaitForSeconds(waitPeriod * (10f/4.5f));
		
		if(MyCollider != null)
			MyCollider.enabled = true;
		invincibleCount--;
		
		displayManager.BeginDodgeCooldown();
	}
	
	public void DisableEntranceLight()
	{
		entranceLight.active = false;
	}
	
	/// <summary>
	/// After waitTime, puts both torpedo keys back to their Awake values, whatever changed them in
	/// the meantime.
	/// </summary>
	public void RestoreNormalTorpedoFire(float waitTime)
	{
		StartCoroutine(RestoreTorpedo(waitTime));
	}
	
	private IEnumerator RestoreTorpedo(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		primaryWeaponKey = originalPrimaryWeaponKey;
		tertiaryWeaponKey = originalTertiaryWeaponKey;
	}
}
