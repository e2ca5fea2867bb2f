/*
 * Checks that saved progress comes back when the program starts again on the same data folder.
 * Progress takes a snapshot of everything saved, as strings in a fixed order. The first test edits
 * stats, saves, and plays a run with purchases and volume changes. It then compares that snapshot
 * with one taken after a fresh start, and also reads the menus' labels. The second test checks the
 * defaults when there is no file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

//	Progress survives a new start of the program through PlayerSettings.txt
public class SaveLoadTests
{
	/// <summary>
	/// The lists are compared item by item, so the order of the entries here must stay the same.
	/// </summary>
	private static List<string> Progress ()
	{
		Stats stats = PlayerManager.Stats;
		// The current run's kills are added to the total, so the snapshot matches whether or not
		// they have been moved into the total yet.
		List<string> progress = new List<string> { PlayerManager.PlayerShells.ToString(), PlayerManager.MusicVolume.ToString(), PlayerManager.SoundEffectsVolume.ToString(),
			stats.TotalPlayTime.ToString(), (stats.TotalEnemiesDefeated + stats.EnemiesDefeated).ToString(), stats.TotalTimesHit.ToString(), stats.TotalTimesDefeated.ToString(), stats.TotalShellsCollected.ToString() };
		progress.AddRange(stats.EnemyDefeatedDictionary.Values.Concat(stats.PlayerDefeatedDictionary.Values).Select(count => count.ToString()));
		// Each badge becomes one string joining its key, progress, unlock flag and date.
		progress.AddRange(PlayerManager.Achievements.AchievementDictionary.Values.Select(badge => badge.key + badge.progress + badge.unlocked + badge.dateEarned));
		progress.AddRange(PlayerManager.FishMarket.Items.Select(item => item.unlocked.ToString()));
		return progress;
	}

	[Fact]
	public void ProgressComesBackOnANewStart ()
	{
		//	a player with progress saved, who then plays, buys, sets the volumes and quits from the menu
		string dataFolder = Start.ReturningPlayer(1000);
		Start.Run(dataFolder, "load \"Start Menu Paid\"\nwait 1\n");
		// These values are set by hand and written at once by SaveSettings, before the next Run
		// starts the program again.
		PlayerManager.Stats.EnemyDefeatedDictionary[1] = 4;
		PlayerManager.Stats.PlayerDefeatedDictionary[1] = 3;
		PlayerManager.Stats.TotalTimesHit = 9;
		PlayerManager.Achievements.AddProgressToAchievement("Torpedo", 7);
		PlayerManager.Achievements.GetAchievement("DefeatHammer").unlocked = true;
		PlayerManager.Achievements.GetAchievement("DefeatHammer").dateEarned = "3/14/2026";
		PlayerManager.Settings.SaveSettings();
		string output = Start.Run(dataFolder, FishMarketTests.Menu + "click Options ChangeMusicVolume 0.3\nclick Options ChangeSoundEffectsVolume 0.6\n"
			+ FishMarketTests.Buy("Fuel") + "load Game\nwait 4\nhold Torpedo 10\n" + FishMarketTests.ReturnToMenu + "quit\n");
		List<string> saved = Progress();

		Assert.True(File.Exists(Path.Combine(dataFolder, "PlayerSettings.txt")));
		Assert.DoesNotContain("exception", output);

		output = Start.Run(dataFolder, FishMarketTests.Menu + "show\nclick Fuel\nclick Aquarium DisplayAquarium\nclick Aquarium EnemiesButtonPressed\nshow\n");
		string[] shows = FishMarketTests.Shows(output);

		Assert.Equal(saved, Progress());
		// The first line of the first show is the shell count.
		Assert.Equal(PlayerManager.PlayerShells + "\n", shows[0].Substring(0, shows[0].IndexOf('\n') + 1));
		Assert.Contains("MusicSlider: value 0.3", shows[0]);
		Assert.Contains("SoundEffectsSlider: value 0.6", shows[0]);
		Assert.Contains("ItemBoughtLabel:  MARKET_ALREADYBOUGHT", shows[1]);
		Assert.Contains("TimesDefeatedLabel: " + PlayerManager.Stats.EnemyDefeatedDictionary[1], shows[1]);
		// At least 4, because the torpedoes fired in the run may have added kills.
		Assert.True(PlayerManager.Stats.EnemyDefeatedDictionary[1] >= 4);
		Assert.True(PlayerManager.Achievements.GetAchievement("DefeatHammer").unlocked);
		Assert.True(PlayerManager.Achievements.GetAchievement("Torpedo").progress >= 7);
		Assert.DoesNotContain("exception", output);
	}

	[Fact]
	public void NoSavedFileIsANewPlayer ()
	{
		string output = Start.Run(Start.NewDataFolder(), FishMarketTests.Menu + "show\nclick Fuel\nshow\n");
		string[] shows = FishMarketTests.Shows(output);

		Assert.StartsWith("0\n", shows[0]);
		Assert.DoesNotContain("MARKET_ALREADYBOUGHT", shows[1]);
		Assert.Equal(0f, PlayerManager.Stats.TotalPlayTime);
		Assert.Equal(0, PlayerManager.Stats.TotalEnemiesDefeated + PlayerManager.Stats.EnemyDefeatedDictionary.Values.Sum());
		Assert.All(PlayerManager.Achievements.AchievementDictionary.Values, badge => Assert.Equal(0f, badge.progress));
		// A new player's music volume is full.
		Assert.Equal(1f, PlayerManager.MusicVolume);
		Assert.DoesNotContain("exception", output);
	}
}
