/*
 * Builds the main menu scene in code from placeholder objects and wires each screen to the objects
 * it drives. Build creates the shared pieces first: the camera's looping music source, the
 * carried-over player and prop managers, the shells display and the popups. It then hands them to
 * helpers that assemble the story screens, sub selection with the aquarium, and the fish market.
 * The shells label is shared by both story screens and the market, and the play button is shared
 * by Build and the sub selection. The sub models come from the UpgradesManager on the player
 * manager object, so their count follows its SubCharacters array.
 */
using UnityEngine;
using System.Collections.Generic;

//	"Start Menu Paid": story screen, sub selection, fish market, aquarium, options and credits.
//	Objects are made in the order their Awake needs: the camera, the kept objects, then what ObjectCleanup shows before it.
public static class MenuLevel
{
	public static void Build ()
	{
		// The MainCamera tag is what lets Camera.main find this object; the looping AudioSource
		// added here becomes the AudioManager's music source below.
		GameObject camera = Make.Object("Main Camera", null);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFade>();
		AudioSource music = camera.AddComponent<AudioSource>();
		music.loop = true;
		
		// Only the UpgradesManager's sub list is kept from the player manager object; it decides
		// how many sub models the selection screen gets.
		PlayerSub[] subCharacters = PlayerManagerObject.Build().GetComponent<UpgradesManager>().SubCharacters;
		PropManagerObject.Build();
		
		AudioManager audioManager = Make.Object("AudioManager", null).AddComponent<AudioManager>();
		audioManager.gameObject.AddComponent<AudioSource>();
		// The music plays through the camera's AudioSource, not the one just added to this object.
		audioManager.source = music;
		audioManager.fadeLength = 2f;
		audioManager.inGameSongs = new AudioClip[] { new AudioClip("menu theme") };
		
		// These two have no parent and are passed, as the same instances, to both story screens
		// and the fish market, so all of them show one shells display.
		UILabel shellsLabel = Make.Label(null, "ShellsLabel", "0");
		UISprite shellsSprite = Make.Sprite(null, "ShellsSprite");
		// The two screens share everything except startGame, which sets their scrolling, ending
		// and level to load.
		TapToContinueScreen story = StoryScreen("StoryScreen", false, shellsLabel, shellsSprite, audioManager);
		TapToContinueScreen playStory = StoryScreen("PlayStory", true, shellsLabel, shellsSprite, audioManager);
		GameObject loadingScreen = Make.Popup("LoadingScreen", "LOADING");
		GameObject quitPopup = Make.Popup("QuitPopup", "MENU_QUIT_CONFIRM");
		GameObject buyGamePopup = Make.Popup("BuyGamePopup", "MENU_BUY_FULL_GAME");
		
		ObjectCleanup cleanup = Make.Object("ObjectCleanup", null).AddComponent<ObjectCleanup>();
		cleanup.splashScreen = story.gameObject;
		cleanup.loadingScreenFromGame = loadingScreen;
		cleanup.confirmQuitPopup = quitPopup;
		cleanup.buyFullGamePopup = buyGamePopup;
		// The checkbox is a child of ObjectCleanup and the only object here made directly under
		// it.
		cleanup.vibrationCheckbox = Make.Object("VibrationCheckbox", cleanup.transform).AddComponent<UICheckbox>();
		
		DisplaySub displaySub = Make.Object("DisplaySub", null).AddComponent<DisplaySub>();
		displaySub.timeBetweenSpins = 6f;
		displaySub.rotationSpeed = 60f;
		
		// With state true this button shows the play story screen; the sub selection later
		// receives the same button object.
		GameObject playButton = Make.Button("PlayButton", playStory.gameObject, true);
		Make.Label(playButton.transform, "PlayButtonLabel", "MENU_PLAY");
		SubSelectionAndAquarium(subCharacters, playButton);
		FishMarket(shellsLabel);
		
		ControlVolume options = Make.Object("Options", null).AddComponent<ControlVolume>();
		options.musicSlider = Make.Slider(options.transform, "MusicSlider");
		options.soundEffectsSlider = Make.Slider(options.transform, "SoundEffectsSlider");
		options.musicSlider.functionName = "ChangeMusicVolume";
		options.soundEffectsSlider.functionName = "ChangeSoundEffectsVolume";
		
		GameObject credits = Make.Hidden("Credits", null);
		DisplayCredits displayCredits = credits.AddComponent<DisplayCredits>();
		displayCredits.duplicateLabel = Make.Label(credits.transform, "CreditsStart", "");
		displayCredits.creditsLabel = Make.Label(credits.transform, "CreditsLabel", "");
		displayCredits.scrollSpeed = 1f;
		displayCredits.maximumYValue = 30f;
		// Both buttons target the credits panel: the first (state true) shows it and the second
		// (state false) hides it again.
		Make.Button("CreditsButton", credits, true);
		Make.Button("CreditsBack", credits, false);
		
		GameObject buttonSound = Make.Object("ButtonSound", null);
		buttonSound.AddComponent<AudioSource>().clip = new AudioClip("button");
		buttonSound.AddComponent<EffectVolumeHandler>();
	}
	
