/*
 * Drives the aquarium through a scripted menu session against a save prepared in code, then checks
 * the cards each `show` printed, the sub left selected and the colours of the enemy models. Card
 * rebuilds the exact block of labels a card prints, and Unlock marks a badge as earned. Every save
 * change has to come before SaveSettings, because Start.Run reads the folder afresh.
 */
using UnityEngine;
using Xunit;

//	The aquarium's subs, enemies, props, badges and story
public class AquariumTests
{
	/// <summary>
	/// The four labels print in this order, one per line, so Contains matches only a whole card
	/// with every field in sequence.
	/// </summary>
	private static string Card (string name, string description, string funFact, string progress)
	{
		return "FishNameLabel: " + name + "\nDescriptionLabel: " + description + "\nFunFactLabel: " + funFact + "\nProgressLabel: " + progress;
	}

	/// <summary>
	/// Progress is set to progressNeeded so the card reads full, as StarFish's "20 / 20" below.
	/// </summary>
	private static void Unlock (string key, string dateEarned)
	{
		Achievement badge = PlayerManager.Achievements.GetAchievement(key);
		badge.unlocked = true;
		badge.progress = badge.progressNeeded;
		badge.dateEarned = dateEarned;
	}

	[Fact]
	public void TheAquariumShowsEachKindWrapsAndLeavesWithTheSubChosen ()
	{
		//	a save where the StarFish (number 1) was defeated 7 times and defeated the player 3 times
		string folder = Start.ReturningPlayer(0);
		PlayerManager.Stats.EnemyDefeatedDictionary[1] = 7;
		PlayerManager.Stats.PlayerDefeatedDictionary[1] = 3;
		Unlock("StarFish", "02/03/2013");
		Unlock("Shells", "01/02/2013");
		Unlock("DefeatHammer", "01/02/2013");
		PlayerManager.Settings.SaveSettings();

		// Each later click waits 1.2 seconds first, giving the previous move time to play out.
		const string move = "wait 1.2\nclick Aquarium ";
		string output = Start.Run(folder, "load \"Start Menu Paid\"\nwait 1\nclick StoryScreen\nclick Aquarium DisplayAquarium\nshow\n"
			+ "click Aquarium EnemiesButtonPressed\nshow\n" + move + "MoveRightObject\nshow\n" + move + "MoveLeftObject\n" + move + "MoveLeftObject\nshow\n"
			+ move + "PropsButtonPressed\n" + move + "MoveLeftObject\nshow\n" + move + "BadgesButtonPressed\nshow\n" + move + "MoveRightObject\nshow\n"
			+ move + "StoryButtonPressed\nshow\n" + move + "MoveRightObject\nshow\n" + move + "MoveRightObject\nshow\n"
			+ move + "PlayersButtonPressed\nshow\n" + move + "MoveLeftObject\nshow\n" + move + "LeaveAquarium\nwait 1.2\nshow\n");

		Assert.Contains(Card("Bathysphere", "AQUARIUM_BATHYSPHERE_DESC", "AQUARIUM_BATHYSPHERE_FACT", "N/A"), output);
		Assert.Contains("TimesDefeatedLabel: 7\nTimesDefeatedByTitle: AQUARIUM_TIMES_DEFEATED_BY\nTimesDefeatedByLabel: 3\n"
			+ Card("StarFish", "AQUARIUM_STARFISH_DESC", "AQUARIUM_STARFISH_FACT", "20 / 20"), output);
		// Moving left from StarFish wraps round to the last enemies, which are locked: their name
		// and fact are masked, their badge is shown, and progress is 0.
		Assert.Contains(Card("?????", "TO_UNLOCK: \\nBADGE_VIPERFISH_LOCKED", "???????????????", "0 / 20"), output);
		Assert.Contains(Card("?????", "TO_UNLOCK: \\nBADGE_LEVIATHAN_LOCKED", "???????????????", "0 / 10"), output);
		Assert.Contains(Card("Vent", "PROP_VENT_DESC", "", "N/A"), output);
		// The doubled backslash matches a literal backslash-n in the printed label text, not a
		// line break.
		Assert.Contains(Card("BADGE_SHELLS", "BADGE_SHELLS_UNLOCKED\\n\\nUNLOCKED_ON: 01/02/2013", "", "500 / 500\nShellRewardLabel: 50"), output);
		Assert.Contains(Card("BADGE_HAMMERHEAD", "TO_UNLOCK: BADGE_HAMMERHEAD_LOCKED", "", "0 / 50\nShellRewardLabel: 100"), output);
		Assert.Contains(Card("STORY_BEGINNING_NAME", "STORY_BEGINNING_TEXT", "", "1 / 1"), output);
		Assert.Contains(Card("STORY_HAMMERHEAD_NAME", "STORY_HAMMERHEAD_TEXT", "", "1 / 1"), output);
		Assert.Contains(Card("STORY_SIREN_NAME", "TO_UNLOCK: \\nBADGE_DEFEATSIREN_LOCKED", "", "0 / 1"), output);
		Assert.Contains(Card("Warfare", "AQUARIUM_WARFARE_DESC", "AQUARIUM_WARFARE_FACT", "N/A"), output);
		Assert.DoesNotContain("exception", output);

		//	back in sub selection with the sub chosen in the aquarium: its name, and no play for a locked sub
		string[] shows = output.Split("VibrationCheckbox");
		// The last piece after the split is the sub selection shown after LeaveAquarium.
		Assert.Contains("SubNameLabel: Warfare", shows[^1]);
		Assert.DoesNotContain("PlayButtonLabel", shows[^1]);
		// Index 3 is the sub reached by moving left from the Bathysphere among the players.
		Assert.Equal(3, PlayerManager.SelectedCharacterIndex);

		//	locked cards are drawn black, unlocked ones in their own colour
		GameObject[] enemies = Object.FindObjectOfType<AquariumManager>().aquariumEnemies;
		Assert.Equal(Color.white, enemies[0].GetComponent<SkinnedMeshRenderer>().material.color);
		Assert.Equal(Color.black, enemies[1].GetComponent<SkinnedMeshRenderer>().material.color);
	}
}
