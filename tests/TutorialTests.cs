using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	//	A new player's game level: each step's instruction and completion message taken with a tap, the sub moved up and a torpedo fired
	private const string Tutorial = "load \"Start Menu Paid\"\nwait 3\nload Game\nwait 4\nshow\nhold Vertical 0.5\nwait 5\nshow\nhold Vertical 0.3\nwait 3\nshow\n"
		+ "hold Torpedo 0.5\nwait 4\nshow\nhold Torpedo 0.3\nwait 3\nshow\nhold Torpedo 0.3\nwait 6\nshow\nhold Vertical 0.5\n";

	//	Paused and resumed at the torpedo alert, the intro shows the tutorial panel again: the run hides it
	[Fact]
	public void ANewPlayerGoesThroughTheTutorialAndTheIntroIntoTheRun ()
	{
		// Holding up through the intro reaches the torpedo alert, where pause and resume bring the
		// tutorial panel back.
		string output = Start.Run(Start.NewDataFolder(), Tutorial
			+ "hold Vertical 14\nwait 4\nshow\nclick PauseButton\nclick PauseButton\nhold Torpedo 1\nhold Vertical 1.1\nhold Torpedo 3\nshow\nwait 3\nhold Torpedo 1\n");
		// shows[k] holds the k-th player line and then the next show's HUD.
		string[] shows = output.Split("player: ");
		string[] messages = Regex.Matches(output, "tutorialDescriptionLabel: (.*)").Select(m => m.Groups[1].Value).ToArray();

		// Each message appears once, in this order.
		Assert.Equal(new string[] { "TUTORIAL_MOVEMENT", "TUTORIAL_MOVEMENT_DONE", "TUTORIAL_FIRING", "TUTORIAL_FIRING_DONE", "TUTORIAL_POWERUPS", "TUTORIAL_POWERUPS_DONE" }, messages);
		Assert.Contains("tutorialTapLabel: TUTORIAL_TAP", shows[5]);
		Assert.DoesNotContain("tutorialTapLabel", shows[4]);
		// Empty during the intro: the timer has not started.
		Assert.Contains("timeLabel: \n", shows[6]);
		// At the torpedo alert the sub is between 75 and 80 along, with no hit taken.
		Assert.Matches(@"position \(2\.0, -?[0-9.]+, 7[5-9]\.[0-9]\) health 3", shows[7]);
		Assert.Matches("timeLabel: 00:0[1-3]", shows[7]);
		Assert.DoesNotContain("tutorialDescriptionLabel", shows[7]);
		Assert.DoesNotContain("exception", output);
		Assert.False(TutorialManager.Instance.FirstTimePlaying);
		//	fire held in the run shoots: ending the intro right after the shot at the rocks keeps no fire cooldown
		Assert.True(PlayerManager.Stats.TorpedoShots > 0);
	}

	[Fact]
	public void TheIntroFlashesTheUpAlertAndDyingThereStartsItAgain ()
	{
		Start.Run(Start.NewDataFolder(), Tutorial);
		PlayerSub sub = GameManager.PlayerCharacter;
		bool upAlertShown = false;
		bool died = false;

		for(int frame = 0; frame < 15 * 60; frame++)
		{
			Engine.Step();
			upAlertShown |= TutorialManager.Instance.upArrowSprite.gameObject.active;
			died |= sub.isDead;
			// Dying in the intro never shows the game over.
			Assert.False(GameManager.DisplayGameOver);
		}

		Assert.True(upAlertShown);
		Assert.True(died);
		Assert.False(sub.isDead);
		Assert.Equal(sub.startingHealthPoints, sub.currentHealthPoints);
		// Started again near the beginning, back at full health.
		Assert.True(GameManager.PlayerTransform.position.z < 30f);
		Assert.False(DisplayManager.Instance.gameOverPanel.active);
		// Still a first-time player until the intro ends.
		Assert.True(TutorialManager.Instance.FirstTimePlaying);
	}

	//	Resumed at the torpedo alert, the intro shows the tutorial's end buttons; they start the real run
	[Fact]
	public void TheTutorialEndButtonsAtTheTorpedoAlertEndTheIntro ()
	{
		string output = Start.Run(Start.NewDataFolder(), Tutorial + "hold Vertical 14\nwait 4\nclick PauseButton\nclick PauseButton\nclick tutorialEndButtons\nwait 3\nshow\n");

		Assert.Matches("timeLabel: 00:0[1-3]", output);
		Assert.False(TutorialManager.Instance.FirstTimePlaying);
		// Ending the intro removes its object.
		Assert.Null(Object.FindObjectOfType(typeof(FirstTimeTutorial)));
	}

	[Fact]
	public void AReturningPlayerWithTheTutorialOnChecksEachStepThenStartsTheGame ()
	{
		Start.Fresh(Start.ReturningPlayer(0));
		Program.RegisterLevels();
		Engine.LoadLevel("Start Menu Paid");
		Engine.Run(1f);
		// Turned on in the menu, before loading Game, for a player who has played before.
		PlayerManager.Settings.playTutorial = true;
		Engine.LoadLevel("Game");
		// 8.5 s brings the first step's instruction.
		Engine.Run(8.5f);
		DisplayManager display = DisplayManager.Instance;

		//	the steps as a new player takes them, each done step checked off; then the game starts, with no intro
		Start.Hold(KeyCode.UpArrow, 0.5f);
		Assert.True(display.checkMarkTexture.gameObject.active);
		Engine.Run(2f);
		// The check mark goes away 2 s after it shows.
		Assert.False(display.checkMarkTexture.gameObject.active);
		Start.Hold(KeyCode.Space, 0.3f);
		Engine.Run(2f);
		Start.Hold(KeyCode.Space, 0.5f);
		Assert.True(display.checkMarkTexture.gameObject.active);
		// Three taps take the last instruction and done messages.
		for(int tap = 0; tap < 3; tap++)
		{
			Engine.Run(2f);
			Start.Hold(KeyCode.Space, 0.3f);
		}
		Engine.Run(5f);

		Assert.False(PlayerManager.Settings.playTutorial);
		Assert.False(display.tutorialPanel.active);
		// The real run has timed 3 to 5 s by now.
		Assert.Matches("00:0[3-5]", DisplayTime.Instance.myLabel.text);
	}
}
