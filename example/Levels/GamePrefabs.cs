/*
 * Builds the game level's prefabs and hands them to GameObjectPools and SpawnPowerups. GameLevel
 * calls Shell first, passes that shell to Pickups for the large shell reward, then passes it to
 * Pools. Pools builds the effects first because the hit effect goes to every shot and the sparks
 * to the Hammerhead. It builds enemies before formations, because each formation takes its members
 * from the enemy pool entries by name. Shared helpers (EnemyPrefab, BossPrefab, Shot, Effect,
 * Pool) set the layers from Art and pass finished objects through Engine.MarkPrefab. Spawn names
 * such as projectileName must match the prefab names made here.
 */
using UnityEngine;
using System.Collections.Generic;

//	The game level's prefabs: what GameObjectPools copies (enemies and bosses, projectiles, effects, formations,
//	the shell) and SpawnPowerups' pickups. Names are the ones the scripts spawn by.
public static class GamePrefabs
{
	public static GameObjectPools Pools (GameObject shell)
	{
		GameObjectPools pools = Make.Object("GameObjectPools", null).AddComponent<GameObjectPools>();
		// One HitEffect object serves twice: it is pooled with 12 copies and set as hitEffect on
		// every shot. Sparks is likewise pooled with 2 copies and given to the Hammerhead.
		GameObject hit = Effect("HitEffect", 0.5f);
		GameObject sparks = Effect("Sparks", 1f);
		
		pools.effects = new GameObjectPools.PooledPrefab[]
		{
			Pool(hit, 12),
			Pool(Effect("CharacterExplosion", 1f), 8),
			Pool(Effect("RockExplosion", 1f), 4),
			Pool(sparks, 2),
			Pool(MineExplosion(), 4)
		};
		// Projectiles and enemies take the shared effects. pools.enemies must be set before
		// Formations runs, because that method looks members up in it.
		pools.projectiles = Projectiles(hit);
		pools.enemies = Enemies(hit, sparks);
		pools.formations = Formations(pools.enemies);
		pools.shell = shell;
		// The large shell reward's 3 by 5 grid alone uses 15 of these 40 copies at once, besides
		// the shells enemies drop.
		pools.shellCopies = 40;
		return pools;
	}
	
	private static GameObjectPools.PooledPrefab[] Projectiles (GameObject hit)
	{
		// The mine's only clip is 2 s long with ResetMine at 2 s, its very end. Shot makes that
		// clip the default, so the mine resets 2 s after firing.
		MineShot mine = Shot<MineShot>("MineShot", Art.PlayerShot, 60f, hit, Art.Clip("mine", 2f, Art.Event(2f, "ResetMine")));
		mine.speedDrag = 0.2f;
		mine.rotationDrag = 0.1f;
		mine.mineLight = Art.Light(mine.transform, "MineLight");
		mine.timeBetweenLightBlinks = 0.3f;
		mine.gameObject.AddComponent<AudioSource>();
		
		// On the Torpedo layer, which SetLayerMatrix lets touch enemies, rocks, enemy shots and
		// reflective objects, but not the sub.
		EnergyShot energy = Shot<EnergyShot>("EnergyShot", Art.Torpedo, 20f, hit);
		energy.amplitude = 1f;
		energy.angularFrequency = 6f;
		
		// A chain of spawns by name: the special torpedo spreads into ZSpecialBullet, which
		// spreads into ChargeShot after 0.4 s. All three are pooled below, with 6, 12 and 16
		// copies.
		ZSpecialTorpedo special = Shot<ZSpecialTorpedo>("ZSpecialTorpedo", Art.Torpedo, 15f, hit);
		special.spreadProjectileName = "ZSpecialBullet";
		ZSpecialBullet spread = Shot<ZSpecialBullet>("ZSpecialBullet", Art.PlayerShot, 10f, hit);
		spread.spreadProjectileName = "ChargeShot";
		spread.timeBeforeSpread = 0.4f;
		
		// Shot gives every projectile a non-kinematic body moved by forces, so a drag of 5 makes
		// the ink ball slow down quickly.
		InkBall ink = Shot<InkBall>("InkBall", Art.EnemyShot, 5f, hit);
		ink.rigidbody.drag = 5f;
		RotatingProjectile smallRock = Shot<RotatingProjectile>("SmallRock", Art.EnemyShot, 6f, hit);
		smallRock.rotationSpeed = 3f;
		
		// Beam adds exactly one child, the "...Light" object carrying a Light, so GetChild(0) is
		// that object and its light is the blast light. Adding another child to Beam before it
		// would shift this index.
		LaserBeam laser = Beam("LaserBeam", 1f).AddComponent<LaserBeam>();
		laser.lightDisplay = laser.transform.GetChild(0).gameObject;
		laser.blastLight = laser.lightDisplay.light;
		BigBlast blast = Beam("BigBlast", 3f).AddComponent<BigBlast>();
		blast.lightDisplay = blast.transform.GetChild(0).gameObject;
		blast.blastLight = blast.lightDisplay.light;
		
		// Copy counts cap how many of each shot can be out at once: 20 bullets, 16 spikes, charge
		// shots and rings, only 2 laser beams and 1 big blast.
		return new GameObjectPools.PooledPrefab[]
		{
			Pool(Shot<Torpedo>("Torpedo", Art.Torpedo, 15f, hit).gameObject, 12),
			Pool(Shot<Harpoon>("Harpoon", Art.PlayerShot, 1f, hit, Art.Clip("harpoon", 2f, Art.Event(2f, "ResetHarpoon"))).gameObject, 4),
			Pool(energy.gameObject, 12),
			Pool(Shot<HomingShot>("HomingShot", Art.PlayerShot, 20f, hit).gameObject, 6),
			Pool(mine.gameObject, 4),
			Pool(special.gameObject, 6),
			Pool(spread.gameObject, 12),
			Pool(Shot<ChargeShot>("ChargeShot", Art.PlayerShot, 20f, hit).gameObject, 16),
			Pool(Shot<Ring>("Ring", Art.Ring, 10f, hit).gameObject, 16),
			Pool(Shot<HomingShot>("SupportShot", Art.PlayerShot, 20f, hit).gameObject, 4),
			Pool(Shot<Spike>("Spike", Art.EnemyShot, 6f, hit).gameObject, 16),
			Pool(ink.gameObject, 8),
			Pool(Shot<Bullet>("Bullet", Art.EnemyShot, 8f, hit).gameObject, 20),
			Pool(smallRock.gameObject, 6),
			Pool(laser.gameObject, 2),
			Pool(blast.gameObject, 1)
		};
	}
	