	//	The story variant shows once and ends on a tap; the play variant scrolls, then starts the game
	private static TapToContinueScreen StoryScreen (string name, bool startGame, UILabel shellsLabel, UISprite shellsSprite, AudioManager audioManager)
	{
		// Panel, tap label and screen all start inactive, so nothing appears until a button or
		// ObjectCleanup activates the screen.
		GameObject panel = Make.Hidden(name + "Panel", null);
		UILabel storyLabel = Make.Label(panel.transform, name + "Label", "STORY_TEXT");
		GameObject tapLabel = Make.Label(null, name + "TapLabel", "TAP_TO_CONTINUE").gameObject;
		tapLabel.active = false;
		
		TapToContinueScreen screen = Make.Hidden(name, null).AddComponent<TapToContinueScreen>();
		screen.shellsLabel = shellsLabel.gameObject;
		screen.shellsSprite = shellsSprite.gameObject;
		screen.storyPanel = panel;
		screen.storyLabel = storyLabel;
		screen.tapToContinueLabel = tapLabel;
		screen.timeBeforeDisplayTapLabel = 2f;
		screen.timeBeforeDisplayStory = 1f;
		screen.scrollSpeed = 1.5f;
		screen.maximumYValue = 30f;
		screen.startGame = startGame;
		// For example, StoryScreen("PlayStory", true, ...) gives objects "PlayStoryPanel",
		// "PlayStoryLabel" and "PlayStoryTapLabel", stopScrolling true and levelToLoad "Game"; the
		// story variant gets false and a null level.
		screen.stopScrolling = startGame;
		screen.heightBeforeStop = 6f;
		screen.audioManager = audioManager;
		screen.levelToLoad = startGame ? "Game" : null;
		return screen;
	}
	
