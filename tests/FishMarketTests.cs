using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

//	The fish market, and what its items change in the runs that follow
public class FishMarketTests
{
	/// <summary>
	/// Loads the menu and taps the story screen away, leaving the market and sub selection on show.
	/// </summary>
	public const string Menu = "load \"Start Menu Paid\"\nwait 3\nclick StoryScreen\nwait 1\n";
	public const string ReturnToMenu = "click PauseButton\nclick PauseButton DisplayReturnToMainMenuPopup\nclick PauseButton ConfirmQuit\nwait 6\n";
	private static readonly string[] AllItems = { "MachinePower", "Fuel", "DodgeKing", "GunPower", "Secondary", "SuperMultiplier", "BubblePower", "Friendlies", "TankUnlocker", "StealthUnlocker", "WarfareUnlocker" };

	public static string Buy (params string[] items)
	{
		// Each item is selected, bought and confirmed in turn.
		return string.Concat(items.Select(item => "click " + item + "\nclick BuyButton\nclick BuyButton ConfirmPurchase\n"));
	}

	//	What each `show` printed, from its shells label (the menu's or the HUD's) on
	public static string[] Shows (string output)
	{
		// (?im) matches case-insensitively at each line start, so the menu's ShellsLabel and the
		// HUD's shellsLabel both split. Skip(1) drops the text before the first show.
		return Regex.Split(output, "(?im)^shellsLabel: ").Skip(1).ToArray();
	}

	private static int Shells (string show)
	{
		// The shell count is the label text up to the end of its line.
		return int.Parse(show.Substring(0, show.IndexOf('\n')));
	}

	[Fact]
	public void SelectBuyCancelAndTooFewShells ()
	{
		string dataFolder = Start.ReturningPlayer(1000);
		string output = Start.Run(dataFolder, Menu + "click Fuel\nshow\nclick BuyButton\nshow\nclick BuyButton CancelPurchase\nshow\n"
			+ "click BuyButton\nclick BuyButton ConfirmPurchase\nwait 0.5\nshow\nwait 2\nshow\n"
			+ "click BuyButton\nshow\nclick BuyButton OkayInsufficinetShells\nshow\nclick MachinePower\nclick BuyButton\nshow\n");
		string[] shows = Shows(output);

		Assert.Contains("ItemNameLabel: MARKET_FUEL", shows[0]);
		Assert.Contains("ItemDescriptionLabel: MARKET_FUEL_DESC", shows[0]);
		Assert.Contains("ItemCostLabel:  MARKET_COST: 800 SHELLS", shows[0]);
		Assert.Contains("ItemUseLabel:  MARKET_PERMASUB", shows[0]);
		Assert.DoesNotContain("MARKET_ALREADYBOUGHT", shows[0]);
		Assert.Contains("ConfirmPurchasePopupText", shows[1]);
		Assert.DoesNotContain("ConfirmPurchasePopupText", shows[2]);
		// The cancel spent nothing: still 1000.
		Assert.Equal(1000, Shells(shows[2]));
		Assert.DoesNotContain("MARKET_ALREADYBOUGHT", shows[2]);
		//	the label tallies down to what is left
		Assert.InRange(Shells(shows[3]), 201, 999);
		Assert.Equal(200, Shells(shows[4]));
		Assert.Contains("ItemBoughtLabel:  MARKET_ALREADYBOUGHT", shows[4]);
		//	a bought permanent item can't be bought again; too few shells for another
		Assert.Contains("InsufficientShellsPopupText", shows[5]);
		Assert.DoesNotContain("InsufficientShellsPopupText", shows[6]);
		Assert.Contains("ItemNameLabel: MARKET_MACHINEPOWER", shows[7]);
		Assert.Contains("InsufficientShellsPopupText", shows[7]);
		// Fuel gives a spawn speed buff of 2.
		Assert.Equal(2f, PlayerManager.Upgrades.SpeedBuffAtSpawn);
		Assert.DoesNotContain("exception", output);

		//	the purchase was saved
		output = Start.Run(dataFolder, Menu + "click Fuel\nshow\nclick SuperMultiplier\nshow\n");
		shows = Shows(output);

		Assert.Equal(200, Shells(shows[0]));
		Assert.Contains("ItemBoughtLabel:  MARKET_ALREADYBOUGHT", shows[0]);
		Assert.Contains("ItemUseLabel:  MARKET_GOODFORONE", shows[1]);
		Assert.DoesNotContain("MARKET_ALREADYBOUGHT", shows[1]);
		Assert.DoesNotContain("exception", output);
	}

