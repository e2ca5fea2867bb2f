using UnityEngine;

//	"Game": the run. Objects are made in the order their Awake needs: the camera, the kept objects, the GameManager
//	(its Awake brings in the sub), the HUD, the managers, the first-time intro, and last the pools, whose copies
//	look for all of these as they are made.
public static class GameLevel
{
	public static void Build ()
	{
		SetLayerMatrix();
		
		//	The camera looks along -x at the play field (x = 2), so the screen's right is +z; the sub starts at z = 0
		GameObject camera = Make.Object("Main Camera", null);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(22f, 0f, 14.32f);
		camera.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothCameraAdvance>().pushAmount = 5f;
		CameraShake shake = camera.AddComponent<CameraShake>();
		shake.shakeIntensity = 0.02f;
		shake.shakeDuartion = 0.5f;
		camera.AddComponent<CameraFade>();
		AudioSource music = camera.AddComponent<AudioSource>();
		music.loop = true;
		
		PlayerManagerObject.Build();
		PropManagerObject.Build();
		
		GameManager gameManager = Make.Object("GameManager", null).AddComponent<GameManager>();
		gameManager.transform.position = new Vector3(2f, -0.75f, 0f);
		
		shake.hud = Make.Object("HUD", null);
		TutorialManager tutorial = Hud(shake.hud.transform, gameManager);
		FirstTimeIntro(tutorial);
		
		EnemySpawnManager spawner = Make.Object("EnemySpawnManager", null).AddComponent<EnemySpawnManager>();
		spawner.gameObject.AddComponent<AudioSource>();
		spawner.timeBetweenSpawnEnemy = 4f;
		spawner.timeBetweenFormationSpawn = 20f;
		spawner.timeBetweenBossBattle = 120f;
		spawner.attackerTierUpgrade = 3;
		spawner.projectileTierUpgrade = 3;
		spawner.stableTierUpgrade = 3;
		spawner.enemyTimesDefeatedBeforeSwarm = 10;
		spawner.timeBetweenDifficultyIncrease = 30f;
		spawner.difficultyIncreasePercentage = 0.05f;
		spawner.bossEncounterSoundEffect = new AudioClip("boss encounter");
		GameObject warning = Make.Object("BossWarning", null);
		warning.AddComponent<TextMesh>().text = "BOSS_WARNING";
		warning.AddComponent<ObjectDisabler>().timeToLive = 5f;
		spawner.bossEncounterWarning = Engine.MarkPrefab(warning);
		
		GameObject shell = GamePrefabs.Shell();
		GamePrefabs.Pickups(shell);
		Make.Object("ProjectileManager", null).AddComponent<ProjectileManager>();
		
		AudioManager audioManager = Make.Object("AudioManager", null).AddComponent<AudioManager>();
		audioManager.gameObject.AddComponent<AudioSource>();
		audioManager.source = music;
		audioManager.fadeLength = 2f;
		audioManager.inGameSongs = new AudioClip[] { new AudioClip("game theme") };
		audioManager.defeatedTheme = new AudioClip("defeated theme");
		audioManager.entranceSoundEffect = new AudioClip("entrance");
		
		GamePrefabs.Pools(shell);
	}
	
	//	What touches what: the sub, its shots, the enemies and their shots, the pickups and the rocks; nothing else
	private static void SetLayerMatrix ()
	{
		for(int a = 0; a < 32; a++)
		{
			for(int b = a; b < 32; b++)
			{
				Physics.IgnoreLayerCollision(a, b, true);
			}
		}
		
		Collide(Art.Player, Art.Default, Art.Enemy, Art.Pickup, Art.Rock, Art.EnemyShot, Art.Beam, Art.Reflective);
		Collide(Art.Enemy, Art.Default, Art.Ring, Art.PlayerShot, Art.Torpedo);
		
		foreach(int shot in new int[] { Art.Ring, Art.PlayerShot, Art.Torpedo })
		{
			Collide(shot, Art.Rock, Art.EnemyShot, Art.Reflective);
		}
	}
	
	private static void Collide (int layer, params int[] others)
	{
		foreach(int other in others)
		{
			Physics.IgnoreLayerCollision(layer, other, false);
		}
	}
	
