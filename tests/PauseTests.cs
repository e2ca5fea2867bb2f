/*
 * Tests the pause menu, mostly by playing command scripts through Start.Run and reading the text
 * it returns. In that text, each `show` prints labels and then a line beginning "player: ".
 * Splitting on that marker gives one piece per show, and any message from a click lands in the
 * piece of the show that follows it. The third test skips scripts: it sends OnClick to the pause
 * button directly and reads the state at once.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PauseTests
{
	/// <summary>
	/// Pauses, opens the options and sets the music to 0.3 from the pause menu, which stays open
	/// for a following click on QuitButton or MainMenuButton. A saved 0.3 on the menu's slider
	/// later shows that settings were written.
	/// </summary>
	private const string PauseAndOptions = "click PauseButton\nclick optionHandler\nclick optionsObject ChangeMusicVolume 0.3\n";

	[Fact]
	public void PauseResumeOptionsPopupsAndBackToTheMenu ()
	{
		// MainMenuButton is clicked before any pause, so it finds nothing active. Time is stopped
		// while paused: the clock reads 00:04 after the three paused seconds and 00:06 after two
		// played ones.
		string output = Start.Run(Start.ReturningPlayer(0), "load \"Start Menu Paid\"\nwait 2\nload Game\nwait 5\nclick MainMenuButton\n"
			+ "click PauseButton\nwait 3\nclick optionHandler\nshow\nclick PauseButton\nwait 2\nshow\n"
			+ "click PauseButton\nclick MainMenuButton\nshow\nclick CancelButton\nclick QuitButton\nshow\nclick CancelButton\nshow\n"
			+ "click MainMenuButton\nclick ConfirmButton\nwait 1\nshow\nwait 1.1\nshow\n");
		string[] shows = output.Split("player: ");

		// Written by the early click, this message falls in the first piece along with the paused
		// labels.
		Assert.Contains("no active object named MainMenuButton", shows[0]);
		Assert.Contains("timeLabel: 00:04", shows[0]);
		Assert.Contains("pauseLabel: PAUSED", shows[0]);
		Assert.Contains("musicSlider: value", shows[0]);
		Assert.Contains("timeLabel: 00:06", shows[1]);
		Assert.DoesNotContain("PAUSED", shows[1]);
		Assert.DoesNotContain("musicSlider", shows[1]);
		// Each popup asks to confirm, and Cancel closes it, so the fifth show has no popup at all.
		Assert.Contains("popupDescriptionLabel: CONFIRM_MAIN", shows[2]);
		Assert.Contains("popupDescriptionLabel: CONFIRM_QUIT", shows[3]);
		Assert.DoesNotContain("popupDescriptionLabel", shows[4]);
		// One second after confirming, only the loading screen shows; 1.1 seconds later the menu
		// level is in.
		Assert.Contains("loadingLabel: LOADING", shows[5]);
		Assert.DoesNotContain("PAUSED", shows[5]);
		Assert.Contains("level: Start Menu Paid", shows[6]);
		Assert.Contains("LoadingScreenText: LOADING", shows[6]);
		Assert.DoesNotContain("exception", output);
	}

	//	Started in the game level, nothing but the pause menu's buttons saves; both save the run as a game over does
	[Fact]
	public void QuitAndReturnToTheMenuSaveExceptForANewPlayer ()
	{
		// This player spends shells in the market before playing, then quits through the pause
		// menu.
		string quitFolder = Start.ReturningPlayer(300);
		Start.Run(quitFolder, FishMarketTests.Menu + FishMarketTests.Buy("SuperMultiplier") + "load Game\nwait 5\n" + PauseAndOptions + "click QuitButton\nclick ConfirmButton\nwait 1\n");
		Assert.True(Engine.QuitRequested);
		string returnFolder = Start.ReturningPlayer(0);
		// The third argument starts the program in the level itself, skipping the menu.
		Start.Run(returnFolder, "wait 5\n" + PauseAndOptions + "click MainMenuButton\nclick ConfirmButton\nwait 1\n", "Game");
		string introFolder = Start.NewDataFolder();
		Start.Run(introFolder, "wait 5\n" + PauseAndOptions + "click MainMenuButton\nclick ConfirmButton\nwait 1\n", "Game");

		string quitMenu = Start.Run(quitFolder, FishMarketTests.Menu + "click SuperMultiplier\nshow\n");
		Assert.Contains("MusicSlider: value 0.3", quitMenu);
		Assert.DoesNotContain("MARKET_ALREADYBOUGHT", quitMenu);
		// The range allows the five seconds waited in the level on top of the playing time the
		// folder started with.
		Assert.InRange(PlayerManager.Stats.TotalPlayTime, 63f, 66f);
		Assert.Contains("MusicSlider: value 0.3", Start.Run(returnFolder, "load \"Start Menu Paid\"\nwait 1\nshow\n"));
		Assert.InRange(PlayerManager.Stats.TotalPlayTime, 63f, 66f);
		// Without saved progress, confirming the way to the menu writes no settings file.
		Assert.False(File.Exists(Path.Combine(introFolder, "PlayerSettings.txt")));
	}

	[Fact]
	public void PauseHidesTheWarningsAndResumeBringsThemBackButNotAfterGameOver ()
	{
		Start.Run(Start.ReturningPlayer(0), "load \"Start Menu Paid\"\nwait 2\nload Game\nwait 5\n");
		DisplayManager display = DisplayManager.Instance;
		// The pause button is the object holding the PauseManager.
		GameObject pauseButton = ((PauseManager)Object.FindObjectOfType(typeof(PauseManager))).gameObject;
		// The warnings are forced on so that pausing has something to hide.
		display.swarmLabel.gameObject.active = true;
		TutorialManager.Instance.torpedoSprite.gameObject.active = true;

		pauseButton.SendMessage("OnClick");
		Assert.True(GameManager.GamePaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(GameManager.PlayerController.ControllerEnabled);
		Assert.True(display.pauseScreenPanel.active);
		Assert.False(display.swarmLabel.gameObject.active);
		Assert.False(TutorialManager.Instance.torpedoSprite.gameObject.active);

		pauseButton.SendMessage("OnClick");
		Assert.False(GameManager.GamePaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameManager.PlayerController.ControllerEnabled);
		Assert.False(display.pauseScreenPanel.active);
		Assert.True(display.swarmLabel.gameObject.active);
		Assert.True(TutorialManager.Instance.torpedoSprite.gameObject.active);

		// Once the game is over, clicking pause changes nothing.
		GameManager.DisplayGameOver = true;
		pauseButton.SendMessage("OnClick");
		Assert.False(GameManager.GamePaused);
		Assert.False(display.pauseScreenPanel.active);
	}
}