	private static void SubSelectionAndAquarium (PlayerSub[] subCharacters, GameObject playButton)
	{
		GameObject displayPoint = Make.Object("SubDisplayPoint", null);
		List<GameObject> subs = new List<GameObject>();
		
		foreach(PlayerSub sub in subCharacters)
		{
			GameObject model = Make.Object(sub.name, null);
			// Only the first model starts active, because subs.Count is 0 only on the first pass.
			// Four subs give true, false, false, false, and an empty array gives no models at all.
			model.active = subs.Count == 0;
			subs.Add(model);
		}
		
		//	made before SubSelection: its Awake puts the first sub back on show
		AquariumManager aquarium = Make.Object("Aquarium", null).AddComponent<AquariumManager>();
		Transform t = aquarium.transform;
		aquarium.timesDefeatedDisplayLabel = Make.Label(t, "TimesDefeatedTitle", "AQUARIUM_TIMES_DEFEATED");
		aquarium.timesDefeatedLabel = Make.Label(t, "TimesDefeatedLabel", "");
		aquarium.timesDefeatedByDisplayLabel = Make.Label(t, "TimesDefeatedByTitle", "AQUARIUM_TIMES_DEFEATED_BY");
		aquarium.timesDefeatedByLabel = Make.Label(t, "TimesDefeatedByLabel", "");
		aquarium.fishNameLabel = Make.Label(t, "FishNameLabel", "");
		aquarium.descriptionLabel = Make.Label(t, "DescriptionLabel", "");
		aquarium.funFactLabel = Make.Label(t, "FunFactLabel", "");
		aquarium.achievementProgressLabel = Make.Label(t, "ProgressLabel", "");
		aquarium.shellRewardLabel = Make.Label(t, "ShellRewardLabel", "");
		aquarium.shellRewardSprite = Make.Sprite(t, "ShellRewardSprite");
		// The badge sprites are not parented to the aquarium and start hidden.
		aquarium.currentSprite = Make.Sprite(null, "BadgeSprite");
		aquarium.nextSprite = Make.Sprite(null, "NextBadgeSprite");
		aquarium.currentSprite.gameObject.active = false;
		aquarium.nextSprite.gameObject.active = false;
		aquarium.draggablePanel = Make.Object("DescriptionPanel", t).AddComponent<UIDraggablePanel>();
		aquarium.initialSubTransform = displayPoint.transform;
		aquarium.timeToMove = 1f;
		aquarium.aquariumEnemies = new GameObject[]
		{
			AquariumEnemy("StarFish", 1),
			AquariumEnemy("ViperFish", 2),
			AquariumEnemy("Lobster", 4),
			AquariumEnemy("BlowFish", 5),
			AquariumEnemy("Mine", 8),
			AquariumEnemy("Turtle", 9),
			AquariumEnemy("HammerHead", 11),
			AquariumEnemy("Siren", 13),
			AquariumEnemy("Leviathan", 12)
		};
		// Story("Beginning") passes no badge names, so its linkedBadgesNames is an empty array
		// rather than null.
		aquarium.storyElements = new GameObject[]
		{
			Story("Beginning"),
			Story("HammerHead", "DefeatHammer"),
			Story("Siren", "DefeatSiren"),
			Story("Leviathan", "DefeatLevi")
		};
		
		SubSelection selection = Make.Object("SubSelection", null).AddComponent<SubSelection>();
		selection.subs = subs;
		selection.timeToMove = 0.5f;
		selection.speedProgressBar = Make.Slider(selection.transform, "SpeedBar");
		selection.fireRateProgressBar = Make.Slider(selection.transform, "FireRateBar");
		selection.healthProgressBar = Make.Slider(selection.transform, "HealthBar");
		selection.dodgeProgressBar = Make.Slider(selection.transform, "DodgeBar");
		selection.subNameLabel = Make.Label(selection.transform, "SubNameLabel", "");
		selection.playButton = playButton;
		selection.aquariumManager = aquarium;
		// The selection and the aquarium are linked in both directions, and the play button is
		// also handed to DeActivePlayButton on the selection object.
		selection.gameObject.AddComponent<DeActivePlayButton>().playButton = playButton;
		aquarium.subSelection = selection;
		aquarium.gameObject.AddComponent<AquariumButtons>().subSelectionPanel = selection.gameObject;
	}
	
	//	An enemy's aquarium card; its number is the enemy's CharacterNumber in the game level (Stats counts by it)
	private static GameObject AquariumEnemy (string characterName, int characterNumber)
	{
		// This uses new GameObject directly, so the card has no parent. For example, "Lobster"
		// gives the keys "AQUARIUM_LOBSTER_DESC" and "AQUARIUM_LOBSTER_FACT".
		GameObject go = new GameObject(characterName);
		go.layer = Art.Enemy;
		Art.Mesh<SkinnedMeshRenderer>(go);
		AquariumObject entry = go.AddComponent<AquariumObject>();
		entry.CharacterName = characterName;
		entry.CharacterNumber = characterNumber;
		entry.characterDescription = "AQUARIUM_" + characterName.ToUpper() + "_DESC";
		entry.characterFunFact = "AQUARIUM_" + characterName.ToUpper() + "_FACT";
		return Engine.MarkPrefab(go);
	}
	
	//	A part of the story, unlocked by its badges, with the object it shows
	private static GameObject Story (string part, params string[] linkedBadgesNames)
	{
		// For example, Story("HammerHead", "DefeatHammer") gives "StoryHammerHead" with keys
		// "STORY_HAMMERHEAD_NAME" and "STORY_HAMMERHEAD_TEXT", plus a child
		// "StoryHammerHeadDisplay" that carries an AquariumObject.
		GameObject go = new GameObject("Story" + part);
		StoryElement story = go.AddComponent<StoryElement>();
		story.displayName = "STORY_" + part.ToUpper() + "_NAME";
		story.displayText = "STORY_" + part.ToUpper() + "_TEXT";
		story.linkedBadgesNames = linkedBadgesNames;
		story.objectToDisplay = Make.Object("Story" + part + "Display", go.transform);
		story.objectToDisplay.AddComponent<AquariumObject>();
		return Engine.MarkPrefab(go);
	}
	