	//	The HUD and its panels. Widgets are named after the fields that hold them, so `show` and `click` find them.
	private static TutorialManager Hud (Transform hud, GameManager gameManager)
	{
		DisplayManager display = Make.Object("DisplayManager", hud).AddComponent<DisplayManager>();
		
		GameObject status = Make.Object("StatusPanel", hud);
		display.shellsLabel = Make.Label(status.transform, "shellsLabel", "0");
		display.multiplierLabel = Make.Label(status.transform, "multiplierLabel", "0");
		display.healthCircleTexture = Filled(status.transform, "healthCircleTexture");
		display.healthCircleBackgroundTexture = Filled(status.transform, "healthCircleBackgroundTexture");
		display.dodgeTexture = Filled(status.transform, "dodgeTexture");
		DisplayTime time = Make.Object("timeLabel", status.transform).AddComponent<DisplayTime>();
		time.myLabel = time.gameObject.AddComponent<UILabel>();
		
		display.swarmLabel = Hide(Make.Label(hud, "swarmLabel", "SWARM_INCOMING"));
		display.dodgeInfoLabel = Hide(Make.Label(hud, "dodgeInfoLabel", ""));
		display.hammerheadSprite = Hide(Make.Sprite(hud, "hammerheadSprite"));
		display.sirenSprite = Hide(Make.Sprite(hud, "sirenSprite"));
		display.leviathanSprite = Hide(Make.Sprite(hud, "leviathanSprite"));
		display.bossHealthBar = Hide(Make.Slider(hud, "bossHealthBar"));
		display.multiplierAnimationLength = 0.5f;
		display.multiplierGrowthAmount = 2;
		display.healthChangeAnimationLength = 0.5f;
		//	The swarm label starts shown and each flash toggles it: an odd count leaves it hidden before the swarm comes
		display.numberOfFlashes = 5;
		display.timeSpecialLabelVisibile = 1.5f;
		display.specialLabelSpeed = 2f;
		display.timeToMoveTutorialLabel = 0.5f;
		display.dodgeChargedSoundEffect = new AudioClip("dodge charged");
		
		//	The special shell count floats up from the sub in the world; DisplayManager makes its copy
		GameObject specialShellLabel = Make.Object("specialShellLabel", null);
		Art.Mesh<MeshRenderer>(specialShellLabel);
		specialShellLabel.AddComponent<TextMesh>();
		display.specialShellLabel = Engine.MarkPrefab(specialShellLabel);
		display.waterFilter = Make.Object("waterFilter", null);
		Art.Mesh<MeshRenderer>(display.waterFilter).sharedMaterial.SetColor("_TintColor", new Color(0f, 0.4f, 0.7f, 0.3f));
		
		display.tutorialPanel = Make.Hidden("tutorialPanel", hud);
		display.tutorialDescriptionLabel = Make.Label(display.tutorialPanel.transform, "tutorialDescriptionLabel", "");
		display.duplicatedTutorialDescriptionLabel = Make.Label(display.tutorialPanel.transform, "duplicatedTutorialDescriptionLabel", "");
		display.duplicatedTutorialDescriptionLabel.transform.localPosition = new Vector3(0f, 200f, 0f);
		display.tutorialTapLabel = Hide(Make.Label(hud, "tutorialTapLabel", "TUTORIAL_TAP"));
		display.checkMarkTexture = Hide(Make.Object("checkMarkTexture", hud).AddComponent<UITexture>());
		display.tutorialEndButtons = Make.Hidden("tutorialEndButtons", hud);
		RespawnButton(display.tutorialEndButtons, gameManager, true);
		
		display.pauseScreenPanel = Make.Hidden("pauseScreenPanel", hud);
		Make.Label(display.pauseScreenPanel.transform, "pauseLabel", "PAUSED");
		display.optionHandler = Make.Object("optionHandler", display.pauseScreenPanel.transform).AddComponent<InGameOptions>();
		display.optionsObject = Make.Hidden("optionsObject", hud);
		ControlVolume volume = display.optionsObject.AddComponent<ControlVolume>();
		volume.musicSlider = Make.Slider(volume.transform, "musicSlider");
		volume.soundEffectsSlider = Make.Slider(volume.transform, "soundEffectsSlider");
		volume.musicSlider.functionName = "ChangeMusicVolume";
		volume.soundEffectsSlider.functionName = "ChangeSoundEffectsVolume";
		
		display.gameOverPanel = Make.Hidden("gameOverPanel", hud);
		Transform gameOver = display.gameOverPanel.transform;
		display.accuracyLabel = Make.Label(gameOver, "accuracyLabel", "");
		display.minutesAliveLabel = Make.Label(gameOver, "minutesAliveLabel", "");
		display.bossesDefeatedLabel = Make.Label(gameOver, "bossesDefeatedLabel", "");
		display.fishDefeatedLabel = Make.Label(gameOver, "fishDefeatedLabel", "");
		display.shellsCollectedLabel = Make.Label(gameOver, "shellsCollectedLabel", "");
		display.powerupsCollectedLabel = Make.Label(gameOver, "powerupsCollectedLabel", "");
		display.finalScoreLabel = Make.Label(gameOver, "finalScoreLabel", "");
		RespawnButton(Make.Object("PlayAgainButton", gameOver), gameManager, false);
		
		display.loadingScreen = Make.Hidden("loadingScreen", hud);
		Make.Label(display.loadingScreen.transform, "loadingLabel", "LOADING");
		display.itemsDeActivatedOnExit = new GameObject[] { status, display.pauseScreenPanel, display.optionsObject, display.gameOverPanel };
		
		//	The pause panel's menu and quit buttons and their confirmation popup's buttons send to the pause button
		PauseManager pause = Make.Object("PauseButton", hud).AddComponent<PauseManager>();
		pause.gameObject.AddComponent<UISprite>();
		pause.timeToFadeOnQuit = 1f;
		pause.confirmationPopupBox = Make.Hidden("confirmationPopupBox", hud);
		pause.popupDescriptionLabel = Make.Label(pause.confirmationPopupBox.transform, "popupDescriptionLabel", "");
		Make.MessageButton("MainMenuButton", display.pauseScreenPanel.transform, pause.gameObject, "DisplayReturnToMainMenuPopup");
		Make.MessageButton("QuitButton", display.pauseScreenPanel.transform, pause.gameObject, "DisplayQuitGamePopup");
		Make.MessageButton("ConfirmButton", pause.confirmationPopupBox.transform, pause.gameObject, "ConfirmQuit");
		Make.MessageButton("CancelButton", pause.confirmationPopupBox.transform, pause.gameObject, "CancelQuit");
		//	Once the game is over the pause panel can't open: the game-over panel has its own way to the menu
		Make.MessageButton("GameOverMenuButton", gameOver, pause.gameObject, "DisplayReturnToMainMenuPopup");
		
		TutorialManager tutorial = Make.Object("TutorialManager", hud).AddComponent<TutorialManager>();
		tutorial.waitTapTime = 4f;
		tutorial.upArrowSprite = Hide(Make.Sprite(hud, "upArrowSprite"));
		tutorial.torpedoSprite = Hide(Make.Sprite(hud, "torpedoSprite"));
		tutorial.tutorialSteps = new GameObject[]
		{
			TutorialStep<MovementStep>("TUTORIAL_MOVEMENT"),
			TutorialStep<FiringStep>("TUTORIAL_FIRING"),
			TutorialStep<PowerupsStep>("TUTORIAL_POWERUPS")
		};
		return tutorial;
	}
	
