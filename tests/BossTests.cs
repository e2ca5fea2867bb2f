using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//	The bosses come in turn, fight, and their defeat rewards the player
public class BossTests
{
	/// <summary>
	/// xUnit runs the tests of one class one at a time, so a single shared list serves them all.
	/// </summary>
	private static List<string> exceptions = new List<string>();
	//	Who hit the sub last in a fight
	private static int hitBy;

	static BossTests ()
	{
		// A static constructor runs once, so the handler is added once. xUnit makes a new instance
		// for each test, and an instance handler would pile up.
		Debug.Logged += line => { if(line.Contains("exception")) exceptions.Add(line); };
	}

	//	A returning player's run from the start, with a boss time of the try's own, set before the run's first frame
	private static EnemySpawnManager RunWithBossTime (float seconds)
	{
		// A fixed seed so that spawns and boss attacks repeat from run to run.
		Random.seed = 14;
		string output = Start.Run(Start.ReturningPlayer(0), "load \"Start Menu Paid\"\nwait 2\nload Game\n");
		Assert.Contains("level: Game", output);
		// Cleared after loading, so only exceptions raised during the fight fail a test.
		exceptions.Clear();
		EnemySpawnManager spawner = EnemySpawnManager.Instance;
		spawner.timeBetweenBossBattle = seconds;
		spawner.LoadCameraReference();
		return spawner;
	}

	private static Enemy Boss ()
	{
		// Only an active boss counts, so a boss left inactive is passed over.
		return Object.FindObjectsOfType<Enemy>().FirstOrDefault(enemy => enemy.characterClass == Enemy.CharacterClass.Boss && enemy.gameObject.active);
	}

	//	Frames until the condition holds (false when the time runs out), the sub firing level with the boss or else
	//	the nearest fish ahead, and healed after each hit. Kept low, it rests on the bottom in a boss fight but for the
	//	Leviathan's mouth when it lights up to be shot.
	private static bool Fight (System.Func<bool> until, float seconds, bool keptLow = false)
	{
		PlayerSub sub = GameManager.PlayerCharacter;
		Transform target = null;
		// -2 marks no hit yet. Tests wait for a given LastHitID: 11 Hammerhead, 12 Leviathan, 13
		// Siren.
		hitBy = -2;
		Input.SetKey(KeyCode.Space, true);
		// Steps at 60 a second, so 5 s allows 300 steps.
		for(int i = 0; i < seconds * 60 && !until(); i++)
		{
			// The target is re-picked every sixth step and held in between.
			if(i % 6 == 0)
			{
				// Only enemies ahead of the sub (greater z). A boss sorts first with key 0, and
				// other enemies by z, nearest first.
				target = Object.FindObjectsOfType<Enemy>().Where(enemy => enemy.gameObject.active && enemy.transform.position.z > sub.transform.position.z)
					.OrderBy(enemy => enemy.characterClass == Enemy.CharacterClass.Boss ? 0f : enemy.transform.position.z).Select(enemy => enemy.transform).FirstOrDefault();
			}
			Leviathan leviathan = target == null ? null : target.GetComponent<Leviathan>();
			if(keptLow && EnemySpawnManager.Instance.FightingBoss && (leviathan == null || leviathan.mouthLight.intensity <= 0f))
			{
				sub.transform.position = new Vector3(2f, -9.5f, sub.transform.position.z);
			}
			else if(target != null && target.gameObject.active)
			{
				// Kept within the sub's range: a target at y 14 gives 10.5.
				sub.transform.position = new Vector3(2f, Mathf.Clamp(target.position.y, -9.5f, 10.5f), sub.transform.position.z);
			}
			Engine.Step();
			// Healed after every step, so the sub never dies mid-fight, while hitBy still records
			// who struck it.
			if(sub.currentHealthPoints < sub.startingHealthPoints)
			{
				hitBy = sub.LastHitID;
				sub.currentHealthPoints = sub.startingHealthPoints;
			}
		}
		// Released even when the condition holds early.
		Input.SetKey(KeyCode.Space, false);
		// Checked again, so running out of time gives false.
		return until();
	}

