/*
 * Drives whole runs of the program through typed commands and checks what it prints: a new player
 * reaching the game level, and a returning player going into it without the tutorial.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void ARunStartsBehindTheMenuAndGoes ()
	{
		string output = Start.Run(Start.NewDataFolder(), "load \"Start Menu Paid\"\nwait 5\nload Game\nhold Torpedo 2\nwait 30\nshow\n");

		Assert.Contains("level: Game", output);
		Assert.Matches(@"player: position \(2\.0, -?[0-9.]+, [0-9.]+\) health [1-3] level 1 shells [0-9]+ dead False", output);
		Assert.DoesNotContain("exception", output);
	}

	[Fact]
	public void AReturningPlayerGoesStraightIntoTheRun ()
	{
		string output = Start.Run(Start.ReturningPlayer(0), "load \"Start Menu Paid\"\nwait 2\nload Game\nwait 10\nshow\n");

		// ReturningPlayer saves play time first, so no first-time tutorial message is printed.
		Assert.DoesNotContain("TUTORIAL_MOVEMENT", output);
		Assert.Matches(@"timeLabel: 00:0[5-9]", output);
		Assert.DoesNotContain("exception", output);
	}
}
