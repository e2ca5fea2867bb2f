using System;
using UnityEngine;
using Xunit;

//	Splash, beta gate, story screen, sub selection, options, credits and quit
public class MenuTests
{
	private const string Menu = "load \"Start Menu Paid\"\nwait 1\n";

	//	What each `show` printed in the menu from the vibration checkbox on (the sub selection and the market)
	private static string[] Shows (string output)
	{
		// Each show prints the vibration checkbox line. [1..] drops the text before the first
		// show.
		return output.Split("VibrationCheckbox: checked")[1..];
	}

	private static int Count (string output, string text)
	{
		// The number of pieces is one more than the number of times the text occurs.
		return output.Split(text).Length - 1;
	}

	private static GameObject Named (string name)
	{
		// Null when no object has that name, which the asserts below use to show an object is
		// gone.
		return Array.Find(UnityEngine.Object.FindObjectsOfType<GameObject>(), go => go.name == name);
	}

	//	The stat bars and name of three of the subs
	private const string Warfare = "SpeedBar: value 0.86\nFireRateBar: value 1\nHealthBar: value 0.8\nDodgeBar: value 0.67\nSubNameLabel: Warfare";
	private const string Bathysphere = "SpeedBar: value 0.86\nFireRateBar: value 0.75\nHealthBar: value 0.6\nDodgeBar: value 0.67\nSubNameLabel: Bathysphere";
	private const string Tank = "SpeedBar: value 0.71\nFireRateBar: value 0.6\nHealthBar: value 1\nDodgeBar: value 0.5\nSubNameLabel: Tank";

	//	The gate closes the splash on its first frame, so the fade is checked on the splash's logo alone
	[Fact]
	public void TheLogoFadesInHoldsFadesOutThenTheMenuLoads ()
	{
		Start.Fresh(Start.NewDataFolder());
		Program.RegisterLevels();
		SplashScreen splash = null;
		Engine.Build(() => splash = SplashLevel.Logo());
		float fullFrom = -1f, fullTo = -1f;

		// Capped at 10 s so a splash that never leaves fails instead of looping forever.
		while(Application.loadedLevelName != "Start Menu Paid" && Time.time < 10f)
		{
			float alpha = splash.logo.color.a;
			// The logo stays fully transparent for the first half second.
			Assert.True(Time.time > 0.5f || alpha == 0f);
			// fullFrom keeps the first frame at full alpha, fullTo the last. The asserts expect
			// full alpha from about 1.5 s to 3.5 s and the menu at about 4.5 s.
			fullFrom = alpha == 1f && fullFrom < 0f ? Time.time : fullFrom;
			fullTo = alpha == 1f ? Time.time : fullTo;
			Engine.Step();
		}

		Assert.InRange(fullFrom, 1.45f, 1.6f);
		Assert.InRange(fullTo, 3.45f, 3.6f);
		Assert.Equal(0f, splash.logo.color.a);
		Assert.InRange(Time.time, 4.45f, 4.6f);
	}

	[Fact]
	public void APlainStartEndsBehindTheGateAndStaysThere ()
	{
		string folder = Start.NewDataFolder();
		// Two starts on the same folder: the first finds the trial expired, the second finds the
		// stored state.
		string first = Start.Run(folder, "wait 5\n");
		string second = Start.Run(folder, "wait 5\n");

		Assert.Contains("trial expired\nlevel: betaClosed", first);
		Assert.Contains("turning the clock backwards doesn't work!\nlevel: betaClosed", second);
		Assert.DoesNotContain("Start Menu Paid", first + second);

		//	the date is compared day by day: before the expiry date the gate stays open
		Start.Fresh(Start.NewDataFolder());
		Program.RegisterLevels();
		BetaMenager gate = new GameObject("BetaMenager").AddComponent<BetaMenager>();
		gate.beta = true;
		// Tomorrow, in the ddMMyyyy form the gate reads.
		gate.setExpireDate = DateTime.Now.AddDays(1).ToString("ddMMyyyy");
		Engine.Run(0.1f);
		Assert.Equal("Access Granted", PlayerPrefs.GetString("Expiration Date"));
	}

	[Fact]
	public void TheStoryEndsOnATapAndThePlayStoryScrollsIntoTheGame ()
	{
		string output = Start.Run(Start.NewDataFolder(), Menu + "show\nclick StoryScreen\nshow\n");

		Assert.Equal(1, Count(output, "StoryScreenLabel: STORY_TEXT"));
		Assert.Equal(1, Count(output, "ShellsLabel: 0"));
		// The story screen is printed before the shells label.
		Assert.True(output.IndexOf("StoryScreenLabel") < output.IndexOf("ShellsLabel"));
		Assert.True(Named("ShellsSprite").active);

		//	the play button shows the play variant: the shells hide, the story scrolls, the music fades and the game loads
		AudioSource music = Camera.main.audio;
		Named("PlayButton").SendMessage("OnClick");
		Transform story = Named("PlayStoryLabel").transform;
		Assert.Null(Named("ShellsSprite"));
		Start.Frames(3f);
		// Three seconds after the tap the menu is still loaded and the music has not yet faded.
		// About 2.2 s later the game is loaded and the music is quieter.
		Assert.True(music.volume >= PlayerManager.MusicVolume);
		Assert.Equal("Start Menu Paid", Application.loadedLevelName);
		Start.Frames(2.2f);

		Assert.Equal("Game", Application.loadedLevelName);
		// The story has scrolled up to about y 6 by the time the game loads.
		Assert.InRange(story.position.y, 6f, 6.1f);
		Assert.True(music.volume < PlayerManager.MusicVolume);
	}