	[Fact]
	public void TheHammerheadComesAfterItsWarningFightsAndRewardsItsDefeat ()
	{
		EnemySpawnManager spawner = RunWithBossTime(16f);
		DisplayManager display = DisplayManager.Instance;
		SmoothCameraAdvance camera = Camera.main.GetComponent<SmoothCameraAdvance>();

		Assert.True(Fight(() => spawner.bossEncounterWarning.active, 5f));
		Assert.False(spawner.FightingBoss);
		//	the boss waits for the way out of the cavern that comes half way
		Assert.True(Fight(() => spawner.FightingBoss, 60f));
		// The camera stops pushing during a boss fight. It returns to 5 after the defeat.
		Assert.Equal(0f, camera.pushAmount);
		Enemy boss = Boss();
		Assert.Equal("HammerHead", boss.CharacterName);

		//	once it is in place: its sprite and full health bar; its attacks hurt the sub; a hit shakes and lowers the bar
		Assert.True(Fight(() => display.bossHealthBar.gameObject.active, 20f));
		Assert.True(display.hammerheadSprite.gameObject.active);
		Assert.Equal(boss.startingHealthPoints, boss.currentHealthPoints);
		Assert.True(Fight(() => hitBy == 11, 30f));
		Quaternion upright = display.hammerheadSprite.cachedTransform.rotation;
		float bar = display.bossHealthBar.sliderValue;
		// Zeroed so that the Damage calls below land.
		boss.invincibleCount = 0;
		boss.Damage(1, 0);
		// One point off the bar: with 40 health, that is 0.025.
		Assert.Equal(bar - 1f / boss.startingHealthPoints, display.bossHealthBar.sliderValue, 3);
		// The shake shows only after a step.
		Engine.Step();
		Assert.NotEqual(upright, display.hammerheadSprite.cachedTransform.rotation);

		//	defeated: its badge and the story unlock message, the shell reward, the music and the camera back
		boss.Damage(boss.currentHealthPoints, 0);
		// A condition that never holds runs the full 2.5 s.
		Fight(() => false, 2.5f);
		Assert.True(PlayerManager.Achievements.GetAchievement("DefeatHammer").unlocked);
		Assert.Equal("STORY_UNLOCK", display.tutorialDescriptionLabel.text);
		Assert.True(display.tutorialPanel.active);
		Assert.True(Fight(() => !spawner.FightingBoss, 2f));
		Assert.Equal(1, spawner.BossesDefeated);
		Assert.Equal(1f, PlayerManager.Achievements.GetAchievement("ThreeBosses").progress);
		// The boss time grew from 16 s to 24 s.
		Assert.Equal(24f, spawner.timeBetweenBossBattle);
		Assert.Equal(5f, camera.pushAmount);
		Assert.True(AudioManager.Instance.source.isPlaying);
		Assert.False(display.bossHealthBar.gameObject.active || display.hammerheadSprite.gameObject.active);
		GameObject reward = SpawnPowerups.Instance.largeShellReward;
		Assert.True(reward.active);
		Assert.Equal(15, reward.GetComponentsInChildren<SingleShell>().Length);
		Assert.Equal(1, GameManager.PowerupsAlive);
		//	the next warning comes 15 seconds before the grown boss time
		Assert.False(Fight(() => spawner.bossEncounterWarning.active, 8.5f));
		Assert.True(Fight(() => spawner.bossEncounterWarning.active, 1f));

		//	spawning and props resume
		Assert.True(Fight(() => GameManager.EnemiesAlive > 0, 15f));
		Assert.True(Fight(() => PropManager.instance.props.Any(prop => prop.active && prop.transform.position.z > GameManager.PlayerTransform.position.z), 15f));
		Assert.Empty(exceptions);
	}

	//	Paused in the middle of its charge, the Hammerhead holds still until the game resumes
	[Fact]
	public void APausedHammerheadChargeHoldsStill ()
	{
		EnemySpawnManager spawner = RunWithBossTime(16f);
		Assert.True(Fight(() => spawner.FightingBoss && DisplayManager.Instance.bossHealthBar.gameObject.active, 60f));
		Transform boss = Boss().transform;
		// Invincible so that hits on the sub cannot end the run while the test waits for the
		// charge.
		GameManager.PlayerCharacter.invincibleCount = 1000;
		float z = boss.position.z;
		// Waits up to 60 s for a single step that moves the boss at least 0.2 toward lower z,
		// which is the charge.
		for(int i = 0; i < 60 * 60 && z - boss.position.z < 0.2f; i++)
		{
			z = boss.position.z;
			Engine.Step();
		}

		Assert.True(z - boss.position.z >= 0.2f);
		Object.FindObjectOfType<PauseManager>().gameObject.SendMessage("OnClick");
		z = boss.position.z;
		Start.Frames(1f);
		// Exact equality: not even a small move over a paused second.
		Assert.Equal(z, boss.position.z);
	}