	//	Numbers are the enemies' CharacterNumber, by which Stats counts them (1 StarFish, 4 Lobster, 11-13 the bosses)
	private static GameObjectPools.PooledPrefab[] Enemies (GameObject hit, GameObject sparks)
	{
		// Arguments are name, CharacterNumber 2, seek movement, spawn anywhere, 2 health points
		// and top speed 5.
		ViperFish viper = EnemyPrefab<ViperFish>("ViperFish", 2, Enemy.MovementBehaviour.Seek, Enemy.PreferredSpawnPosition.Anywhere, 2, 5f);
		viper.headLight = Art.Light(viper.transform, "HeadLight");
		viper.distanceBeforeCaution = 10f;
		
		StarFish starFish = EnemyPrefab<StarFish>("StarFish", 1, Enemy.MovementBehaviour.Wander, Enemy.PreferredSpawnPosition.Anywhere, 1, 3f);
		// The collider EnemyPrefab gave it is a 1.5 cube box, and that box is what collider
		// returns here.
		starFish.starFishCollider = starFish.collider;
		starFish.attackPlayer = true;
		starFish.distanceFromPlayerThreshold = 8f;
		
		//	The blowfish puffs up and throws its spikes when the sub comes near
		BlowFish blowFish = EnemyPrefab<BlowFish>("BlowFish", 5, Enemy.MovementBehaviour.Horizontal, Enemy.PreferredSpawnPosition.Anywhere, 2, 3f,
			Art.Loop("basic_swimstraight", 1f), Art.Loop("attack_swimstraight", 1f), Art.Clip("basic_hit_pose", 0.3f), Art.Clip("attack_hit_pose", 0.3f),
			Art.Clip("basic_hit_death_pose", 0.8f), Art.Clip("attack_hit_death_pose", 0.8f),
			Art.Clip("attack_attack", 1f, Art.Event(0.3f, "LevelUpBlowfish"), Art.Event(0.6f, "CreateSpikes")));
		// Must match the pooled "Spike" projectile's name.
		blowFish.projectileName = "Spike";
		blowFish.distanceFromPlayerThreshold = 10f;
		
		// Stays still in the lower half (speed 0) and fires a seeking "Bullet" every 3 s.
		Lobster lobster = Shoots(EnemyPrefab<Lobster>("Lobster", 4, Enemy.MovementBehaviour.Stable, Enemy.PreferredSpawnPosition.LowerHalf, 2, 0f),
			"Bullet", ProjectileEnemy.ProjectileType.Seek, 3f);
		// The cast holds because EnemyPrefab gave every enemy a SkinnedMeshRenderer through
		// Art.Mesh.
		lobster.lobsterMesh = (SkinnedMeshRenderer)lobster.renderer;
		
		BombMine mine = EnemyPrefab<BombMine>("Mine", 8, Enemy.MovementBehaviour.Stable, Enemy.PreferredSpawnPosition.Anywhere, 1, 0f);
		// The mine's body is a child object with its own renderer, separate from the enemy's mesh.
		mine.mineTransform = Make.Object("MineBody", mine.transform);
		Art.Mesh<MeshRenderer>(mine.mineTransform);
		
		//	The turtle's mine goes off at the end of its attack
		Turtle turtle = EnemyPrefab<Turtle>("Turtle", 9, Enemy.MovementBehaviour.Stable, Enemy.PreferredSpawnPosition.Floor, 2, 0f,
			Art.Clip("attack", 1.5f, Art.Event(1.2f, "ExplodeMine")));
		turtle.mineTransform = Make.Object("TurtleMine", turtle.transform);
		Art.Mesh<MeshRenderer>(turtle.mineTransform);
		// One point object 2 units above the turtle serves as both the explosion location and the
		// explosion sphere.
		turtle.explosionLocation = Art.Point(turtle.transform, "ExplosionLocation", new Vector3(0f, 2f, 0f)).gameObject;
		turtle.explosionSphere = turtle.explosionLocation;
		turtle.mineLight = Art.Light(turtle.transform, "MineLight");
		turtle.timeBetweenLightBlinks = 0.2f;
		turtle.distanceFromPlayerThreshold = 8f;
		
		//	The support sub of the support powerup, on a layer of its own: nothing hits it
		PlayerSupport support = Shoots(EnemyPrefab<PlayerSupport>("PlayerSupport", 0, Enemy.MovementBehaviour.Stable, Enemy.PreferredSpawnPosition.Middle, 1, 0f,
			Art.Loop("swimming", 1f), Art.Clip("Attack", 0.5f)), "SupportShot", ProjectileEnemy.ProjectileType.Seek, 1f);
		// Layer 17 is never re-enabled in SetLayerMatrix, so it collides with nothing. Clearing
		// the "Enemy" tag that EnemyPrefab set also keeps it from counting as an enemy by tag.
		support.gameObject.layer = Art.Support;
		support.gameObject.tag = "Untagged";
		support.characterClass = Enemy.CharacterClass.Support;
		// PlayerSupport is a ProjectileEnemy (Shoots requires it), so EnemyPrefab already made its
		// ShotLocation point, and the gun reuses it.
		support.gunTransform = support.shotLocation;
		support.destroyDelay = 2f;
		support.playerYDistance = 2.5f;
		support.velocity = 8f;
		
		//	A swarm brings 10 to 14 of one kind, a second apart, besides those already out
		int swarm = 16;
		
		// Each ordinary enemy gets 16 copies so a swarm can be drawn from its pool. Each boss and
		// the support sub gets one copy.
		return new GameObjectPools.PooledPrefab[]
		{
			Pool(viper.gameObject, swarm),
			Pool(EnemyPrefab<Enemy>("SwordFish", 3, Enemy.MovementBehaviour.Horizontal, Enemy.PreferredSpawnPosition.Anywhere, 1, 8f).gameObject, swarm),
			Pool(starFish.gameObject, swarm),
			Pool(blowFish.gameObject, swarm),
			Pool(Shoots(EnemyPrefab<ProjectileEnemy>("Octopus", 6, Enemy.MovementBehaviour.Vertical, Enemy.PreferredSpawnPosition.Anywhere, 2, 3f),
				"InkBall", ProjectileEnemy.ProjectileType.HorizontalLeft, 3f).gameObject, swarm),
			Pool(Shoots(EnemyPrefab<ProjectileEnemy>("SeaHorse", 7, Enemy.MovementBehaviour.Stable, Enemy.PreferredSpawnPosition.UpperHalf, 2, 0f),
				"Bullet", ProjectileEnemy.ProjectileType.Seek, 2.5f).gameObject, swarm),
			Pool(mine.gameObject, swarm),
			Pool(turtle.gameObject, swarm),
			Pool(EnemyPrefab<Enemy>("NuclearBarrel", 10, Enemy.MovementBehaviour.Stable, Enemy.PreferredSpawnPosition.LowerHalf, 1, 0f).gameObject, swarm),
			Pool(lobster.gameObject, swarm),
			Pool(HammerheadPrefab(hit, sparks).gameObject, 1),
			Pool(SirenPrefab(hit).gameObject, 1),
			Pool(LeviathanPrefab(hit).gameObject, 1),
			Pool(support.gameObject, 1)
		};
	}
	
