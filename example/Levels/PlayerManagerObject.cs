/*
 * Builds a single GameObject and stacks every component on it in turn: PlayerManager, the
 * achievements with their popup, the upgrades with the subs, FishMarket, Stats, Settings and an
 * AudioSource. Badge turns a key into a badge whose text and sprite names are derived from that
 * key. The subs come from SubPrefabs, and each one gets an aquarium card at the same index.
 */
using UnityEngine;

//	The object kept from level to level: the player's progress, badges, upgrades, stats and settings.
//	Each level that has it builds it after its main camera; PlayerManager keeps the first copy and drops the others.
public static class PlayerManagerObject
{
	public static GameObject Build ()
	{
		GameObject go = new GameObject("PlayerManager");
		go.AddComponent<PlayerManager>();
		
		AchievementManager achievements = go.AddComponent<AchievementManager>();
		// The order here is the order AchievementManager holds. Each key also sets the badge's
		// text keys and its unlocked sprite name.
		achievements.achievements = new Achievement[]
		{
			Badge("Shells", 500, 50),
			Badge("HammerHead", 50, 100),
			Badge("ThreeBosses", 3, 300),
			Badge("LazyNuke", 10, 200),
			Badge("DefeatHammer", 1, 100),
			Badge("DefeatSiren", 1, 100),
			Badge("DefeatLevi", 1, 100),
			Badge("Torpedo", 50, 50),
			Badge("Harpoon", 50, 50),
			Badge("Dual", 50, 50),
			Badge("Survive", 5, 50),
			//	one for each enemy, by its CharacterName
			Badge("StarFish", 20, 25),
			Badge("ViperFish", 20, 25),
			Badge("Lobster", 20, 25),
			Badge("Turtle", 20, 25),
			Badge("BlowFish", 20, 25),
			Badge("Mine", 20, 25),
			Badge("SwordFish", 20, 25),
			Badge("Octopus", 20, 25),
			Badge("SeaHorse", 20, 25),
			Badge("NuclearBarrel", 20, 25),
			Badge("Siren", 10, 50),
			Badge("Leviathan", 10, 50)
		};
		
		GameObject popup = Make.Object("AchievementPopup", go.transform);
		popup.AddComponent<BoxCollider>().enabled = false;
		achievements.achievementDisplayPanel = popup;
		achievements.achievementUnlockedName = Make.Label(popup.transform, "AchievementName", "");
		achievements.achievementUnlockSound = new AudioClip("achievement");
		// The popup is hidden only after its label has been added, so the label starts hidden with
		// it.
		popup.SetActiveRecursively(false);
		
		UpgradesManager upgrades = go.AddComponent<UpgradesManager>();
		upgrades.SubCharacters = SubPrefabs.Build();
		// Parallel to SubCharacters: the card at index i describes the sub at index i.
		upgrades.SubAquariumDescriptions = new AquariumObject[upgrades.SubCharacters.Length];
		
		for(int i = 0; i < upgrades.SubCharacters.Length; i++)
		{
			upgrades.SubAquariumDescriptions[i] = SubDescription(upgrades.SubCharacters[i]);
		}
		
		// These match SubPrefabs' order (0 Bathysphere, 1 Tank, 2 Stealth, 3 Warfare).
		upgrades.tankSubIndex = 1;
		upgrades.stealthSubIndex = 2;
		upgrades.warfareSubIndex = 3;
		
		go.AddComponent<FishMarket>();
		
		Stats stats = go.AddComponent<Stats>();
		//	enemy numbers (CharacterNumber) run from 1 (StarFish) to 14 (JellyFish); 0 is the player
		stats.numberOfEnemies = 15;
		stats.MaximumShellReward = 5;
		
		go.AddComponent<Settings>();
		go.AddComponent<AudioSource>();
		
		return go;
	}
	
	private static Achievement Badge (string key, float progressNeeded, int rewardPoints)
	{
		// No constructor runs, so any field that isn't set here keeps its default value.
		Achievement badge = Make.Serialized<Achievement>();
		badge.key = key;
		badge.name = "BADGE_" + key.ToUpper();
		badge.lockedDescription = badge.name + "_LOCKED";
		badge.unlockedDescription = badge.name + "_UNLOCKED";
		badge.lockedSpriteName = "badge_locked";
		// The sprite name keeps the key's case while the name upper-cases it: "Shells" gives
		// "badge_Shells" and "BADGE_SHELLS".
		badge.unlockedSpriteName = "badge_" + key;
		badge.progressNeeded = progressNeeded;
		badge.rewardPoints = rewardPoints;
		badge.dateEarned = string.Empty;
		return badge;
	}
	
	//	The aquarium's card for a sub
	private static AquariumObject SubDescription (PlayerSub sub)
	{
		// For the Tank sub this makes "TankDescription", with the keys "AQUARIUM_TANK_DESC" and
		// "AQUARIUM_TANK_FACT".
		AquariumObject description = new GameObject(sub.name + "Description").AddComponent<AquariumObject>();
		description.CharacterName = sub.CharacterName;
		description.characterDescription = "AQUARIUM_" + sub.name.ToUpper() + "_DESC";
		description.characterFunFact = "AQUARIUM_" + sub.name.ToUpper() + "_FACT";
		Engine.MarkPrefab(description.gameObject);
		return description;
	}
}
