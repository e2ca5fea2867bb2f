using System.Linq;
using UnityEngine;
using Xunit;

//	The bonus cavern half way to the boss time
public class CavernTests
{
	//	Frames (the start has quit), the sub's health kept up
	private static void Run (float seconds)
	{
		// Sixty steps make one second. Health is put back after every step so hits taken during
		// the long waits can't end the run.
		for(int i = 0; i < seconds * 60; i++)
		{
			Engine.Step();
			GameManager.PlayerCharacter.currentHealthPoints = GameManager.PlayerCharacter.startingHealthPoints;
		}
	}

	private static int ActiveEnemies ()
	{
		// Only active enemies are counted; inactive ones found in the scene are left out.
		return Object.FindObjectsOfType<Enemy>().Count(enemy => enemy.gameObject.active);
	}

	[Fact]
	public void ACavernComesHalfWayNothingSpawnsInItAndItsRocksBreakAndHurt ()
	{
		// A fixed seed so what spawns, and when, repeats from run to run.
		Random.seed = 13;
		string output = Start.Run(Start.ReturningPlayer(0), Start.IntoTheRun + "wait 5\nshow\n");
		Assert.Contains("player: position", output);
		Assert.DoesNotContain("exception", output);
		Run(50f);
		Assert.False(GameManager.PlayerInBonusZone);
		// No bonus zone at 50 s but one by 60 s, so the cavern comes between the two.
		Run(10f);
		Assert.True(GameManager.PlayerInBonusZone && PropManager.instance.PlayerInCavern);
		Cavern cavern = Object.FindObjectsOfType<Cavern>().Single(found => found.gameObject.active);
		DestructibleRock[] rocks = cavern.GetComponentsInChildren<DestructibleRock>();
		PlayerSub sub = GameManager.PlayerCharacter;

		//	the first rock breaks under the sub's torpedoes, the next hurts the sub that runs into it
		Run(2f);
		int enemies = ActiveEnemies();
		Input.SetKey(KeyCode.Space, true);
		// Capped at 600 steps (10 s). The sub is held at x 2 and at the first rock's height while
		// Space fires.
		for(int i = 0; i < 600 && rocks[0].gameObject.active; i++)
		{
			sub.transform.position = new Vector3(2f, rocks[0].transform.position.y, sub.transform.position.z);
			Engine.Step();
		}
		Input.SetKey(KeyCode.Space, false);
		Assert.False(rocks[0].gameObject.active);
		Transform rock = null;
		// Runs until LastHitID turns -1, the value the asserts below tie to a rock hit that cost
		// health; capped at 900 steps (15 s).
		for(int i = 0; i < 900 && sub.LastHitID != -1; i++)
		{
			// Takes the first rock the sub has not passed by more than one unit, and keeps the
			// last one once all are behind.
			rock = rocks.Select(found => found.transform).FirstOrDefault(found => found.position.z + 1f > sub.transform.position.z) ?? rock;
			sub.transform.position = new Vector3(2f, rock.position.y, sub.transform.position.z);
			Engine.Step();
		}
		Assert.Equal(-1, sub.LastHitID);
		Assert.True(sub.currentHealthPoints < sub.startingHealthPoints && rock.gameObject.active);

		//	nothing came in the meantime; the floor lets the sub rest on the bottom; past its end the state clears
		//	and spawning resumes
		Assert.True(ActiveEnemies() <= enemies);
		Assert.DoesNotContain(SpawnPowerups.Instance.PowerupInstances, pickup => pickup.active);
		// Set away from -1 so that, after the next 30 s, a value still other than -1 shows no
		// further such hit.
		sub.LastHitID = 0;
		Run(30f);
		Assert.NotEqual(-1, sub.LastHitID);
		Assert.False(GameManager.PlayerInBonusZone || PropManager.instance.PlayerInCavern);
		Assert.True(sub.transform.position.z > cavern.endOfCavernTransform.position.z);
		Run(10f);
		Assert.True(ActiveEnemies() > 0);
	}

	[Fact]
	public void NoCavernInTheFirstTimeIntro ()
	{
		Start.Run(Start.NewDataFolder(), Start.IntoTheRun + "wait 70\n");
		Assert.True(TutorialManager.Instance.FirstTimePlaying);
		Assert.False(GameManager.PlayerInBonusZone || PropManager.instance.PlayerInCavern);
	}
}
