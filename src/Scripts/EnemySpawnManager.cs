/*
 * Runs enemy, formation, swarm and boss spawning for a run through several coroutines that share a
 * few flags. LoadCameraReference must run first, because it builds the boss rotation, caches the
 * camera and keeps copies of the inspector timings. SetupEnemies then resets everything to those
 * copies, shuffles the enemy pools and starts the coroutines, each of which loops until the player
 * dies. canSpawn, waitingForBossSpawn, swarmIncoming and FightingBoss decide who may spawn: a
 * pending boss blocks normal spawns until the field is empty. EndBossBattle then waits for the
 * boss to disappear, restores the camera, lengthens the boss interval and restarts the boss and
 * warning coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a boss pool name with its position in the boss rotation; NextBossIndex returns that
/// position for the current bossTier.
/// </summary>
public struct BossSpawnInfo
{
	string bossName;
	int bossIdentifier;
	public BossSpawnInfo(string bossName, int bossIdentifier)
	{
		this.bossName = bossName;
		this.bossIdentifier = bossIdentifier;
	}

	#region Properties
	public string BossName
	{
		get
		{
			return this.bossName;
		}

		set
		{
			bossName = value;
		}
	}

	public int BossIdentifier
	{
		get
		{
			return this.bossIdentifier;
		}
		set
		{
			bossIdentifier = value;
		}
	}
	#endregion
}
public class EnemySpawnManager : MonoBehaviour
{
	#region PrivateVariables
	SmoothCameraAdvance cameraAdvance;

	/// <summary>
	/// Only the first attackerTier entries can be drawn, and the same holds for the other pools and
	/// their tiers, so SetupEnemies' shuffle changes which names are available early in a run.
	/// </summary>
	string[] attackers = {"ViperFish", "SwordFish","StarFish"};
	int attackerTier = 1;

	string[] projectiles = {"BlowFish", "Octopus","SeaHorse"};
	int projectileTier = 1;

	string[] stables = {"Mine", "Turtle","NuclearBarrel","Lobster"};
	int stableTier = 1;

	string[] bossNames = {"HammerHead","Siren","Leviathan"};
	BossSpawnInfo[] bosses;
	int bossTier = 0;

	/// <summary>
	/// Number of formation names eligible for a random pick; it starts at 3 and grows by one per
	/// spawned formation, up to FormationNames.Length.
	/// </summary>
	int formationTier = 3;

	bool canSpawn = true;
	bool swarmReady = true;
	bool waitingForBossSpawn = false;
	bool swarmIncoming = false;
	bool swarming = false;

	#endregion

	#region PublicVariables

	public static Dictionary<int, string> SwarmAvailabilityPerEnemy;	
	public int enemyTimesDefeatedBeforeSwarm = 0;

	public float timeBetweenSpawnEnemy;
	/// <summary>
	/// Each Copy field keeps the inspector value so SetupEnemies can undo the changes made by
	/// IncreaseDifficulty and EndBossBattle.
	/// </summary>
	float timeBetweenSpawnEnemyCopy;

	public float timeBetweenFormationSpawn;
	float timeBetweenFormationSpawnCopy;

	public float timeBetweenBossBattle;
	float timeBetweenBossBattleCopy;

	int attackersSpawned;
	int projectilesSpawned;
	int stableSpawned;

	public bool FightingBoss;

	public int attackerTierUpgrade;
	public int projectileTierUpgrade;
	public int stableTierUpgrade;

	public AudioClip bossEncounterSoundEffect;
	public GameObject bossEncounterWarning;

	GameObject bossCharacter;

	/// <summary>
	/// Camera push saved before a boss stops the camera; it is restored when the boss ends, on
	/// reset and on destroy.
	/// </summary>
	float previousCameraPush;

	float timeBeforeBossWarning;
	public float timeBetweenDifficultyIncrease;
	public float difficultyIncreasePercentage;

	int bossesDefeated;
	static EnemySpawnManager instance;
	#endregion

	#region Properties

	public int NextBossIndex()
	{
		return bosses[bossTier].BossIdentifier;
	}

	public float PreviousCameraPush
	{
		get
		{
			return this.previousCameraPush;
		}
	}

	public bool SwarmIncoming
	{
		get
		{
			return this.swarmIncoming;
		}
	}
	public bool Swarming
	{
		get
		{
			return this.swarming;
		}
	}

	public int BossesDefeated
	{
		get
		{
			return this.bossesDefeated;
		}
		set
		{
			bossesDefeated = value;
		}
	}
	/// <summary>
	/// Found lazily with FindObjectOfType; if none exists an error is logged and null is returned.
	/// </summary>
	public static EnemySpawnManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (EnemySpawnManager)FindObjectOfType(typeof(EnemySpawnManager));
				if(!instance)
				{
					Debug.LogError("Could not find an instance of EnemySpawnManager");
				}
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// Must run before SetupEnemies, which restores cameraAdvance and the timing copies set here.
	/// The warning is instantiated hidden, 100 units up, and the field then refers to this scene
	/// instance instead of the prefab.
	/// </summary>
	public void LoadCameraReference()
	{
		bosses = new BossSpawnInfo [PropManager.instance.numberOfBosses];

		for(int i = 0; i< bossNames.Length; i++)
		{
			bosses[i] = new BossSpawnInfo(bossNames[i],i);
		}


		cameraAdvance = Camera.main.GetComponent<SmoothCameraAdvance>();
		previousCameraPush = cameraAdvance.pushAmount;

		timeBetweenSpawnEnemyCopy = timeBetweenSpawnEnemy;
		timeBetweenFormationSpawnCopy = timeBetweenFormationSpawn;
		timeBetweenBossBattleCopy = timeBetweenBossBattle;
		
		GameObject newWarning = (GameObject)Instantiate(bossEncounterWarning);
		newWarning.transform.position +=(Vector3.up * 100);
		newWarning.SetActiveRecursively(false);

		bossEncounterWarning = newWarning;
	}

	public void SetupEnemies(bool spawnEnemies)
	{
		FightingBoss = false;

		canSpawn = true;
		waitingForBossSpawn = false;
		swarmIncoming = false;
		swarming = false;
		swarmReady = true;

		cameraAdvance.pushAmount = previousCameraPush;
		bossCharacter = null;
		timeBetweenSpawnEnemy = timeBetweenSpawnEnemyCopy;
		timeBetweenFormationSpawn = timeBetweenFormationSpawnCopy;
		timeBetweenBossBattle = timeBetweenBossBattleCopy;
		// The warning comes 15 s before the boss timer fires; with a 60 s interval it appears at
		// 45 s.
		timeBeforeBossWarning = timeBetweenBossBattle - 15.0f;

		attackerTier = 1;
		stableTier = 1;
		projectileTier = 1;
		bossTier = 0;
		formationTier = 3;
		bossesDefeated = 0;

			
		ShuffleArray<string>(ref attackers);
		ShuffleArray<string>(ref projectiles);
		ShuffleArray<string>(ref stables);

	PropManager.instance.NextBossIndex();

		if(spawnEnemies)
		{
			// Stopping all coroutines keeps a restart from running duplicate loops; it also stops
			// any swarm or boss-end coroutine left from the previous run.
			StopAllCoroutines();
			StartCoroutine(UpdateGameEnemies());
			StartCoroutine(UpdateGameFormations());
			StartCoroutine(UpdateGameBoss());
			StartCoroutine(WarnPlayerOfBoss());
			StartCoroutine(IncreaseDifficulty());
		}
	}

	public void PushCamera()
	{
		cameraAdvance.ReAdvance();
	}
	
	//	One warning for each boss, its time before the boss battle; the end of a battle starts the next
	IEnumerator WarnPlayerOfBoss()
	{
		if(!GameManager.PlayerCharacter.isDead)
		{
			 yield return new WaitForSeconds(timeBeforeBossWarning);
			
			if(GameManager.CanSpawn())
			{
				float x = 2.0f;
				float y = SideScrollerController.middle / 2.0f;
				float z = SideScrollerController.rightEdge + 5.0f + GameManager.PlayerTransform.position.z;
				
				bossEncounterWarning.transform.position = new Vector3(x, y, z);
				bossEncounterWarning.SetActiveRecursively(true);
			}

			yield return null;
		}
	}

	IEnumerator EndBossBattle()
	{
		// Polled once per second; the boss counts as defeated once its object is destroyed or
		// inactive.
		while(!GameManager.PlayerCharacter.isDead)
		{
			yield return new WaitForSeconds(1.0f);

			if(FightingBoss)
			{
				if(bossCharacter == null || !bossCharacter.active)
				{
					FightingBoss = false;

					GameManager.PlayerController.enabled = true;

					cameraAdvance.pushAmount = previousCameraPush;

					canSpawn = true;
					waitingForBossSpawn = false;

					AudioManager.Instance.ResumeBackgroundMusic();

					// Each defeat lengthens the wait by half: 60 s becomes 90 s, with the next
					// warning at 75 s.
					timeBetweenBossBattle *= 1.5f;

					// UpdateGameBoss's outer loop ends once FightingBoss is set, so a fresh one is
					// started for the next boss.
					StartCoroutine(UpdateGameBoss());
					timeBeforeBossWarning = timeBetweenBossBattle - 15.0f;
					StartCoroutine(WarnPlayerOfBoss());
					SpawnPowerups.Instance.SpawnPlayerReward(0);
				 PropManager.instance.RestartPropSpawns();
					bossesDefeated++;
					DisplayManager.Instance.ResetBossBattleSprites();
					PlayerManager.Achievements.SetProgressToAchievement("ThreeBosses", bossesDefeated);

					PropManager.instance.RestartCavernSpawn();
				}
			}
		}
	}
	
	IEnumerator UpdateGameEnemies()
	{
		while(!GameManager.PlayerCharacter.isDead)
		{
			yield return new WaitForSeconds(timeBetweenSpawnEnemy);

			if(!FightingBoss && canSpawn && !waitingForBossSpawn && !swarmIncoming && GameManager.CanSpawn())
			{
				// Integer Random.Range excludes its upper bound, so each category has a
				// one-in-three chance, and within it an index from 0 to tier minus 1 is drawn.
				int randomType = Random.Range(0,3);
				if(randomType == 0)
				{
					SpawnEnemy(attackers[Random.Range(0,attackerTier)]);
					attackersSpawned++;
				}
				else if(randomType == 1)
				{
					SpawnEnemy(projectiles[Random.Range(0,projectileTier)]);
					projectilesSpawned++;
				}
				else
				{
					SpawnEnemy(stables[Random.Range(0,stableTier)]);
					stableSpawned++;
				}
			}

			// Runs on every tick, even when nothing was spawned.
			UpdateTiers();
		}
	}
	
	IEnumerator UpdateGameFormations()
	{
		while(!GameManager.PlayerCharacter.isDead)
		{
			yield return new WaitForSeconds(timeBetweenFormationSpawn);

			if(!FightingBoss && !waitingForBossSpawn && !swarmIncoming && GameManager.CanSpawn())
			{
				SpawnFormation(Random.Range(0,formationTier));

				// After a formation, single-enemy spawns pause for 2 s; canSpawn is restored only
				// if no boss wait began in the meantime.
				canSpawn = false;
				yield return new WaitForSeconds(2.0f);
				if(!waitingForBossSpawn)
				{
					canSpawn = true;
				}
			}
		}
	}
	
	IEnumerator UpdateGameBoss()
	{
		// Ends once a boss fight starts; EndBossBattle starts a new one afterwards.
		while(!GameManager.PlayerCharacter.isDead && !FightingBoss)
		{
			yield return new WaitForSeconds(timeBetweenBossBattle);
			canSpawn = false;
			waitingForBossSpawn = true;

			while(!FightingBoss)
			{
				// Checked each second until the field has no enemies or powerups counted alive and
				// no swarm is pending. Because the check accepts values below zero, both counters
				// are set back to 0.
				if(GameManager.EnemiesAlive <= 0 && GameManager.PowerupsAlive <= 0 && GameManager.CanSpawnBoss() && !swarmIncoming)
				{
					GameManager.EnemiesAlive = 0;
					GameManager.PowerupsAlive = 0;
					FightingBoss = true;
					GameManager.PlayerController.ControllerEnabled = false;
					SpawnBoss();
					StartCoroutine(EndBossBattle());
				}

				yield return new WaitForSeconds(1.0f);
			}
		}


	}

	/// <summary>
	/// A swarm starts only when normal spawning is currently allowed and no boss is pending or
	/// active.
	/// </summary>
	public void StartSwarm(int characterNumber, string characterName)
	{
		if(swarmReady && canSpawn && !FightingBoss && !waitingForBossSpawn)
		{
			canSpawn = false;

			swarmIncoming = true;
			DisplayManager.Instance.BeginFlashSwarmLabel();
			StartCoroutine(SpawnSwarm(characterName));
		}
	}
	IEnumerator SpawnSwarm(string characterName)
	{
		// Timeline: 8 s of warning, then 10 to 14 spawns one second apart, a reward 5 s after the
		// last spawn, and another 30 s before a new swarm is allowed.
		yield return new WaitForSeconds(8.0f);
		swarming = true;
		int spawns = Random.Range(10,15);

		for(int i = 0; i < spawns; i++)
		{
			SpawnEnemy(characterName);
			yield return new WaitForSeconds(1.0f);
		}

		swarming = false;
		swarmIncoming = false;

		if(!waitingForBossSpawn)
		{
			canSpawn = true;
		}
		
		swarmReady = false;

		yield return new WaitForSeconds(5.0f);
		SpawnPowerups.Instance.SpawnPlayerReward(0);
		
		yield return new WaitForSeconds(30.0f);
		swarmReady = true;
	}

	/// <summary>
	/// Stops the camera and saves its previous push. If the pool returns no boss, the tier is not
	/// advanced and EndBossBattle sees a null boss and ends the fight on its next poll.
	/// </summary>
	void SpawnBoss()
	{
		audio.PlayOneShot(bossEncounterSoundEffect);

		previousCameraPush = cameraAdvance.pushAmount;
		cameraAdvance.pushAmount = 0.0f;

		bossCharacter = GameObjectPools.instance.CreateEnemy(bosses[bossTier].BossName);

		if(bossCharacter == null)
		{
			return;
		}

		bossCharacter.SetActiveRecursively(true);
		bossTier++;

		// Wraps the rotation back to the first boss.
		if(bossTier == bosses.Length)
		{
			bossTier = 0;
		}

		PropManager.instance.NextBossIndex();
	}
	
	void SpawnEnemy(string enemyName)
	{
		GameObject newEnemy = GameObjectPools.instance.CreateEnemy(enemyName);

		if(newEnemy == null)
		{
			return;
		}

		newEnemy.SetActiveRecursively(true);
		// Only enemies the pool actually returned are counted alive.
		GameManager.EnemiesAlive++;
	}
	
	void SpawnFormation(int index)
	{
		float x = 2.0f;
		float z = SideScrollerController.distanceToSpawnEnemies + 10.0f + GameManager.PlayerTransform.position.z;
		Vector3 spawnPosition = new Vector3(x, SideScrollerController.middle, z);
		
		GameObject newEnemy = GameObjectPools.instance.CreateFormation(GameObjectPools.instance.FormationNames[index]);
		
		if(newEnemy != null)
		{
			newEnemy.transform.position = spawnPosition;			
			newEnemy.SetActiveRecursively(true);
			
			if(formationTier < GameObjectPools.instance.FormationNames.Length)
			{
				formationTier++;
			}
			
			// Each direct child of the formation counts as one live enemy.
			GameManager.EnemiesAlive += newEnemy.transform.childCount;
		}
	}
	
	void UpdateTiers()
	{
		// A tier rises only when the counter equals the upgrade value, after which the counter
		// restarts; with attackerTierUpgrade 5, the fifth attacker unlocks tier 2.
		if(attackerTier < attackers.Length && attackersSpawned == attackerTierUpgrade)
		{
			attackerTier++;
			attackersSpawned = 0;
		}
		
		if(projectileTier < projectiles.Length && projectilesSpawned == projectileTierUpgrade)
		{
			projectileTier++;
			projectilesSpawned = 0;
		}
		
		
		if(stableTier < stables.Length && stableSpawned == stableTierUpgrade)
		{
			stableTier++;
			stableSpawned = 0;
		}
	}

	void OnDestroy()
	{
		cameraAdvance.pushAmount = previousCameraPush;
	}

	/// <summary>
	/// Swaps each position i in turn with an index drawn from the whole array, which may be i
	/// itself.
	/// </summary>
	void ShuffleArray<T>(ref T[] arrayToShuffle)
	{
		T aux;
		int randomIndex = 0;
		int lastIndex = -1;
		for (int i = 0; i < arrayToShuffle.Length; i++)
		{
			randomIndex = Random.Range(0, arrayToShuffle.Length);
			while(randomIndex == lastIndex)
			{
				randomIndex = Random.Range(0, arrayToShuffle.Length);
			}
			
			aux = arrayToShuffle[randomIndex];
			arrayToShuffle[randomIndex] = arrayToShuffle[i];
			arrayToShuffle[i] = aux;
		}
	}

	/// <summary>
	/// Skipped during a boss fight or a pending swarm. Each tick shrinks the enemy and formation
	/// intervals by the percentage (0.1 turns 2.0 s into 1.8 s) until they reach the 0.5 s and 5 s
	/// floors, and lengthens the powerup interval by the same fraction.
	/// </summary>
	IEnumerator IncreaseDifficulty()
	{
		while(!GameManager.PlayerCharacter.isDead)
		{
			yield return new WaitForSeconds(timeBetweenDifficultyIncrease);

			if(!FightingBoss && !SwarmIncoming)
			{
				if(timeBetweenSpawnEnemy > 0.5f)
				{
					timeBetweenSpawnEnemy -= (timeBetweenSpawnEnemy) * difficultyIncreasePercentage;
				}

				if(timeBetweenFormationSpawn > 5.0f)
				{
					timeBetweenFormationSpawn -= (timeBetweenFormationSpawn) * difficultyIncreasePercentage;
				}

				SpawnPowerups.Instance.timeBetweenPowerupSpawns += SpawnPowerups.Instance.timeBetweenPowerupSpawns * difficultyIncreasePercentage;
			}
		}
	}
}