	[Fact]
	public void EachItemChangesTheNextRunAndSingleUseItemsLockAfterIt ()
	{
		string dataFolder = Start.ReturningPlayer(20000);
		// 20000 shells pay for every item. One step right from the default selection puts the Tank
		// on show.
		string output = Start.Run(dataFolder, Menu + Buy(AllItems) + "click SubSelection moveRight\nwait 1\nshow\nload Game\nwait 5\nshow\n");
		string[] shows = Shows(output);
		PlayerSub sub = GameManager.PlayerCharacter;

		//	the Tank, bought, can be played: 5 health, one more bought, one more at level 3 (the dual torpedo)
		Assert.Contains("SubNameLabel: Tank", shows[0]);
		Assert.Contains("PlayButtonLabel", shows[0]);
		// Level 3 and a multiplier of 3 come from the bought items.
		Assert.Matches("player: .* health 7 level 3 ", shows[1]);
		Assert.Contains("multiplierLabel: 3", shows[1]);
		Assert.Contains("healthCircleTexture: fill 1\n", shows[1]);
		Assert.Equal(2f, sub.timeBetweenDodges);
		Assert.Equal(7f, GameManager.PlayerController.playerMovementSpeed);
		Assert.All(PlayerManager.Upgrades.SubCharacters, character => Assert.True(character.isUnlocked));
		Assert.Equal(5f, PlayerManager.Upgrades.WaterRingDurationBonus);

		//	a support pickup taken by the sub
		Powerup support = SpawnPowerups.Instance.PowerupInstances.Select(pickup => pickup.GetComponent<Powerup>())
			.First(pickup => pickup.powerupType == Powerup.PowerupType.SupportBombardment);
		support.transform.position = sub.transform.position;
		support.gameObject.SetActiveRecursively(true);
		Start.Frames(0.1f);
		PlayerSupport supportSub = Object.FindObjectsOfType(typeof(PlayerSupport)).Cast<PlayerSupport>().First(s => s.gameObject.active);
		// The support sub lives its pickup's duration plus the sub's bonus plus the 5 s the items
		// add.
		Assert.Equal(support.duration + sub.powerupDurationBonus + 5f, supportSub.timeToLive);

		//	game over: single use items locked, their effect gone, permanent ones kept, also in the play-again run
		sub.Damage(100, 0);
		Start.Frames(8f);
		Assert.True(GameManager.DisplayGameOver);
		// After a game over an item stays unlocked exactly when it is not single use.
		Assert.All(PlayerManager.FishMarket.Items, item => Assert.Equal(!item.singleUse, item.unlocked));
		Assert.Equal(0, PlayerManager.Upgrades.MultiplierAtSpawn);
		Assert.Equal(0f, PlayerManager.Upgrades.WaterRingDurationBonus);
		Assert.Equal(0f, PlayerManager.Upgrades.SupportDurationBonus);
		// A level buff of 2 at spawn is still there after the game over, so it comes from a
		// permanent item.
		Assert.Equal(2, PlayerManager.Upgrades.LevelBuffAtSpawn);
		// Play again through the game over panel's respawn button. The dodge time of 2 carries
		// into that run.
		DisplayManager.Instance.gameOverPanel.GetComponentInChildren<RespawnPlayer>().gameObject.SendMessage("OnClick");
		Start.Frames(1f);
		Assert.Equal(2f, sub.timeBetweenDodges);
		Assert.DoesNotContain("exception", output);

		//	a new start: the lock was saved; bought again, it locks again on the way back to the menu
		output = Start.Run(dataFolder, Menu + "click SuperMultiplier\nshow\n" + Buy("SuperMultiplier") + "load Game\nwait 5\nshow\n" + ReturnToMenu + "click SuperMultiplier\nshow\n");
		shows = Shows(output);

		Assert.DoesNotContain("MARKET_ALREADYBOUGHT", shows[0]);
		// Only the multiplier was bought again: health is back to 5, the level is still 3 and the
		// multiplier is 3 once more.
		Assert.Matches("player: .* health 5 level 3 ", shows[1]);
		Assert.Contains("multiplierLabel: 3", shows[1]);
		Assert.Contains("ItemNameLabel: MARKET_SUPERMULTIPLIER", shows[2]);
		Assert.DoesNotContain("MARKET_ALREADYBOUGHT", shows[2]);
		Assert.DoesNotContain("exception", output);
	}

	//	Started in the game level the market never took its items: a save there keeps them, and the way to the menu works
	[Fact]
	public void AGameLevelStartedOnItsOwnKeepsTheBoughtItems ()
	{
		string dataFolder = Start.ReturningPlayer(1000);
		Start.Run(dataFolder, Menu + Buy("Fuel"));
		// The third argument starts in the Game level, with no market visit before it.
		string output = Start.Run(dataFolder, "wait 3\nclick PauseButton\nclick PauseButton DisplayQuitGamePopup\nclick PauseButton ConfirmQuit\n", "Game");
		// Both starts' output is joined, so the asserts below cover either.
		output += Start.Run(dataFolder, "wait 3\n" + ReturnToMenu + "click StoryScreen\nwait 1\nclick Fuel\nshow\n", "Game");

		Assert.Contains("level: Start Menu Paid", output);
		Assert.Contains("ItemBoughtLabel:  MARKET_ALREADYBOUGHT", output);
		Assert.DoesNotContain("exception", output);
	}
}