	//	Hammerhead: the charge is code; the rush, the stun and the tail shots are its clips' events
	private static Hammerhead HammerheadPrefab (GameObject hit, GameObject sparks)
	{
		// BossPrefab appends idle_breaker and hit_death_pose to these five attacks. attack4 spawns
		// a Spike at 0.5, 1 and 1.5 s, then calls ReEnableAttack at 2.2 s, the clip's end.
		Hammerhead boss = BossPrefab<Hammerhead>("HammerHead", 11,
			Art.Clip("attack1", 1.5f),
			Art.Clip("attack2", 2f, Art.Event(1f, "RushPlayer")),
			Art.Clip("attack3", 2f, Art.Event(1.2f, "ShakeScreen")),
			Art.Clip("attack4", 2.2f, Art.Event(0.5f, "CreateAttackFourProjectile"), Art.Event(1f, "CreateAttackFourProjectile"),
				Art.Event(1.5f, "CreateAttackFourProjectile"), Art.Event(2.2f, "ReEnableAttack")),
			Art.Clip("attack5", 3.5f, Art.Event(3f, "RushPlayer")));
		boss.distanceFromEdge = 8f;
		boss.timeBetweenAttacks = 3f;
		boss.attackFourProjectileName = "Spike";
		boss.tailPointPosition = Art.Point(boss.transform, "TailPoint", new Vector3(0f, 0f, 4f));
		boss.rightHeadlight = Art.Light(boss.transform, "RightHeadlight");
		boss.leftHeadlight = Art.Light(boss.transform, "LeftHeadlight");
		boss.sparksEffect = sparks;
		// Not pooled. It is marked as a prefab on its own and held by the boss, lasting 5 s each
		// time.
		boss.bloodWater = Engine.MarkPrefab(Effect("BloodWater", 5f));
		boss.chargeSpeedModifier = 40f;
		boss.timePlayerStunned = 1.5f;
		boss.theme = new AudioClip("hammerhead theme");
		return boss;
	}
	
