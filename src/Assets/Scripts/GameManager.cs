using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the game level: spawns the selected sub, keeps the run's shared state in statics and ends
/// each run at the game over panel, where the stats are saved.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	public static PlayerSub PlayerCharacter;
	public static SideScrollerController PlayerController;
	public static Transform PlayerTransform;
	public static CameraShake CameraShake;
	public static int EnemiesAlive;
	public static int PowerupsAlive;
	public static bool GamePaused;
	public static bool DisplayGameOver;
	public static bool MoveShellsTowardsPlayer;
	public static bool PlayerInBonusZone;
	public static bool StopAdvancingCamera;
	public static Vector3 StartingSubPosition;
	public static Vector3 StartingCameraPosition;
	public static float TimePanningCamera = 2.0f;

	//	The objects of the first-time intro: the up alert, the torpedo alert and its rocks
	private FirstTimeTutorial firstTimeTutorial;
	private float runStartTime;

	private void Awake ()
	{
		Instance = this;
		// Statics outlive a level load, so the flags left by the last visit to this level are
		// cleared here.
		ResetGameStatics();

		//	The sub starts where this object stands, the camera where it stands
		StartingSubPosition = transform.position;
		StartingCameraPosition = Camera.main.transform.position;
		CameraShake = Camera.main.GetComponent<CameraShake>();

		// SelectedCharacterIndex must be a valid index into SubCharacters.
		PlayerSub selectedSub = PlayerManager.Upgrades.SubCharacters[PlayerManager.SelectedCharacterIndex];
		GameObject sub = (GameObject)Instantiate(selectedSub.gameObject);
		sub.transform.position = StartingSubPosition;
		sub.SetActiveRecursively(true);

		PlayerCharacter = sub.GetComponent<PlayerSub>();
		PlayerController = sub.GetComponent<SideScrollerController>();
		PlayerTransform = sub.transform;

		//	The camera advance reads the camera push as soon as it starts
		EnemySpawnManager.Instance.LoadCameraReference();
	}

	private void Start ()
	{
		//	A player with no play time saved yet gets the first-time intro, which opens with the tutorial
		firstTimeTutorial = (FirstTimeTutorial)FindObjectOfType(typeof(FirstTimeTutorial));

		if(PlayerManager.Stats.TotalPlayTime == 0)
		{
			TutorialManager.Instance.FirstTimePlaying = true;
			PlayerManager.Settings.playTutorial = true;
		}
		else
		{
			// firstTimeTutorial is null unless the level holds an active FirstTimeTutorial; it is
			// used here and in StartGameFromTutorial.
			firstTimeTutorial.gameObject.SetActiveRecursively(false);
		}

		EnemySpawnManager.Instance.SetupEnemies(!PlayerManager.Settings.playTutorial);
		SpawnPowerups.Instance.SetUpPowerups();
		PropManager.instance.InstantiateGameProps();
		PropManager.instance.CreateInitialProps();
		DisplayManager.Instance.ChangeHealthSprites();
		PlayerCharacter.SetShells(PlayerManager.PlayerShells);
		AudioManager.Instance.StartEntrance();

		if(PlayerManager.Settings.playTutorial)
		{
			TutorialManager.Instance.StartTutorial();
		}
		else
		{
			BeginRun();
		}
	}

	public static bool CanSpawn ()
	{
		// Spawning waits for the pools and stops while the sub is dead, in the bonus zone or
		// paused.
		return GameObjectPools.DoneLoading && !PlayerCharacter.isDead && !PlayerInBonusZone && !GamePaused;
	}

	public static bool CanSpawnBoss ()
	{
		// Bosses also wait until the player leaves the cavern.
		return CanSpawn() && !PropManager.instance.PlayerInCavern;
	}

	public void RespawnPlayer ()
	{
		DisplayManager.Instance.gameOverPanel.SetActiveRecursively(false);
		AudioManager.Instance.ResumeBackgroundMusic();

		//	Clear what the last run left behind
		PropManager.instance.PlayerInCavern = false;
		DisplayManager.Instance.ResetBossBattleSprites();
		SpawnPowerups.Instance.largeShellReward.GetComponent<ShellReward>().ResetShells();

		//	Enemies and a boss still out would wait ahead of the new run and keep their pooled copies taken
		foreach(Enemy enemy in FindObjectsOfType(typeof(Enemy)))
		{
			enemy.ResetEnemy();
		}

		// RestartRun puts the camera back at its start before it is pushed again.
		RestartRun();

		//	The camera stopped advancing at game over
		EnemySpawnManager.Instance.PushCamera();
	}

	public void StartGameFromTutorial ()
	{
		DisplayManager displayManager = DisplayManager.Instance;

		PlayerManager.Settings.playTutorial = false;
		displayManager.tutorialPanel.SetActiveRecursively(false);
		displayManager.tutorialTapLabel.gameObject.active = false;
		displayManager.tutorialEndButtons.SetActiveRecursively(false);

		//	Resuming from a pause at the torpedo alert shows these buttons too: they end the first-time intro then
		if(TutorialManager.Instance.FirstTimePlaying)
		{
			TutorialManager.Instance.FirstTimePlaying = false;
			TutorialManager.Instance.TutorialSpriteStatus(false);
			firstTimeTutorial.gameObject.SetActiveRecursively(false);
		}

		RestartRun();
	}

	//	The torpedo alert sets playTutorial, so a pause there brings the tutorial panel back: it ends as the tutorial does
	public static void StartGameFromFirstTime ()
	{
		Instance.StartGameFromTutorial();
	}

	public static void ReturnToMainMenu ()
	{
		// Saved before the statics are cleared, since the save reads DisplayGameOver.
		SaveRunLeftFromPause();
		ResetGameStatics();
		// CanSpawn gives false until the pools report loaded again.
		GameObjectPools.DoneLoading = false;
	}

	//	Quitting from the pause menu
	private void OnApplicationQuit ()
	{
		if(GamePaused)
		{
			SaveRunLeftFromPause();
		}
	}

	//	The pause menu's exits end the run as a game over does: its single use items spent and, unless it was the tutorial,
	//	the first-time intro or already over, its time saved
	private static void SaveRunLeftFromPause ()
	{
		LockSingleUseItems();
		if(!DisplayGameOver && !PlayerManager.Settings.playTutorial && !TutorialManager.Instance.FirstTimePlaying)
		{
			// Measured from the start of the current run, so a run left from pause still counts
			// its time.
			PlayerManager.Stats.UpdateTimeStats(Time.time - Instance.runStartTime);
			PlayerManager.Settings.SaveSettings();
		}
	}

	//	Single use items are spent once a run is over. The fish market holds no items when the game level was started on its own.
	private static void LockSingleUseItems ()
	{
		if(PlayerManager.FishMarket.LoadedProgress)
		{
			PlayerManager.FishMarket.LockSingleUseItems();
		}
	}

	private static void ResetGameStatics ()
	{
		EnemiesAlive = 0;
		PowerupsAlive = 0;
		GamePaused = false;
		DisplayGameOver = false;
		MoveShellsTowardsPlayer = false;
		PlayerInBonusZone = false;
		StopAdvancingCamera = false;
	}

	//	Puts the sub and the camera back at the start and begins a new run from there
	private void RestartRun ()
	{
		PlayerCharacter.RestorePlayer();
		PlayerTransform.position = StartingSubPosition;
		Camera.main.transform.position = StartingCameraPosition;

		PlayerController.ControllerEnabled = true;
		PlayerController.CanShoot = true;
		PlayerController.CanMoveDown = true;
		PlayerController.ReEnterCave();

		EnemySpawnManager.Instance.SetupEnemies(true);
		PropManager.instance.RestartPropSpawns();
		BeginRun();
	}

	private void BeginRun ()
	{
		// DisplayGameOver must be false here, or the new run's WaitForGameOver would pass its game
		// over wait at once.
		ResetGameStatics();

		//	Settings saves the total plus this run's count, so the run is added in before it is cleared
		PlayerManager.Stats.TotalEnemiesDefeated += PlayerManager.Stats.EnemiesDefeated;
		PlayerManager.Stats.ResetInGameStats();
		//	The multiplier starts each run where a new sub starts it
		PlayerManager.Stats.TorpedoMultiplier = PlayerManager.Upgrades.MultiplierAtSpawn;
		DisplayManager.Instance.SetPlayerMultiplier(PlayerManager.Stats.TorpedoMultiplier);

		SpawnPowerups.Instance.BeginPowerupSpawns();
		DisplayTime.Instance.RestartTimeDisplay();
		StartCoroutine(WaitForGameOver());
	}

	private IEnumerator WaitForGameOver ()
	{
		// StartCoroutine runs this up to the first yield at once, so the run's time starts in the
		// frame BeginRun is called.
		runStartTime = Time.time;

		while(!PlayerCharacter.isDead)
		{
			yield return null;
		}

		// Time alive ends at death; the wait for the game over panel is not counted.
		float timeAlive = Time.time - runStartTime;

		while(!DisplayGameOver)
		{
			yield return null;
		}

		Stats stats = PlayerManager.Stats;
		stats.CalculateAccuracy();
		stats.UpdateTimeStats(timeAlive);

		// Truncated: 87.9 shows as 87%.
		int accuracy = (int)stats.TorpedoAccuracy;
		int minutesAlive = DisplayTime.Instance.Minutes;
		int bossesDefeated = EnemySpawnManager.Instance.BossesDefeated;

		DisplayManager displayManager = DisplayManager.Instance;
		displayManager.accuracyLabel.text = accuracy + "%";
		displayManager.minutesAliveLabel.text = minutesAlive.ToString();
		displayManager.bossesDefeatedLabel.text = bossesDefeated.ToString();
		displayManager.fishDefeatedLabel.text = stats.EnemiesDefeated.ToString();
		displayManager.shellsCollectedLabel.text = stats.ShellsCollected.ToString();
		displayManager.powerupsCollectedLabel.text = stats.PowerupsCollected.ToString();

		//	The final score adds up the numbers shown above it
		int finalScore = accuracy + minutesAlive + bossesDefeated + stats.EnemiesDefeated + stats.ShellsCollected + stats.PowerupsCollected;
		displayManager.finalScoreLabel.text = finalScore.ToString();
		displayManager.gameOverPanel.SetActiveRecursively(true);

		AudioManager.Instance.PlayDefeatedSong();
		LockSingleUseItems();
		PlayerManager.Settings.SaveSettings();
	}
}
