using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

//	A run, enemies, swarms, game over
public class RunTests
{
	//	The sub's height and depth along the run at each `show`
	private static Vector2[] Positions (string output)
	{
		// The x printed is 2.0 in every run here; the result's x is the height (y) and its y the
		// distance along the run (z). InvariantCulture reads the dots whatever the machine's
		// locale.
		return Regex.Matches(output, @"player: position \(2\.0, (-?[0-9.]+), (-?[0-9.]+)\)").Select(m => new Vector2(
			float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))).ToArray();
	}

	//	An enemy from the pool, brought out at this distance from the sub
	private static Enemy Ahead (string name, Vector3 offset)
	{
		Enemy enemy = GameObjectPools.instance.CreateEnemy(name).GetComponent<Enemy>();
		enemy.gameObject.SetActiveRecursively(true);
		// Placed relative to where the sub is now, so the offset holds whenever in the run this is
		// called.
		enemy.transform.position = GameManager.PlayerTransform.position + offset;
		return enemy;
	}

	[Fact]
	public void TheSubEntersMovesFiresAndDodgesWithTheHudShowing ()
	{
		// Fixed seed so spawns and aims repeat from run to run.
		Random.seed = 9;
		string output = Start.Run(Start.ReturningPlayer(0), Start.IntoTheRun + "hold Torpedo 1\nshow\nwait 2\nhold Vertical 1\nshow\nhold Vertical 6\nshow\n"
			+ "wait 6\nshow\nhold Torpedo 2\ntap up\ntap up\nwait 1.5\nshow\nwait 3\nshow\ntouch 100 320 1\nshow\ntouch 800 320 0.1\ntap up\ntap up\n");
		// One entry per `show`: the input has seven.
		Vector2[] at = Positions(output);
		// shows[0] is all before the first player line, so it holds the first HUD; shows[k] holds
		// the k-th player line and then the next show's HUD.
		string[] shows = output.Split("player: ");

		//	up, up to the top edge (10.55), sunk to the bottom one (-9.55), the camera pushing the sub along all the while
		Assert.Equal(7, at.Length);
		// Vertical held 1 s, or the touch held 1 s, raises the sub more than 4.
		Assert.True(at[1].x > at[0].x + 4f && at[6].x > at[5].x + 4f);
		Assert.InRange(at[2].x, 10.4f, 10.6f);
		Assert.InRange(at[3].x, -9.7f, -9.5f);
		// More than 10 along in the first stretch and 25 over the 6 s wait: the sub moves on
		// without any input.
		Assert.True(at[1].y > at[0].y + 10f && at[3].y > at[2].y + 25f);
		// Torpedo held 1 s and then 2 s; the range allows for the fire timing.
		Assert.InRange(PlayerManager.Stats.TorpedoShots, 3, 7);
		// Right after the double tap up, the dodge bar is near empty; 3 s later it is full again.
		Assert.Contains("dodgeTexture: fill 0.1", shows[4]);
		Assert.Contains("dodgeTexture: fill 1\n", shows[5]);
		Assert.Matches(@"shellsLabel: 0\nmultiplierLabel: 0\nhealthCircleTexture: fill 1\n(.|\n)*timeLabel: 00:00:", shows[0]);
		Assert.DoesNotContain("exception", output);

		//	dodging, the sub takes no hit
		PlayerSub sub = GameManager.PlayerCharacter;
		// The input ends on a double tap, so the sub is still in its dodge here.
		int health = sub.currentHealthPoints;
		sub.Damage(1, 2);
		Assert.Equal(health, sub.currentHealthPoints);
	}

	[Fact]
	public void NoShotWhileEnteringThenOneAFireIntervalAndTheSecondaryFromLevelTwo ()
	{
		PlayerSub sub = Start.Game(9);
		//	no hit interrupts the firing
		sub.invincibleCount = 1000;
		// The sub is still entering for these 2 s, so holding fire shoots nothing.
		Start.Hold(KeyCode.Space, 2f);
		Assert.Equal(0, PlayerManager.Stats.TorpedoShots);
		Engine.Run(2f);
		Start.Hold(KeyCode.Space, 1.9f);
		// Five shots in 1.9 s held, one a fire interval.
		Assert.Equal(5, PlayerManager.Stats.TorpedoShots);
		Assert.Empty(Object.FindObjectsOfType<Harpoon>());
		// Level two brings the Harpoon; one second held fires exactly one.
		sub.PowerUp(true);
		Start.Hold(KeyCode.Space, 1f);
		Assert.Single(Object.FindObjectsOfType<Harpoon>());
	}

	//	The tutorial's end restarts the controller and the intro's death has the sub enter again, each while it runs:
	//	right after a shot or in a dodge, the sub fires and dodges after as before, and moves no faster
	[Fact]
	public void ARestartedOrReEnteredControllerHoldsNoShotOrDodgeBackAndRunsOnce ()
	{
		PlayerSub sub = Start.Game(9);
		sub.invincibleCount = 1000;
		Engine.Run(4f);
		Start.Hold(KeyCode.Space, 0.1f);
		// The restart comes mid-hold, right after a shot. The shot after it proves no cooldown was
		// kept back.
		GameManager.PlayerController.RestartController();
		Start.Hold(KeyCode.Space, 0.2f);
		Assert.Equal(2, PlayerManager.Stats.TorpedoShots);
		// Two short presses of up make a double tap, which dodges.
		Start.Hold(KeyCode.UpArrow, 0.05f);
		Start.Hold(KeyCode.UpArrow, 0.05f);
		Assert.False(sub.CanDodge);
		// Restarted while the dodge is on; 5 s later the dodge must be ready again.
		GameManager.PlayerController.RestartController();
		Engine.Run(5f);
		Assert.True(sub.CanDodge);
		Start.Hold(KeyCode.UpArrow, 0.05f);
		Start.Hold(KeyCode.UpArrow, 0.05f);
		Assert.False(sub.CanDodge);

		GameManager.PlayerController.ReEnterCave();
		Engine.Run(4f);
		float y = sub.transform.position.y;
		Start.Hold(KeyCode.UpArrow, 0.5f);
		// 0.5 s held moves about 3. A controller updating twice a frame would move the sub about
		// twice as far.
		Assert.InRange(sub.transform.position.y - y, 2.5f, 3.5f);
	}

	//	A homing shot fired level with the sub turns up to the fish ahead, past the pooled ones and one behind the sub
	[Fact]
	public void AHomingShotSeeksTheFishAheadPastOnesThatAreNot ()
	{
		PlayerSub sub = Start.Game(9);
		// No spawns, so only the two Turtles below can be hit.
		EnemySpawnManager.Instance.StopAllCoroutines();
		Engine.Run(4f);
		Enemy[] fish = new Enemy[2];
		for(int i = 0; i < 2; i++)
		{
			// Both 7 above the sub: the first 5 behind it, the second 15 ahead.
			fish[i] = Ahead("Turtle", new Vector3(0f, 7f, i == 0 ? -5f : 15f));
		}
		GameObject shot = GameObjectPools.instance.CreateProjectile("HomingShot");
		// One unit ahead, heading straight on, so it hits the fish above only by turning.
		shot.transform.position = sub.transform.position + Vector3.forward;
		shot.GetComponent<Projectile>().Direction = Vector3.forward;
		shot.SetActiveRecursively(true);
		ProjectileManager.Projectiles.Add(shot.GetComponent<Projectile>());
		Engine.Run(2f);
		// Either hurt, or already killed and back in the pool.
		Assert.True(fish[1].currentHealthPoints < fish[1].startingHealthPoints || !fish[1].gameObject.active);
	}

	//	Sped up threefold, the sub passes floor after floor: the next is laid ahead before the sub leaves the last
	[Fact]
	public void TheOceanFloorLiesUnderTheSubAllAlongTheRun ()
	{
		PlayerSub sub = Start.Game(9);
		sub.invincibleCount = 1000;
		EnemySpawnManager.Instance.StopAllCoroutines();
		for(int i = 0; i < 90 * 60; i++)
		{
			// 10/60 a frame adds 10 a second over 90 s, on top of the sub's own motion.
			sub.transform.position += new Vector3(0f, 0f, 10f / 60f);
			Engine.Step();
			float z = sub.transform.position.z;
			// A floor starts at its z and runs size.x along z; some active floor must cover the
			// sub every frame.
			Assert.Contains(Object.FindObjectsOfType<HeightmapGenerator>(), floor => floor.gameObject.active && floor.transform.position.z <= z && z <= floor.transform.position.z + floor.size.x);
		}
	}

	[Fact]
	public void TorpedoesKillEnemiesWhileEnemiesHurtTheSub ()
	{
		Random.seed = 9;
		// The sub enters over the first 3 s, then fires while moving between heights.
		string output = Start.Run(Start.ReturningPlayer(0), Start.IntoTheRun + "wait 3\nhold Torpedo 8\nhold Vertical 0.5\nhold Torpedo 8\nhold Vertical 1\nhold Torpedo 8\nshow\n");

		Assert.True(PlayerManager.Stats.EnemiesDefeated > 0 && PlayerManager.Stats.TorpedoHits > 0);
		Assert.True(PlayerManager.Stats.TotalTimesHit > 0);
		Assert.DoesNotContain("exception", output);
	}

	//	A SeaHorse (2 hit points) ahead of the sub at the bottom: its shot costs the sub health, two torpedoes kill it
	[Fact]
	public void AKillExplodesDropsShellsCountsAndTheMultiplierDropsAfterAMiss ()
	{
		PlayerSub sub = Start.Game(9);
		//	no other enemy comes
		EnemySpawnManager.Instance.StopAllCoroutines();
		Engine.Run(5f);
		// 7 is the SeaHorse's number, as LastHitID shows below. It is read first because the count
		// may not start at zero.
		int defeated = PlayerManager.Stats.EnemyDefeatedDictionary[7];
		//	its aim is a little random
		Random.seed = 9;
		Enemy seaHorse = Ahead("SeaHorse", new Vector3(0f, 0f, 30f));
		Engine.Run(4.5f);
		// One hit, from the 3 health the run starts with.
		Assert.Equal(2, sub.currentHealthPoints);
		Assert.Equal(7, sub.LastHitID);

		//	once the hit pose is over, two shots
		Engine.Run(0.5f);
		Start.Hold(KeyCode.Space, 0.5f);
		Engine.Run(1.2f);
		Assert.False(seaHorse.gameObject.active);
		Assert.Equal(1, PlayerManager.Stats.EnemiesDefeated);
		Assert.Equal(defeated + 1, PlayerManager.Stats.EnemyDefeatedDictionary[7]);
		Assert.Equal(1f, PlayerManager.Achievements.GetAchievement("SeaHorse").progress);
		Assert.Equal("2", DisplayManager.Instance.multiplierLabel.text);
		Assert.Contains(Object.FindObjectsOfType<ExplosionDisabler>(), effect => effect.name == "CharacterExplosion(Clone)");
		//	taken once the sub flashing after its hit can take them again
		Engine.Run(1f);
		SingleShell[] shells = Object.FindObjectsOfType<SingleShell>();
		// Its two hit points give two shells.
		Assert.Equal(2, shells.Length);
		// Put on the sub, a shell is taken within one frame.
		shells[0].transform.position = sub.transform.position;
		Engine.Step();
		Assert.Equal("1", DisplayManager.Instance.shellsLabel.text);

		// A shot that hits nothing sets the multiplier back to 0 within 3 s.
		Start.Hold(KeyCode.Space, 0.1f);
		Engine.Run(3f);
		Assert.Equal("0", DisplayManager.Instance.multiplierLabel.text);

		//	a Mine and a BlowFish shot down each count one kill and one step of their badge, and no defeat by them
		sub.invincibleCount = 1000;
		foreach(string name in new string[] { "Mine", "BlowFish" })
		{
			Enemy enemy = Ahead(name, new Vector3(0f, 0f, 20f));
			Start.Hold(KeyCode.Space, 2f);
			Engine.Run(2f);
			Assert.False(enemy.gameObject.active);
			// Each kind's count and badge start from zero here, so one kill gives 1.
			Assert.Equal(1, PlayerManager.Stats.EnemyDefeatedDictionary[enemy.CharacterNumber]);
			Assert.Equal(0, PlayerManager.Stats.PlayerDefeatedDictionary[enemy.CharacterNumber]);
			Assert.Equal(1f, PlayerManager.Achievements.GetAchievement(name).progress);
		}
	}

	//	A blowfish that came near the sub and threw its spikes throws them again each time it comes out of the pool
	[Fact]
	public void APooledBlowFishThrowsItsSpikesAgain ()
	{
		PlayerSub sub = Start.Game(9);
		sub.invincibleCount = 1000;
		EnemySpawnManager.Instance.StopAllCoroutines();
		Engine.Run(4f);
		for(int i = 0; i < 2; i++)
		{
			Enemy blowFish = Ahead("BlowFish", new Vector3(0f, 0f, 20f));
			Spike[] before = Object.FindObjectsOfType<Spike>();
			Engine.Run(2.5f);
			Assert.NotEmpty(Object.FindObjectsOfType<Spike>().Except(before));
			// Back into the pool, so the second pass takes a BlowFish out again.
			blowFish.ResetEnemy();
		}
	}

	//	A lobster shot down stays where it was, unseen, and the sub passes through it unhurt
	[Fact]
	public void TheSubPassesAShotDownLobsterUnhurt ()
	{
		PlayerSub sub = Start.Game(9);
		EnemySpawnManager.Instance.StopAllCoroutines();
		Engine.Run(4f);
		Enemy lobster = Ahead("Lobster", new Vector3(0f, 0f, 25f));
		sub.invincibleCount = 1000;
		Start.Hold(KeyCode.Space, 2f);
		Engine.Run(1.5f);
		Assert.True(lobster.isDead);
		// Hurtable again, so a hit from the dead lobster would show in the health.
		sub.invincibleCount = 0;
		Engine.Run(2f);
		Assert.True(lobster.gameObject.active);
		Assert.Equal(sub.startingHealthPoints, sub.currentHealthPoints);
	}

	//	An enemy that looks at the sub, once past it, turns toward the sub's heading a degree a second, not at once
	[Fact]
	public void AnEnemyThatLooksAtTheSubTurnsSlowlyOncePastIt ()
	{
		PlayerSub sub = Start.Game(9);
		EnemySpawnManager.Instance.StopAllCoroutines();
		Engine.Run(4f);
		GameObject viper = GameObjectPools.instance.CreateEnemy("ViperFish");
		// Set before it is turned on, for the behaviour to start with it.
		viper.GetComponent<Position>().lookAtPlayer = true;
		viper.SetActiveRecursively(true);
		// 5 above and 2 behind: already past the sub.
		viper.transform.position = sub.transform.position + new Vector3(0f, 5f, -2f);
		Quaternion facing = viper.transform.rotation;
		Engine.Run(0.5f);
		// Half a second at a degree a second is about half a degree; a turn done at once would be
		// far more.
		Assert.InRange(Quaternion.Angle(facing, viper.transform.rotation), 0.1f, 1f);
	}

	//	Ten Mines defeated by the sub bring their swarm
	[Fact]
	public void TenDefeatsOfOneKindBringItsSwarmThenAShellReward ()
	{
		Start.Game(9);
		GameManager.PlayerCharacter.invincibleCount = 1000;
		EnemySpawnManager.Instance.StopAllCoroutines();
		Engine.Run(4f);
		// Nine defeats of kind 8 are not enough.
		for(int i = 0; i < 9; i++)
		{
			PlayerManager.Stats.DefeatedEnemy(8, "Mine");
		}
		Assert.False(EnemySpawnManager.Instance.SwarmIncoming);
		PlayerManager.Stats.DefeatedEnemy(8, "Mine");
		Assert.True(EnemySpawnManager.Instance.SwarmIncoming);
		Assert.True(DisplayManager.Instance.swarmLabel.gameObject.active);
		// The swarm label goes away before 7.9 s.
		Engine.Run(7.9f);
		Assert.False(DisplayManager.Instance.swarmLabel.gameObject.active);

		//	each pooled Mine that comes out from now on is one of the swarm
		int spawned = 0;
		BombMine[] before = new BombMine[0];
		while(EnemySpawnManager.Instance.SwarmIncoming)
		{
			Engine.Step();
			// Only Mines with no parent, taken each frame; ones seen the frame before are not
			// counted again.
			BombMine[] now = Object.FindObjectsOfType<BombMine>().Where(mine => mine.transform.parent == null).ToArray();
			spawned += now.Except(before).Count();
			before = now;
		}
		Assert.InRange(spawned, 10, 14);
		Engine.Run(5.5f);
		// The large shell reward follows the swarm's end.
		Assert.True(SpawnPowerups.Instance.largeShellReward.active);

		//	played again while the next swarm waits, ten more defeats bring it
		GameManager.PlayerCharacter.invincibleCount = 0;
		// Kills the sub, so the run ends and is played again.
		GameManager.PlayerCharacter.Damage(10, 11);
		Engine.Run(4f);
		GameManager.Instance.RespawnPlayer();
		// Stopped again, for the respawn's run.
		EnemySpawnManager.Instance.StopAllCoroutines();
		Engine.Run(4f);
		// Ten again, counted from zero after the play again.
		for(int i = 0; i < 10; i++)
		{
			PlayerManager.Stats.DefeatedEnemy(8, "Mine");
		}
		Assert.True(EnemySpawnManager.Instance.SwarmIncoming);
	}

	[Fact]
	public void GameOverShowsTheRunPlayAgainStartsAfreshAndTheMenuPathSaves ()
	{
		Random.seed = 9;
		string dataFolder = Start.ReturningPlayer(0);
		string output = Start.Run(dataFolder, Start.IntoTheRun + "hold Torpedo 60\nwait 120\nshow\nclick PlayAgainButton\nwait 4\nshow\nwait 180\n"
			+ "click GameOverMenuButton\nclick ConfirmButton\nwait 3\n");
		string[] shows = output.Split("player: ");
		Match labels = Regex.Match(shows[0], @"accuracyLabel: (\d+)%\nminutesAliveLabel: (\d+)\nbossesDefeatedLabel: (\d+)\nfishDefeatedLabel: (\d+)\n"
			+ @"shellsCollectedLabel: (\d+)\npowerupsCollectedLabel: (\d+)\nfinalScoreLabel: (\d+)");
		// stats[0..6]: accuracy, minutes, bosses, fish, shells, powerups, final score.
		int[] stats = Enumerable.Range(1, 7).Select(i => int.Parse(labels.Groups[i].Value)).ToArray();

		//	the final score adds up the numbers shown
		Assert.True(stats[0] > 0 && stats[3] > 0);
		Assert.Equal(stats.Take(6).Sum(), stats[6]);
		Assert.Contains("dead True", shows[1]);
		Assert.Contains("multiplierLabel: 0\nhealthCircleTexture: fill 1\n", shows[1]);
		// After Play Again and 4 s, the timer has run 3 or 4 s, so it started again from zero.
		Assert.Matches("timeLabel: 00:0[34]:", shows[1]);
		Assert.DoesNotContain("accuracyLabel", shows[1]);
		// shows[2] runs from the second run's player line to the end, through the way back to the
		// menu.
		Assert.Matches(@"^position \(2\.0, -?[0-9.]+, [0-9.]+\) health 3 level 1 shells \d+ dead False", shows[2]);
		Assert.Contains("level: Start Menu Paid", shows[2]);
		Assert.DoesNotContain("exception", output);

		//	saved: both runs' time alive added once each, both deaths, the fish
		Start.Run(dataFolder, "load \"Start Menu Paid\"\nwait 1\n");
		// The 60 s saved by ReturningPlayer plus both runs; the second lasts up to the 180 s
		// waited.
		Assert.InRange(PlayerManager.Stats.TotalPlayTime, 60f + 30f, 60f + 365f);
		Assert.Equal(2, PlayerManager.Stats.TotalTimesDefeated);
		Assert.True(PlayerManager.Stats.TotalEnemiesDefeated >= stats[3]);
	}
	
	//	A boss still out at game over would keep the pool's only copy, and its fight would end at once
	[Fact]
	public void PlayAgainPutsBackWhatTheLastRunLeftOutAndCountsTheTimeAliveOnce ()
	{
		PlayerSub sub = Start.Game(9);
		Engine.Run(4f);
		GameObjectPools.instance.CreateEnemy("HammerHead").SetActiveRecursively(true);
		Engine.Run(1f);
		sub.Damage(sub.currentHealthPoints, 11);
		Engine.Run(3f);
		Assert.True(DisplayManager.Instance.gameOverPanel.active);
		// 60 s saved plus the 5 s alive; the 3 s after death are not counted.
		Assert.InRange(PlayerManager.Stats.TotalPlayTime, 60f + 5f, 60f + 6f);

		GameManager.Instance.RespawnPlayer();
		Engine.Step();
		Assert.Empty(Object.FindObjectsOfType<Enemy>());
		// The boss left out is back in the pool.
		Assert.NotNull(GameObjectPools.instance.CreateEnemy("HammerHead"));
		Assert.Equal(sub.startingHealthPoints, sub.currentHealthPoints);
		//	the health circle fills up again as the sub comes in
		Engine.Run(4f);
		Assert.Equal(1f, DisplayManager.Instance.healthCircleTexture.fillAmount);

		//	the way to the menu after a game over saves the run as counted
		sub.Damage(sub.currentHealthPoints, 11);
		Engine.Run(3f);
		float counted = PlayerManager.Stats.TotalPlayTime;
		PauseManager pause = (PauseManager)Object.FindObjectOfType(typeof(PauseManager));
		pause.DisplayReturnToMainMenuPopup();
		pause.ConfirmQuit();
		// The second run was added at game over.
		Assert.True(counted > 60f + 6f);
		// Going to the menu adds it no second time.
		Assert.Equal(counted, PlayerManager.Stats.TotalPlayTime);
	}
}
