using System.Linq;
using UnityEngine;
using Xunit;

//	The pickups, the rewards and the shells
public class PowerupTests
{
	private static GameObject Alive (SpawnPowerups spawner)
	{
		// SingleOrDefault throws if two pickups are active, so every call also checks that at most
		// one is alive.
		return spawner.PowerupInstances.SingleOrDefault(pickup => pickup.active);
	}

	//	The next pickup to come, within some seconds (the time between them grows with the difficulty)
	private static GameObject Next (SpawnPowerups spawner, float seconds)
	{
		// At most seconds × 60 steps. Returns null if none came in that time.
		for(int i = 0; i < seconds * 60 && Alive(spawner) == null; i++)
		{
			Engine.Step();
		}
		return Alive(spawner);
	}

	//	What ChoosePowerup does, at a place of the test's own
	private static void Spawn (GameObject pickup, Vector3 position)
	{
		pickup.transform.position = position;
		pickup.SetActiveRecursively(true);
		// Keeps the alive count as the spawner would, so the tests can check that taking a pickup
		// brings it back to 0.
		GameManager.PowerupsAlive++;
	}

	//	The sub takes whatever is at this place
	private static void Touch (Vector3 position)
	{
		GameManager.PlayerTransform.position = position;
		// 0.1 s (six steps) for the touch to register.
		Start.Frames(0.1f);
	}

	[Fact]
	public void APickupComesAfterItsTimeAndEachKindGivesItsEffectForItsTime ()
	{
		// A fixed seed so the first pickup arrives by the 16 s wait.
		Random.seed = 11;
		string output = Start.Run(Start.ReturningPlayer(0), "load \"Start Menu Paid\"\nwait 2\nload Game\nwait 16\nshow\n");
		Assert.Contains("player: position", output);
		Assert.DoesNotContain("exception", output);
		SpawnPowerups spawner = SpawnPowerups.Instance;
		PlayerSub sub = GameManager.PlayerCharacter;
		Assert.NotNull(Alive(spawner));
		Assert.Equal(1, GameManager.PowerupsAlive);
		// The spawned pickup is put away and the count zeroed, so the loop below starts from none
		// alive.
		Alive(spawner).SetActiveRecursively(false);
		GameManager.PowerupsAlive = 0;

		//	the level up, the water ring, the support sub, the special torpedo with its spread and the shell magnet
		for(int i = 0; i < 5; i++)
		{
			// Instances 0 to 4 in the order of the comment above, each placed one unit ahead of
			// the sub.
			Spawn(spawner.PowerupInstances[i], sub.transform.position + Vector3.forward);
			Touch(sub.transform.position);
			Assert.False(spawner.PowerupInstances[i].active);
			Assert.Equal(0, GameManager.PowerupsAlive);
			Assert.Equal(i + 1, PlayerManager.Stats.PowerupsCollected);
		}
		// One level up takes the sub to level 2.
		Assert.Equal(2, sub.Level);
		Assert.Contains(Object.FindObjectsOfType<Ring>(), ring => ring.gameObject.active);
		Assert.Contains(Object.FindObjectsOfType<PlayerSupport>(), support => support.gameObject.active);
		Assert.Equal("ZSpecialTorpedo", sub.primaryWeaponKey);
		Assert.True(GameManager.MoveShellsTowardsPlayer);
		GameObject shell = GameObjectPools.instance.CreateShell();
		// A shell 6 up and 8 ahead, for the magnet to bring in.
		shell.transform.position = sub.transform.position + new Vector3(0f, 6f, 8f);
		shell.active = true;
		bool spread = false;
		Input.SetKey(KeyCode.Space, true);
		// 180 steps (3 s) of held fire, checked each step for a charge shot.
		for(int i = 0; i < 180; i++)
		{
			Engine.Step();
			spread |= Object.FindObjectsOfType<ChargeShot>().Any(charge => charge.gameObject.active);
		}
		Input.SetKey(KeyCode.Space, false);
		Assert.True(spread);
		Assert.Equal(PlayerManager.PlayerShells.ToString(), DisplayManager.Instance.shellsLabel.text);
		Assert.True(PlayerManager.PlayerShells > 0);

		//	each for its time
		Start.Frames(10f);
		Assert.Equal("Torpedo", sub.primaryWeaponKey);
		Assert.False(GameManager.MoveShellsTowardsPlayer);
		Assert.DoesNotContain(Object.FindObjectsOfType<Ring>(), ring => ring.gameObject.active);
		Assert.DoesNotContain(Object.FindObjectsOfType<PlayerSupport>(), support => support.gameObject.active);
	}