	//	Siren: gatling bursts, the big blast and the bullet dance are code; the lasers and the torpedo are events
	private static Siren SirenPrefab (GameObject hit)
	{
		// As with the Hammerhead, the last attack ends with ReEnableAttack at exactly the clip's
		// length, 1.5 s.
		Siren boss = BossPrefab<Siren>("Siren", 13,
			Art.Clip("attack1_up_air", 1f), Art.Clip("attack1_down_air", 1f), Art.Clip("attack2", 3f), Art.Clip("attack3", 3f),
			Art.Clip("attack4", 1.5f, Art.Event(1f, "ShootLaser")),
			Art.Clip("attack5", 1.5f, Art.Event(0.8f, "ShootTorpedo"), Art.Event(1.5f, "ReEnableAttack")));
		boss.distanceFromEdge = 8f;
		boss.timeBetweenAttacks = 3f;
		boss.projectileName = "Bullet";
		boss.gatlingGunBurstShots = 5;
		boss.timeToFadePink = 0.5f;
		boss.numberOfFades = 3;
		boss.pink = Color.magenta;
		boss.laserBeamName = "LaserBeam";
		// Besides the pooled laser prefab, the Siren fires three-shot bullet bursts and fades to
		// magenta three times, half a second each.
		boss.laserBeamDuration = 2;
		boss.theme = new AudioClip("siren theme");
		
		// The Siren's torpedo is not in the projectile pool: it is marked as a prefab and stored
		// on the boss. It triggers its blast within 3 units of the sub.
		SirenTorpedo torpedo = Shot<SirenTorpedo>("SirenTorpedo", Art.EnemyShot, 12f, hit);
		torpedo.distanceFromPlayerBeforeExplosion = 3f;
		// A trigger sphere of radius 3 that can hit for 0.3 s. creatorID 13 is the Siren's own
		// CharacterNumber, and damagePlayer lets it hurt the sub.
		ExplosionDamage blast = Effect("SirenTorpedoBlast", 1f).AddComponent<ExplosionDamage>();
		Art.Sphere(blast.gameObject, 3f, true);
		blast.timeCanCollide = 0.3f;
		blast.creatorID = 13;
		blast.damagePlayer = true;
		torpedo.diameterExplosion = Engine.MarkPrefab(blast.gameObject);
		boss.sirenTorpedo = Engine.MarkPrefab(torpedo.gameObject);
		return boss;
	}
	
	//	Leviathan: the bite, the tail whip, the scream and the rock on its tail are events; the summoning is code
	private static Leviathan LeviathanPrefab (GameObject hit)
	{
		// CharacterNumber 12. attack4's events start the scream at 0.5 s and end it at 2.5 s.
		// attack5 whips the rock at 1 s and re-enables attacking at 2 s, its end.
		Leviathan boss = BossPrefab<Leviathan>("Leviathan", 12,
			Art.Clip("attack1", 1.2f, Art.Event(0.6f, "BiteCollisionCheck")),
			Art.Clip("attack2", 1.5f, Art.Event(0.8f, "TailWhipCollisionCheck")),
			Art.Clip("attack3", 2f),
			Art.Clip("attack4", 3f, Art.Event(0.5f, "StartScreamEnemies"), Art.Event(2.5f, "EndScreamEnemies")),
			Art.Clip("attack5", 2f, Art.Event(1f, "TailWhipRock"), Art.Event(2f, "ReEnableAttack")));
		boss.distanceFromEdge = 10f;
		boss.timeBetweenAttacks = 3f;
		boss.eyeLight = Art.Light(boss.transform, "EyeLight");
		boss.mouthLight = Art.Light(boss.transform, "MouthLight");
		// These must match pooled enemy names, because the scream brings them in from the pools.
		boss.screamEnemyNames = new string[] { "StarFish", "SwordFish" };
		boss.mouthTransform = Art.Point(boss.transform, "Mouth", new Vector3(0f, 0f, -5f));
		// The mouth is a trigger sphere of radius 1.5 on the Enemy layer, which SetLayerMatrix
		// lets touch the sub and the player's shots.
		boss.mouthTransform.gameObject.layer = Art.Enemy;
		boss.mouthTransform.gameObject.AddComponent<LeviathanMouth>();
		Art.Sphere(boss.mouthTransform.gameObject, 1.5f, true);
		boss.midMouthTransform = Art.Point(boss.transform, "MidMouth", new Vector3(0f, 0f, -4f));
		// The tail point is 6 ahead of the center and the mouth 5 behind. The rock's parent sits 2
		// above the tail point.
		boss.tailPointTransform = Art.Point(boss.transform, "TailPoint", new Vector3(0f, 0f, 6f));
		boss.rockOnTailParent = Art.Point(boss.transform, "RockOnTail", new Vector3(0f, 2f, 6f));
		//	It stops some 22 ahead of the sub and lunges most of the way to it; the bite and the whip check only
		//	heights, over those of its jaws and tail
		boss.tailWhipCoverDistance = 6f;
		boss.biteCoverDistance = 6f;
		boss.biteDistance = 16f;
		boss.whipDistance = 16f;
		boss.darkestColor = 60f;
		boss.speedModifier = 1f;
		boss.theme = new AudioClip("leviathan theme");
		
		//	The rock swings from its tail over its head and is let go in front of it, on its way to the sub
		LeviathanBigRock rock = Shot<LeviathanBigRock>("LeviathanBigRock", Art.EnemyShot, 1f, hit, Art.Clip("swing", 3.4f, Art.Event(3.4f, "ResetRock")));
		// When it lands, the big rock spawns the pooled "SmallRock" projectile by this name, 4
		// units from the sub.
		rock.smallRockObjectName = "SmallRock";
		rock.distanceFromPlayer = 4f;
		// Like the Siren's torpedo, the big rock is held by the boss and is not pooled.
		boss.rockOnTailObject = Engine.MarkPrefab(rock.gameObject);
		return boss;
	}
	