	//	The sub defeated while the Leviathan calls its fish, and a new run: the Leviathan attacks again when it next comes
	//	(its only pooled copy; no boss fight stops the camera here, so its clips tell its attacks)
	[Fact]
	public void ALeviathanPutBackWhileSummoningAttacksAgain ()
	{
		// A boss time of 1000 keeps the spawner's own bosses away, so the boss made here is the
		// only one.
		RunWithBossTime(1000f);
		PlayerSub sub = GameManager.PlayerCharacter;
		GameObject leviathan = GameObjectPools.instance.CreateEnemy("Leviathan");
		leviathan.SetActiveRecursively(true);
		Assert.True(Fight(() => DisplayManager.Instance.bossHealthBar.gameObject.active, 30f));
		//	its summons, as its AI starts them
		leviathan.GetComponent<Leviathan>().AttackThree();
		Assert.True(Fight(() => leviathan.layer == Art.Reflective, 5f));
		sub.invincibleCount = 0;
		sub.Damage(sub.currentHealthPoints, 12);
		Start.Frames(3f);
		// The respawn starts a new run after the 3 s of defeat.
		GameManager.Instance.RespawnPlayer();
		Start.Frames(4f);

		GameObjectPools.instance.CreateEnemy("Leviathan").SetActiveRecursively(true);
		Assert.True(Fight(() => new string[] { "attack1", "attack2", "attack3", "attack4", "attack5" }.Any(attack => leviathan.animation[attack].enabled), 60f));
	}

	//	The sub defeated in the Siren's bullet dance and played again at once: the torpedoes hurt the Siren when it next comes
	[Fact]
	public void ASirenPutBackInItsBulletDanceCanBeHurtAgain ()
	{
		RunWithBossTime(1000f);
		PlayerSub sub = GameManager.PlayerCharacter;
		Enemy siren = GameObjectPools.instance.CreateEnemy("Siren").GetComponent<Enemy>();
		siren.gameObject.SetActiveRecursively(true);
		Assert.True(Fight(() => DisplayManager.Instance.bossHealthBar.gameObject.active, 30f));
		((Siren)siren).AttackThree();
		sub.invincibleCount = 0;
		sub.Damage(sub.currentHealthPoints, 13);
		// Waits up to 3 s for the game over panel before respawning.
		for(int i = 0; i < 3 * 60 && !DisplayManager.Instance.gameOverPanel.active; i++)
		{
			Engine.Step();
		}
		GameManager.Instance.RespawnPlayer();
		Start.Frames(4f);

		GameObjectPools.instance.CreateEnemy("Siren").SetActiveRecursively(true);
		Assert.True(Fight(() => siren.currentHealthPoints < siren.startingHealthPoints, 30f));
	}

	[Fact]
	public void TheBossesComeInTurnAndTheLeviathanHurtsTheSub ()
	{
		EnemySpawnManager spawner = RunWithBossTime(16f);

		foreach(string name in new string[] { "HammerHead", "Siren", "Leviathan", "HammerHead" })
		{
			// 90 s per boss leaves room for the boss time as it grows.
			Assert.True(Fight(() => spawner.FightingBoss && DisplayManager.Instance.bossHealthBar.gameObject.active, 90f));
			Enemy boss = Boss();
			Assert.Equal(name, boss.CharacterName);
			if(name == "Leviathan")
			{
				//	its bite, tail whip or rock hurts the sub even down on the bottom, besides the fish it calls
				Assert.True(Fight(() => hitBy == 12, 60f, true));
				//	a fish it calls: a hit on it leaves the boss's bar be, and once past the sub it is counted off
				GameObject fish = GameObjectPools.instance.CreateEnemy("ViperFish");
				fish.SetActiveRecursively(true);
				// Counted by hand, since the fish was made outside the spawner. The test checks
				// that it is counted off once it passes the sub.
				GameManager.EnemiesAlive++;
				// 10 behind and 5 above the sub, so it is already past.
				fish.transform.position = GameManager.PlayerTransform.position + new Vector3(0f, 5f, -10f);
				fish.GetComponent<Enemy>().Damage(1, 0);
				// The bar still shows the boss's own ratio after the hit on the fish.
				Assert.Equal(boss.currentHealthPoints / (float)boss.startingHealthPoints, DisplayManager.Instance.bossHealthBar.sliderValue, 3);
				Assert.True(Fight(() => !fish.active, 3f, true));
			}
			boss.invincibleCount = 0;
			// Damage equal to its full remaining health defeats it at once.
			boss.Damage(boss.currentHealthPoints, 0);
			Assert.True(Fight(() => !spawner.FightingBoss, 5f));
		}

		Assert.Equal(4, spawner.BossesDefeated);
		Assert.Empty(exceptions);
	}
}