	private static void FishMarket (UILabel shellsLabel)
	{
		FishMarketDisplay market = Make.Object("FishMarket", null).AddComponent<FishMarketDisplay>();
		Transform t = market.transform;
		// This is the same shells label the story screens were given in Build.
		market.shellsLabel = shellsLabel;
		market.itemDescriptionLabel = Make.Label(t, "MarketHelpLabel", "MARKET_SELECT_ITEM");
		market.itemName = Make.Label(t, "ItemNameLabel", "");
		market.itemDescription = Make.Label(t, "ItemDescriptionLabel", "");
		market.itemCost = Make.Label(t, "ItemCostLabel", "");
		market.itemUse = Make.Label(t, "ItemUseLabel", "");
		market.itemAlreadyBought = Make.Label(t, "ItemBoughtLabel", "");
		market.itemScrollBar = Make.Object("ItemScrollBar", t).AddComponent<UIScrollBar>();
		
		// Every entry is a child of the market object; only the last three consumables are single
		// use.
		market.usableItems = new UsableItem[]
		{
			MarketItem<MachinePower>(t, "MACHINEPOWER", 1000, false),
			MarketItem<Fuel>(t, "FUEL", 800, false),
			MarketItem<DodgeKing>(t, "DODGEKING", 1200, false),
			MarketItem<GunPower>(t, "GUNPOWER", 2500, false),
			MarketItem<Secondary>(t, "SECONDARY", 1500, false),
			MarketItem<SuperMultiplier>(t, "SUPERMULTIPLIER", 300, true),
			MarketItem<BubblePower>(t, "BUBBLEPOWER", 200, true),
			MarketItem<Friendlies>(t, "FRIENDLIES", 250, true),
			SubItem(t, SubUnlocker.subToUnlock.Tank, 3000),
			SubItem(t, SubUnlocker.subToUnlock.Stealth, 3500),
			SubItem(t, SubUnlocker.subToUnlock.Warfare, 4000)
		};
		
		BuyItem buy = Make.Object("BuyButton", t).AddComponent<BuyItem>();
		// Both popups are made hidden and without a parent, not under the market.
		buy.confirmPopUpBox = Make.Popup("ConfirmPurchasePopup", "MARKET_CONFIRM_PURCHASE");
		buy.insufficientShellsPopupBox = Make.Popup("InsufficientShellsPopup", "MARKET_NOT_ENOUGH_SHELLS");
	}
	
	private static T MarketItem<T> (Transform parent, string key, int cost, bool singleUse) where T : UsableItem
	{
		// The object takes the component type's name. For example, MarketItem<Fuel> gives object
		// "Fuel" with item name "MARKET_FUEL", description key "MARKET_FUEL_DESC" and cost 800.
		T usable = Make.Object(typeof(T).Name, parent).AddComponent<T>();
		// GetUninitializedObject runs no constructor, so any Item field not set below stays zero
		// or null.
		Item item = Make.Serialized<Item>();
		item.name = "MARKET_" + key;
		item.descriptionKey = "MARKET_" + key + "_DESC";
		item.cost = cost;
		item.singleUse = singleUse;
		usable.Item = item;
		return usable;
	}
	
	//	One SubUnlocker for each sub that is bought (the first sub is always unlocked): TankUnlocker, StealthUnlocker, WarfareUnlocker
	private static SubUnlocker SubItem (Transform parent, SubUnlocker.subToUnlock sub, int cost)
	{
		// For example, Tank gives key "TANK" (item "MARKET_TANK", cost 3000). The object is first
		// named "SubUnlocker" by MarketItem and is renamed "TankUnlocker" on the next line, so the
		// three unlockers end up with distinct names.
		SubUnlocker unlocker = MarketItem<SubUnlocker>(parent, sub.ToString().ToUpper(), cost, false);
		unlocker.gameObject.name = sub + "Unlocker";
		unlocker.chosenSub = sub;
		return unlocker;
	}
}