	//	In tier order: EnemySpawnManager draws from the first three, one more each time it spawns one
	private static GameObjectPools.PooledPrefab[] Formations (GameObjectPools.PooledPrefab[] enemies)
	{
		// Looks up each member among the enemy pool entries by prefab name, so a formation copies
		// the very prefab its enemy pool uses.
		System.Func<string, GameObject> enemy = name => System.Array.Find(enemies, pooled => pooled.prefab.name == name).prefab;
		
		// Each call sets the member prefab and the formation size; the fields after it set spacing
		// and offsets per formation type.
		VerticalVipers vipers = FormationPrefab<VerticalVipers>(enemy("ViperFish"), 4);
		vipers.boundsOffset = 2f;
		vipers.spaceInBetween = 2f;
		StarwardSwarm starward = FormationPrefab<StarwardSwarm>(enemy("StarFish"), 3);
		starward.bordersOffset = -2f;
		LowMineField lowMines = FormationPrefab<LowMineField>(enemy("Mine"), 3);
		lowMines.bordersOffset = 1f;
		lowMines.mineDistance = 4f;
		ExplodingTriangle triangle = FormationPrefab<ExplodingTriangle>(enemy("BlowFish"), 3);
		triangle.distanceBetweenCharacters = 3f;
		HighMineField highMines = FormationPrefab<HighMineField>(enemy("Mine"), 3);
		highMines.bordersOffset = -1f;
		highMines.mineDistance = 4f;
		DescendingSword sword = FormationPrefab<DescendingSword>(enemy("SwordFish"), 4);
		sword.boundsOffset = 2f;
		sword.verticalSpaceInBetween = 2f;
		sword.horizontalSpaceInBetween = 3f;
		StarFishCrissCross crissCross = FormationPrefab<StarFishCrissCross>(enemy("StarFish"), 2);
		crissCross.amplitude = 4f;
		crissCross.angularFrequency = 1.5f;
		crissCross.speed = 3f;
		OscillatingOctopi octopi = FormationPrefab<OscillatingOctopi>(enemy("Octopus"), 4);
		octopi.octopiDistance = 4f;
		SeaHorseEdges seaHorses = FormationPrefab<SeaHorseEdges>(enemy("SeaHorse"), 2);
		seaHorses.distanceFromTop = 2f;
		seaHorses.distanceFromBottom = 2f;
		seaHorses.distanceFromEdge = 6f;
		ExplodingCircle circle = FormationPrefab<ExplodingCircle>(enemy("BlowFish"), 4);
		circle.distanceBetweenCharacters = 3f;
		ToxicWaste toxicWaste = FormationPrefab<ToxicWaste>(enemy("NuclearBarrel"), 4);
		toxicWaste.bordersOffset = 3f;
		toxicWaste.barrelDistance = 4f;
		toxicWaste.underOffset = 1f;
		
		List<GameObjectPools.PooledPrefab> formations = new List<GameObjectPools.PooledPrefab>();
		
		// This array's order is the tier order the spawner draws in. Moving an entry changes when
		// that formation first appears.
		foreach(Formation formation in new Formation[] { vipers, starward, lowMines, triangle, highMines, sword, crissCross, octopi, seaHorses, circle, toxicWaste })
		{
			// Each formation is pooled once; its members come from objectToLoad when it is copied.
			formations.Add(Pool(formation.gameObject, 1));
		}
		
		return formations.ToArray();
	}
	
	//	A formation makes its members from objectToLoad when it is copied
	private static T FormationPrefab<T> (GameObject member, int size) where T : Formation
	{
		// The object is named after its formation type, which is also its pool name.
		T formation = Make.Object(typeof(T).Name, null).AddComponent<T>();
		formation.objectToLoad = member;
		formation.formationSize = size;
		return formation;
	}
	
