/*
 * Checks Stats accuracy: zero with no shots, hits over shots as a percentage (3 of 4 gives 75),
 * and held at 100 when hits exceed shots.
 */
using UnityEngine;
using Xunit;

public class StatsTests
{
	[Fact]
	public void AccuracyIsZeroWithoutShotsAndCappedAtOneHundred()
	{
		Stats stats = new GameObject("Stats").AddComponent<Stats>();
		stats.CalculateAccuracy();
		Assert.Equal(0f, stats.TorpedoAccuracy);

		stats.TorpedoShots = 4;
		stats.TorpedoHits = 3;
		stats.CalculateAccuracy();
		Assert.Equal(75f, stats.TorpedoAccuracy);

		stats.TorpedoHits = 6;
		stats.CalculateAccuracy();
		Assert.Equal(100f, stats.TorpedoAccuracy);
	}
}