	//	The play-again button, or at the tutorial's end the button that starts the game
	private static void RespawnButton (GameObject button, GameManager gameManager, bool fromTutorial)
	{
		RespawnPlayer respawn = button.AddComponent<RespawnPlayer>();
		respawn.gameManager = gameManager;
		respawn.fromTutorial = fromTutorial;
	}
	
	private static UIFilledSprite Filled (Transform parent, string name)
	{
		return Make.Object(name, parent).AddComponent<UIFilledSprite>();
	}
	
	private static T Hide<T> (T widget) where T : Component
	{
		widget.gameObject.active = false;
		return widget;
	}
	
	private static GameObject TutorialStep<T> (string key) where T : TutorialStep
	{
		T step = Make.Object(typeof(T).Name, null).AddComponent<T>();
		step.instructionKey = key;
		step.completionKey = key + "_DONE";
		return Engine.MarkPrefab(step.gameObject);
	}
	
	//	A new player's first run: the up alert once the sub passes it, meteors on the floor that hurt a sub that
	//	stays low, then the torpedo alert stops the camera until the rocks ahead are shot. GameManager hides it all
	//	for a player who has played before.
	private static void FirstTimeIntro (TutorialManager tutorial)
	{
		FirstTimeTutorial intro = Make.Object("FirstTimeTutorial", null).AddComponent<FirstTimeTutorial>();
		intro.goUpSprite = tutorial.upArrowSprite;
		intro.torpedoSprite = tutorial.torpedoSprite;
		Art.Point(intro.transform, "UpAlert", new Vector3(2f, 0f, 25f)).gameObject.AddComponent<UpAlert>().numberOfFlashes = 3;
		
		//	Far enough apart that the sub's flashing after a hit is over before the next one
		foreach(float z in new float[] { 35f, 50f, 65f })
		{
			GamePrefabs.Rock(intro.transform, "Meteor", new Vector3(2f, -8.5f, z), new Vector3(1f, 4f, 1f)).AddComponent<RockObstacle>();
		}
		
		TorpedoAlert torpedoAlert = Art.Point(intro.transform, "TorpedoAlert", new Vector3(2f, 0f, 75f)).gameObject.AddComponent<TorpedoAlert>();
		torpedoAlert.rocksToDestroy = GamePrefabs.BreakableRocks(intro.transform, new Vector3(2f, -9f, 87f), new Vector3(2f, -3f, 87f));
	}
}