	[Fact]
	public void PickupsComeByTheirWeightsNeverTwiceAndNotWhileOneIsAlive ()
	{
		//	only the level up and the shell magnet weigh anything, so they take turns; none comes while one is alive
		float[] weights = { 1f, 0f, 0f, 0f, 1f, 0f };
		Start.Game(11, () =>
		{
			for(int i = 0; i < weights.Length; i++)
			{
				SpawnPowerups.Instance.spawnablePowerups[i].spawnWeight = weights[i];
			}
		});
		SpawnPowerups spawner = SpawnPowerups.Instance;
		GameObject alive = Next(spawner, 17f);
		// Moved 200 ahead so the sub can't take it. Seventeen seconds later it is still the only
		// one alive.
		alive.transform.position += Vector3.forward * 200f;
		Start.Frames(17f);
		Assert.Same(alive, Alive(spawner));
		// Once it is reset, the next pickup is the other weighted kind, never the same one twice
		// in a row.
		alive.GetComponent<Powerup>().ResetPowerup();
		GameObject next = Next(spawner, 17f);
		Assert.NotSame(alive, next);
		Assert.All(new GameObject[] { alive, next }, pickup => Assert.True(pickup.name.StartsWith("LevelUp") || pickup.name.StartsWith("ShellMagnet")));
	}

	//	Only the shell magnet weighs anything: it comes again after itself
	[Fact]
	public void APickupThatHoldsAllTheWeightComesAgain ()
	{
		Start.Game(11, () =>
		{
			foreach(SpawnableObject spawnable in SpawnPowerups.Instance.spawnablePowerups)
			{
				spawnable.spawnWeight = spawnable.name.StartsWith("ShellMagnet") ? 1f : 0f;
			}
		});
		SpawnPowerups spawner = SpawnPowerups.Instance;
		GameObject alive = Next(spawner, 17f);
		alive.GetComponent<Powerup>().ResetPowerup();
		Assert.Same(alive, Next(spawner, 17f));
	}

	//	A second shell magnet taken while the first works: the shells keep coming until the second's time is up
	[Fact]
	public void ASecondShellMagnetLastsItsWholeTime ()
	{
		PlayerSub sub = Start.Game(11);
		SpawnPowerups spawner = SpawnPowerups.Instance;
		// Stops the spawner so no other pickup comes in.
		spawner.StopAllCoroutines();
		GameObject magnet = spawner.PowerupInstances[4];
		float duration = magnet.GetComponent<Powerup>().duration + sub.powerupDurationBonus;
		// The second magnet is taken half a duration after the first. At one duration the first's
		// time is over but shells still come. At one and a half the second's time is over too.
		for(int i = 0; i < 2; i++)
		{
			Spawn(magnet, sub.transform.position + Vector3.forward);
			Touch(sub.transform.position);
			Start.Frames(duration / 2f);
		}
		Assert.True(GameManager.MoveShellsTowardsPlayer);
		Start.Frames(duration / 2f);
		Assert.False(GameManager.MoveShellsTowardsPlayer);
	}