	//	SpawnPowerups with its pickups (the jellyfish among them), the rewards and the shell formations
	public static SpawnPowerups Pickups (GameObject shell)
	{
		SpawnPowerups spawner = Make.Object("SpawnPowerups", null).AddComponent<SpawnPowerups>();
		// Level-up has duration 0, while the timed powerups last 6 to 10 s. The effect names
		// ("Ring", "PlayerSupport", "ZSpecialTorpedo") are pooled prefab names.
		Powerup levelUp = Pickup("LevelUpPowerup", Powerup.PowerupType.LevelUp, "", 0f);
		Powerup magnet = Pickup("ShellMagnetPowerup", Powerup.PowerupType.ShellMagnet, "", 8f);
		Powerup special = Pickup("SpecialTorpedoPowerup", Powerup.PowerupType.SpecialTorpedo, "ZSpecialTorpedo", 8f);
		
		spawner.spawnablePowerups = new SpawnableObject[]
		{
			levelUp,
			Pickup("WaterRingPowerup", Powerup.PowerupType.WaterRing, "Ring", 6f),
			Pickup("SupportPowerup", Powerup.PowerupType.SupportBombardment, "PlayerSupport", 10f),
			special,
			magnet,
			JellyFishPrefab(special.gameObject)
		};
		// Must stay the jellyfish's index in spawnablePowerups above: it is the sixth entry, index
		// 5. Reordering that array needs this value changed too.
		spawner.jellyFishIndex = 5;
		spawner.timeBetweenPowerupSpawns = 15f;
		// The level-three upgrade reuses the level-up pickup's prefab, chosen with a 30 percent
		// figure.
		spawner.levelThreeUpgrade = levelUp.gameObject;
		spawner.percentageToLevelThreeUpgrade = 30;
		
		// A 3 by 5 grid of pool shells 1.5 apart, 15 in all, with one shell magnet among them.
		ShellReward reward = Make.Object("LargeShellReward", null).AddComponent<ShellReward>();
		reward.objectToLoad = shell;
		reward.numberOfRows = 3;
		reward.numberOfColumns = 5;
		reward.spaceBetweenShells = 1.5f;
		reward.numberOfShellPowerups = 1;
		reward.shellPowerup = magnet.gameObject;
		spawner.largeShellReward = Engine.MarkPrefab(reward.gameObject);
		
		// The red shell is built like the other pickups, but with a 0.6 sphere, particles and a
		// value of 5. It lives 12 s, and five of them come between the 20 and 40 bounds.
		GameObject redShell = Art.Object("RedShell", Art.Pickup);
		Art.Sphere(redShell, 0.6f, true);
		Art.Mesh<MeshRenderer>(redShell);
		redShell.AddComponent<ParticleSystem>();
		SpecialShell specialShell = redShell.AddComponent<SpecialShell>();
		specialShell.baseValue = 5;
		specialShell.velocity = 3f;
		specialShell.timeToLive = 12f;
		spawner.redShellGameObject = Engine.MarkPrefab(redShell);
		spawner.numberOfSpecialShells = 5;
		spawner.specialShellSpawnLowerBound = 20;
		spawner.specialShellSpawnUpperBound = 40;
		
		// Five shells each: the line runs 1.5 apart along z from 0 to 6, and the arc rises to a
		// height of 2 at its middle shell.
		spawner.shellFormations = new GameObject[]
		{
			ShellFormation("ShellLine", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1.5f), new Vector3(0f, 0f, 3f), new Vector3(0f, 0f, 4.5f), new Vector3(0f, 0f, 6f)),
			ShellFormation("ShellArc", new Vector3(0f, 0f, 0f), new Vector3(0f, 1.5f, 1.5f), new Vector3(0f, 2f, 3f), new Vector3(0f, 1.5f, 4.5f), new Vector3(0f, 0f, 6f))
		};
		spawner.shellFormationSpawnLowerBound = 10;
		spawner.shellFormationSpawnUpperBound = 20;
		return spawner;
	}
	
	/// <summary>
	/// Every powerup is a 0.8 trigger sphere on the Pickup layer, which SetLayerMatrix lets touch
	/// only the sub. Each has weight 1, against the jellyfish's 0.5.
	/// </summary>
	private static Powerup Pickup (string name, Powerup.PowerupType type, string effectObjectName, float duration)
	{
		GameObject go = Art.Object(name, Art.Pickup);
		Art.Sphere(go, 0.8f, true);
		Art.Mesh<MeshRenderer>(go);
		Powerup powerup = go.AddComponent<Powerup>();
		powerup.powerupType = type;
		powerup.effectObjectName = effectObjectName;
		powerup.duration = duration;
		powerup.velocity = 2f;
		powerup.canMove = true;
		powerup.spawnWeight = 1f;
		Engine.MarkPrefab(go);
		return powerup;
	}
	
	//	Shot, the jellyfish leaves its special powerup behind
	private static JellyFish JellyFishPrefab (GameObject specialPowerup)
	{
		// Built by hand rather than by EnemyPrefab, so it has no Position or AudioSource. It uses
		// a 1.5 by 2 by 1.5 solid box on a kinematic body.
		GameObject go = Art.Object("JellyFish", Art.Enemy);
		go.tag = "Enemy";
		Art.Body(go, true);
		Art.Box(go, new Vector3(1.5f, 2f, 1.5f), false);
		AnimationClip swim = Art.Loop("swim", 2f, Art.Event(0f, "SwimUpAnimation"));
		// The swim loop is the default clip, and its event at time 0 calls SwimUpAnimation at the
		// start of every loop.
		Art.Animate(go, swim, Art.Clip("hit_death_pose", 1f)).clip = swim;
		
		JellyFish jellyFish = go.AddComponent<JellyFish>();
		jellyFish.CharacterName = "JellyFish";
		// CharacterNumber 14 follows the bosses' 11 to 13. It dies after 3 hits, flashing red for
		// 0.5 s after each one.
		jellyFish.CharacterNumber = 14;
		jellyFish.spawnWeight = 0.5f;
		jellyFish.startingHealthPoints = 3;
		jellyFish.currentHealthPoints = 3;
		jellyFish.skinnedMesh = Art.Mesh<SkinnedMeshRenderer>(go);
		jellyFish.centerOfJellyFish = Art.Point(go.transform, "Center", Vector3.zero);
		jellyFish.specialPowerup = specialPowerup;
		jellyFish.swimSpeed = 3f;
		jellyFish.horizontalSpeed = -1f;
		jellyFish.amountPassedPlayerBeforeReset = 5f;
		jellyFish.flashColor = Color.red;
		jellyFish.timeFlashedAfterHit = 0.5f;
		Engine.MarkPrefab(go);
		return jellyFish;
	}
	
	//	The shell that enemies drop, the pools' shell; the large shell reward's shells are its copies too, so it lasts
	//	until the sub reaches a reward that comes in from beyond the right edge
	public static GameObject Shell ()
	{
		// A 0.5 trigger sphere on the Pickup layer that drifts at speed 2 and lasts 12 s.
		GameObject go = Art.Object("Shell", Art.Pickup);
		Art.Sphere(go, 0.5f, true);
		Art.Mesh<MeshRenderer>(go);
		SingleShell shell = go.AddComponent<SingleShell>();
		shell.velocity = 2f;
		shell.timeToLive = 12f;
		return Engine.MarkPrefab(go);
	}
	
	/// <summary>
	/// An empty parent whose children are static shells at the given positions. The parent is
	/// marked as a prefab so that SpawnPowerups can copy the whole group.
	/// </summary>
	private static GameObject ShellFormation (string name, params Vector3[] shellPositions)
	{
		GameObject go = Make.Object(name, null);
		StaticShells(go.transform, shellPositions);
		return Engine.MarkPrefab(go);
	}
	
	//	Shells that stay where they are until the sub takes them
	public static void StaticShells (Transform parent, params Vector3[] localPositions)
	{
		foreach(Vector3 localPosition in localPositions)
		{
			// Each shell is its own point child, named "StaticShell", at its local position under
			// the parent.
			GameObject go = Art.Point(parent, "StaticShell", localPosition).gameObject;
			go.layer = Art.Pickup;
			Art.Sphere(go, 0.5f, true);
			Art.Mesh<MeshRenderer>(go);
			go.AddComponent<StaticShell>();
		}
	}
	
	//	Rocks that a torpedo breaks and that hurt the sub on touch
	public static GameObject[] BreakableRocks (Transform parent, params Vector3[] localPositions)
	{
		// Each position becomes a 1 by 3 by 1 rock that spawns the pooled "RockExplosion" effect.
		// The array is returned so that TorpedoAlert can wait on exactly these rocks.
		List<GameObject> rocks = new List<GameObject>();
		
		foreach(Vector3 localPosition in localPositions)
		{
			GameObject rock = Rock(parent, "Rock", localPosition, new Vector3(1f, 3f, 1f));
			rock.AddComponent<DestructibleRock>().explosionName = "RockExplosion";
			rocks.Add(rock);
		}
		
		return rocks.ToArray();
	}
	
	public static GameObject Rock (Transform parent, string name, Vector3 localPosition, Vector3 size)
	{
		// A trigger box on the Rock layer, which SetLayerMatrix lets touch the sub and the
		// player's rings, shots and torpedoes.
		GameObject go = Art.Point(parent, name, localPosition).gameObject;
		go.layer = Art.Rock;
		Art.Box(go, size, true);
		Art.Mesh<MeshRenderer>(go);
		return go;
	}
	
	//	A boss waits in the middle, then comes in from the right to its place and attacks every few seconds
	private static T BossPrefab<T> (string name, int number, params AnimationClip[] attacks) where T : Enemy
	{
		// The attack clips come first, then an idle clip and a 2 s death clip are appended for
		// every boss.
		List<AnimationClip> clips = new List<AnimationClip>(attacks);
		clips.Add(Art.Clip("idle_breaker", 2f));
		clips.Add(Art.Clip("hit_death_pose", 2f));
		
		// Bosses get 40 health points against 1 or 2 for ordinary enemies, top speed 6, and spawn
		// in the middle.
		T boss = EnemyPrefab<T>(name, number, Enemy.MovementBehaviour.Stable, Enemy.PreferredSpawnPosition.Middle, 40, 6f, clips.ToArray());
		boss.characterClass = Enemy.CharacterClass.Boss;
		// Resizes the 1.5 cube box that EnemyPrefab added to 2 by 6 by 8, the box being longest
		// along z.
		boss.GetComponent<BoxCollider>().size = new Vector3(2f, 6f, 8f);
		//	Out of the sub's reach until its battle begins, when it shows its sprite and health bar
		boss.invincibleCount = 1;
		return boss;
	}
	
	//	An enemy of the play field: shot by the player's projectiles, hurting the sub on touch, moved by its Position
	private static T EnemyPrefab<T> (string name, int number, Enemy.MovementBehaviour movement, Enemy.PreferredSpawnPosition spawnPosition, int health, float speed, params AnimationClip[] clips) where T : Enemy
	{
		// Enemies sit on the Enemy layer with the "Enemy" tag, a skinned mesh, a kinematic body
		// and a solid 1.5 cube box.
		GameObject go = Art.Object(name, Art.Enemy);
		go.tag = "Enemy";
		Art.Mesh<SkinnedMeshRenderer>(go);
		Art.Body(go, true);
		Art.Box(go, Vector3.one * 1.5f, false);
		go.AddComponent<AudioSource>();
		
		List<AnimationClip> allClips = new List<AnimationClip>
		{
			Art.Loop("idle", 1f), Art.Loop("movement", 1f), Art.Loop("swimstraight", 1f), Art.Loop("swimup", 1f), Art.Loop("swimdown", 1f),
			Art.Clip("going_up", 0.5f), Art.Clip("going_down", 0.5f), Art.Clip("attack", 1f), Art.Clip("hit_pose", 0.4f), Art.Clip("hit_death_pose", 0.8f)
		};
		
		//	A shooter's projectile leaves at the event of its shoot clip
		if(typeof(ProjectileEnemy).IsAssignableFrom(typeof(T)))
		{
			// Only shooters get the shoot clip. Its event at 0.3 s of 0.6 calls CreateProjectile
			// halfway through.
			allClips.Add(Art.Clip("shoot", 0.6f, Art.Event(0.3f, "CreateProjectile")));
		}
		
		// Each enemy's own clips come after these shared ones.
		allClips.AddRange(clips);
		Art.Animate(go, allClips.ToArray());
		
		Position position = go.AddComponent<Position>();
		// Speed 0 gives the stationary enemies, such as Lobster, Mine and Turtle, no movement at
		// all. Every enemy gets the same acceleration of 0.3.
		position.maximumSpeed = speed;
		position.maximumAcceleration = 0.3f;
		position.canGoUp = true;
		position.canGoDown = true;
		
		T enemy = go.AddComponent<T>();
		enemy.CharacterName = name;
		enemy.CharacterNumber = number;
		enemy.movement = movement;
		enemy.spawnPosition = spawnPosition;
		enemy.startingHealthPoints = health;
		// Current health starts equal to the starting health.
		enemy.currentHealthPoints = health;
		enemy.animateCharacter = true;
		enemy.animationWhenHit = true;
		// An empty array rather than null, so the enemy has no hit sounds.
		enemy.hitSoundEffects = new AudioClip[0];
		
		// The cast gives null for enemies that do not shoot, and those get no shot point.
		ProjectileEnemy shooter = enemy as ProjectileEnemy;
		
		if(shooter != null)
		{
			// The shot point is one unit toward -z. With the camera looking along -x, that is the
			// screen's left, from which the sub enters.
			shooter.shotLocation = Art.Point(go.transform, "ShotLocation", new Vector3(0f, 0f, -1f));
		}
		
		return enemy;
	}
	
	/// <summary>
	/// Sets the projectile's pool name, its path, and the seconds between shots. It returns the
	/// same enemy so the call can wrap EnemyPrefab.
	/// </summary>
	private static T Shoots<T> (T enemy, string projectileName, ProjectileEnemy.ProjectileType path, float timeBetweenProjectiles) where T : ProjectileEnemy
	{
		enemy.projectileName = projectileName;
		enemy.projectilePath = path;
		enemy.timeBetweenProjectiles = timeBetweenProjectiles;
		return enemy;
	}
	
	//	A shot: pushed by its body, reset once out of the camera's view (so it has a renderer)
	private static T Shot<T> (string name, int layer, float speed, GameObject hitEffect, params AnimationClip[] clips) where T : Projectile
	{
		// A solid 0.3 sphere on a non-kinematic body, with its own renderer, on the layer that
		// decides what it can hit.
		GameObject go = Art.Object(name, layer);
		Art.Body(go, false);
		Art.Sphere(go, 0.3f, false);
		Art.Mesh<MeshRenderer>(go);
		
		//	Its one clip plays as soon as the shot is fired
		if(clips.Length > 0)
		{
			// When a shot has clips, the first becomes the default clip. Harpoon, mine and rock
			// each pass a single clip.
			Art.Animate(go, clips).clip = clips[0];
		}
		
		T shot = go.AddComponent<T>();
		shot.speed = speed;
		shot.hitEffect = hitEffect;
		// Speed and hit effect are set here; each caller then sets the fields of its own type.
		return shot;
	}
	
	//	The Siren's beams: a long flashing box ahead of her, with its light
	private static GameObject Beam (string name, float height)
	{
		// A trigger box 30 long along z on the Beam layer, which SetLayerMatrix lets touch only
		// the sub. The height is 1 for the laser and 3 for the big blast.
		GameObject go = Art.Object(name, Art.Beam);
		Art.Box(go, new Vector3(1f, height, 30f), true);
		Art.Mesh<MeshRenderer>(go).sharedMaterial.SetColor("_TintColor", Color.white);
		// This child is the beam's only child, and the beam scripts read it by index 0 for its
		// Light.
		GameObject flash = Make.Object(name + "Light", go.transform);
		Art.Mesh<MeshRenderer>(flash);
		flash.AddComponent<Light>();
		return go;
	}
	
	private static GameObject Effect (string name, float timeToLive)
	{
		// An effect is a particle system that ExplosionDisabler turns off after timeToLive
		// seconds, given here per effect.
		GameObject go = Make.Object(name, null);
		go.AddComponent<ParticleSystem>();
		ExplosionDisabler disabler = go.AddComponent<ExplosionDisabler>();
		disabler.timeToLive = timeToLive;
		disabler.myParticleSystem = go.particleSystem;
		return go;
	}
	
	//	The turtle's mine: hurts the sub and the enemies it reaches
	private static GameObject MineExplosion ()
	{
		GameObject go = Make.Object("MineExplosion", null);
		// A trigger sphere of radius 2 that lasts 1 s, with its own particle system.
		Art.Sphere(go, 2f, true);
		Mine mine = go.AddComponent<Mine>();
		mine.timeToLive = 1f;
		mine.myParticleSystem = go.AddComponent<ParticleSystem>();
		return go;
	}
	
	private static GameObjectPools.PooledPrefab Pool (GameObject prefab, int copies)
	{
		// Every pooled object passes through MarkPrefab here, with the number of copies the pool
		// makes of it.
		GameObjectPools.PooledPrefab pooled = new GameObjectPools.PooledPrefab();
		pooled.prefab = Engine.MarkPrefab(prefab);
		pooled.copies = copies;
		return pooled;
	}
}
