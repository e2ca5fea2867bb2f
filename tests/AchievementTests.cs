/*
 * Drives the game from saved player folders and checks its badges. Saved begins with
 * Start.ReturningPlayer and a shell count, marks the first given number of Keys unlocked with full
 * progress, writes the settings and returns the folder. Each test hands that folder and a command
 * script to Start.Run, then reads either the text Run returns or the live state under
 * PlayerManager, with Start.Frames advancing game time between checks. The second test saves and
 * runs the same folder again, so its last assertions check what was written to the save.
 */
using UnityEngine;
using Xunit;

//	Badge progress, unlocks, rewards, the popup queue and loading back
public class AchievementTests
{
	/// <summary>
	/// Saved unlocks these keys in this order. The array has ten entries, so an unlocked count
	/// above ten indexes past the end and throws.
	/// </summary>
	private static readonly string[] Keys = { "Shells", "HammerHead", "Torpedo", "Harpoon", "Dual", "Survive", "StarFish", "ViperFish", "Lobster", "Turtle" };

	//	A save with that many badges unlocked through their progress (LazyNuke still locked)
	private static string Saved (int shells, int unlocked)
	{
		string folder = Start.ReturningPlayer(shells);

		for(int i = 0; i < unlocked; i++)
		{
			Achievement badge = PlayerManager.Achievements.GetAchievement(Keys[i]);
			badge.unlocked = true;
			badge.progress = badge.progressNeeded;
		}

		PlayerManager.Settings.SaveSettings();
		return folder;
	}

	//	Ten unlocked badges unlock LazyNuke while the save loads in the menu: its reward and popup come there
	[Fact]
	public void TenBadgesLoadedUnlockLazyNukeInTheMenu ()
	{
		string output = Start.Run(Saved(100, 10), "load \"Start Menu Paid\"\nwait 1\nclick StoryScreen\nshow\nwait 4\nshow\n");

		// Splitting on the name and subtracting one counts how often it appears. Exactly one match
		// means the LazyNuke popup was shown once, even though the output is shown twice. 300
		// shells from a start of 100 means its reward was paid once.
		Assert.Equal(1, output.Split("AchievementName: BADGE_LAZYNUKE").Length - 1);
		Assert.Contains("ShellsLabel: 300", output);
		Assert.DoesNotContain("exception", output);
	}

	[Fact]
	public void ProgressUnlocksOnceRewardsQueuesThePopupAndLoadsBack ()
	{
		// Nine badges unlocked leaves DefeatHammer as the tenth. With zero shells to start, every
		// later shell count is reward alone.
		string folder = Saved(0, 9);
		Start.Run(folder, "load \"Start Menu Paid\"\nwait 1\n");
		AchievementManager badges = PlayerManager.Achievements;
		GameObject popup = badges.achievementDisplayPanel;
		Assert.False(popup.active);

		badges.AddProgressToAchievement("BlowFish", 15f);
		badges.SetProgressToAchievement("Siren", 4f);
		// A lower Set after a higher one leaves the progress at 4, as the next assertions require.
		badges.SetProgressToAchievement("Siren", 2f);
		Assert.Equal(15f, badges.GetAchievement("BlowFish").progress);
		Assert.Equal(4f, badges.GetAchievement("Siren").progress);
		Assert.False(popup.active);

		//	the tenth badge also unlocks LazyNuke: both rewards, the second popup after the first
		Assert.True(badges.UnlockAchievement("DefeatHammer"));
		Assert.False(badges.UnlockAchievement("DefeatHammer"));
		Assert.True(badges.GetAchievement("LazyNuke").unlocked);
		// 0 shells plus the DefeatHammer and LazyNuke rewards together come to 300. The second
		// unlock call, which returned false, added nothing.
		Assert.Equal(300, PlayerManager.PlayerShells);
		Assert.Equal("BADGE_DEFEATHAMMER", badges.achievementUnlockedName.text);
		// The pauses pin the queue timing. DefeatHammer's name is still shown at 4.4 s, LazyNuke's
		// at 4.6 s, and the panel is hidden by 9.2 s.
		Start.Frames(4.4f);
		Assert.Equal("BADGE_DEFEATHAMMER", badges.achievementUnlockedName.text);
		Start.Frames(0.2f);
		Assert.True(popup.active);
		Assert.Equal("BADGE_LAZYNUKE", badges.achievementUnlockedName.text);
		Start.Frames(4.6f);
		Assert.False(popup.active);

		// 15 + 5 reaches BlowFish's goal. The reward is 325 − 300 = 25 shells.
		badges.AddProgressToAchievement("BlowFish", 5f);
		Assert.True(badges.GetAchievement("BlowFish").unlocked);
		Assert.Equal(325, PlayerManager.PlayerShells);
		PlayerManager.Settings.SaveSettings();

		// Reloading the saved folder keeps unlocks, the Siren progress of 4 and the shells. The
		// badge panel starts hidden, with no popup left over from before.
		Start.Run(folder, "load \"Start Menu Paid\"\nwait 1\n");
		Assert.True(PlayerManager.Achievements.GetAchievement("BlowFish").unlocked);
		Assert.True(PlayerManager.Achievements.GetAchievement("LazyNuke").unlocked);
		Assert.Equal(4f, PlayerManager.Achievements.GetAchievement("Siren").progress);
		Assert.Equal(325, PlayerManager.PlayerShells);
		Assert.False(PlayerManager.Achievements.achievementDisplayPanel.active);
	}
}