	[Fact]
	public void SubSelectionWrapsAndOffersPlayOnlyForUnlockedSubs ()
	{
		string output = Start.Run(Start.ReturningPlayer(3000), Menu + "click StoryScreen\n"
			+ "click SubSelection moveLeft\nwait 1\nshow\nclick SubSelection moveRight\nwait 1\nshow\nclick SubSelection moveRight\nwait 1\nshow\n"
			+ "click TankUnlocker\nclick BuyButton\nclick BuyButton ConfirmPurchase\nclick SubSelection moveLeft\nwait 1\nclick SubSelection moveRight\nwait 1\nshow\n");
		string[] shows = Shows(output);

		// Left from the first sub wraps round to the Warfare (locked). Right gives the Bathysphere
		// (playable), then the Tank, which is locked until bought.
		Assert.Contains(Warfare, shows[0]);
		Assert.DoesNotContain("PlayButtonLabel", shows[0]);
		Assert.Contains(Bathysphere, shows[1]);
		Assert.Contains("PlayButtonLabel", shows[1]);
		Assert.Contains(Tank, shows[2]);
		Assert.DoesNotContain("PlayButtonLabel", shows[2]);
		Assert.Contains(Tank, shows[3]);
		Assert.Contains("PlayButtonLabel", shows[3]);
		// The Tank, on show when bought, is index 1.
		Assert.Equal(1, PlayerManager.SelectedCharacterIndex);
		Assert.DoesNotContain("exception", output);
	}

	//	Turned back before the first sub has gone off: it is the selected one again and stays on show
	[Fact]
	public void SubSelectionTurnedBackMidMoveKeepsTheSubOnShow ()
	{
		// The move back comes 0.2 s after the move right.
		Start.Run(Start.NewDataFolder(), Menu + "click StoryScreen\nclick SubSelection moveRight\nwait 0.2\nclick SubSelection moveLeft\nwait 1\n");
		SubSelection selection = UnityEngine.Object.FindObjectOfType<SubSelection>();

		Assert.Equal(0, PlayerManager.SelectedCharacterIndex);
		Assert.True(selection.subs[0].active);
		Assert.False(selection.subs[1].active);
	}

	[Fact]
	public void OptionsAreKeptCreditsScrollAndQuitAsksFirst ()
	{
		string folder = Start.NewDataFolder();
		string output = Start.Run(folder, Menu + "click StoryScreen\nshow\nclick Options ChangeMusicVolume 0.4\nclick Options ChangeSoundEffectsVolume 0.2\n"
			+ "click ObjectCleanup OnActivate false\nclick ObjectCleanup DisplayQuitConfirm\nshow\nclick ObjectCleanup CancelQuit\n"
			+ "click ObjectCleanup DisplayBuyGamePopup\nshow\nclick ObjectCleanup OkayBuyGame\nclick CreditsButton\nwait 3.5\nshow\n"
			+ "click ObjectCleanup DisplayQuitConfirm\nclick ObjectCleanup ConfirmQuit\nshow\n");

		//	each popup shows once: cancel and okay close them; nothing shows after the quit; the checkbox and sliders move at once
		Assert.Equal(3, Count(output, "VibrationCheckbox: checked False"));
		Assert.Equal(3, Count(output, "MusicSlider: value 0.4\nSoundEffectsSlider: value 0.2"));
		Assert.Equal(1, Count(output, "QuitPopupText"));
		Assert.Equal(1, Count(output, "BuyGamePopupText"));
		Assert.Contains("CreditsLabel: CREDITS_MEMBER_A:\\n Alex Morgan", output);
		// After 3.5 s the credits have scrolled to about y 1.
		Assert.InRange(Named("CreditsLabel").transform.position.y, 0.9f, 1.1f);
		Assert.Equal(0.4f, Camera.main.audio.volume, 0.01f);
		AudioSource buttonSound = Named("ButtonSound").audio;
		// Turned off and on again before the 0.2 volume is checked.
		buttonSound.gameObject.active = false;
		buttonSound.gameObject.active = true;
		Assert.Equal(0.2f, buttonSound.volume);

		// A new start on the same folder shows the options kept.
		string next = Start.Run(folder, Menu + "show\n");
		Assert.Contains("VibrationCheckbox: checked False", next);
		Assert.Contains("MusicSlider: value 0.4\nSoundEffectsSlider: value 0.2", next);
		Assert.DoesNotContain("exception", output + next);
	}
}