	[Fact]
	public void TheJellyfishCountsOffOnceByAndShotLeavesItsPowerup ()
	{
		Start.Game(11);
		SpawnPowerups spawner = SpawnPowerups.Instance;
		spawner.StopAllCoroutines();
		GameObject jellyFish = spawner.PowerupInstances[spawner.jellyFishIndex];
		// Two below and 25 ahead of the sub.
		Vector3 ahead = new Vector3(0f, -2f, 25f);

		Spawn(jellyFish, GameManager.PlayerTransform.position + ahead);
		// Left alone, the jellyfish is still there after 1.2 s and gone 10 s later, with the count
		// back to 0.
		Start.Frames(1.2f);
		Assert.True(jellyFish.active);
		Start.Frames(10f);
		Assert.False(jellyFish.active);
		Assert.Equal(0, GameManager.PowerupsAlive);

		Spawn(jellyFish, GameManager.PlayerTransform.position + ahead);
		// Three damage ends it. It leaves a special torpedo pickup, which keeps the count at 1
		// until taken.
		jellyFish.GetComponent<JellyFish>().Damage(3, 0);
		Start.Frames(1.2f);
		Assert.False(jellyFish.active);
		Powerup special = Object.FindObjectsOfType<Powerup>().Single(powerup => powerup.gameObject.active);
		Assert.Equal(Powerup.PowerupType.SpecialTorpedo, special.powerupType);
		Assert.Equal(1, GameManager.PowerupsAlive);
		Touch(special.transform.position);
		Assert.Equal("ZSpecialTorpedo", GameManager.PlayerCharacter.primaryWeaponKey);
		Assert.Equal(0, GameManager.PowerupsAlive);
	}

	[Fact]
	public void TheLevelThreeUpgradeRewardsAndRedShells ()
	{
		PlayerSub sub = Start.Game(11);
		SpawnPowerups spawner = SpawnPowerups.Instance;
		sub.Level = 2;
		// A 100 percent chance, so the level three upgrade has come by 15.5 s.
		spawner.percentageToLevelThreeUpgrade = 100;
		Start.Frames(15.5f);
		Assert.True(spawner.levelThreeUpgrade.active);
		Touch(spawner.levelThreeUpgrade.transform.position);
		Assert.Equal(3, sub.Level);
		spawner.StopAllCoroutines();

		//	the large shell reward, each time, comes whole with its shell magnet and lasts until the sub gets there
		for(int i = 0; i < 2; i++)
		{
			int shells = PlayerManager.PlayerShells;
			// Reward 0 is the large shell reward, 15 shells in all. The sub is held at its height
			// for 12 s, and the asserts ask for at least 10 of the 15 shells.
			spawner.SpawnPlayerReward(0);
			Assert.Equal(15, spawner.largeShellReward.GetComponentsInChildren<SingleShell>().Length);
			Assert.Equal(1, GameManager.PowerupsAlive);
			Vector3 level = spawner.largeShellReward.transform.position;
			for(int frame = 0; frame < 12 * 60; frame++)
			{
				GameManager.PlayerTransform.position = new Vector3(2f, level.y, GameManager.PlayerTransform.position.z);
				Engine.Step();
			}
			Assert.True(PlayerManager.PlayerShells >= shells + 10);
			Assert.Equal(0, GameManager.PowerupsAlive);
		}

		//	red shells count up, each worth more, shown by the special shell label
		int before = PlayerManager.PlayerShells;
		for(int i = 1; i <= 2; i++)
		{
			// Reward 2 is the red shell. The label counts 1, then 2, and the two together add 15
			// shells.
			spawner.SpawnPlayerReward(2);
			Touch(spawner.redShellGameObject.transform.position);
			Assert.Equal(i.ToString(), DisplayManager.Instance.specialShellLabel.GetComponent<TextMesh>().text);
		}
		Assert.Equal(before + 15, PlayerManager.PlayerShells);
		Assert.Equal(PlayerManager.PlayerShells.ToString(), DisplayManager.Instance.shellsLabel.text);
	}
}
