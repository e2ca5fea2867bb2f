/*
 * Drives the Leviathan boss fight: an entrance, a loop of random attacks, and a summoning phase in
 * which the boss is only hurt through its mouth. OnEnable starts a coroutine chain: WarnPlayer,
 * then ApproachPlayer, then BeginBattle, then DecideAIAttack. DecideAIAttack picks attacks while
 * the flags approaching, returning, summoning and canAttack allow. Each attack clears canAttack,
 * and a later coroutine or public method sets it back. The summoning chain runs InvincibleSupport,
 * SpawnGroup and BlinkMouthLight, and repeats until HitMouth runs StopSummoning. OnDisable stops
 * every coroutine and resets the shared flags, so a re-enabled boss starts from the entrance
 * again.
 */
using UnityEngine;
using System;
using System.Collections; 

public class Leviathan : Enemy, Boss {

	public Light eyeLight;
	/// <summary>
	/// Set once ApproachPlayer reaches the stopping position; DecideAIAttack loops only while this
	/// is true, and OnDisable clears it.
	/// </summary>
	private bool stoppingPointSet;
	/// <summary>
	/// Position recorded on arrival; every bite or whip lunge glides back here afterwards.
	/// </summary>
	private Vector3 stoppingPoint;
	private Vector3 attackingDirection;
	/// <summary>
	/// Set by a bite (attack 0) and cleared when the return glide ends; while set, DecideAIAttack
	/// picks nothing new.
	/// </summary>
	private bool approaching;
	private bool returning;

	//audio
	public AudioClip theme;
	public AudioClip entranceSoundEffect;
	public AudioClip attackOneSoundEffect;
	public AudioClip attackTwoSoundEffect;
	public AudioClip attackThreeSoundEffect;

	//Backing fields
	public AudioClip Theme {
		get {
			return this.theme;
		}
	}
	
	public AudioClip EntranceSoundEffect {
		get {
			return this.entranceSoundEffect;
		}
	}
	
	public AudioClip AttackOneSoundEffect {
		get {
			return this.attackOneSoundEffect;
		}
	}
	
	public AudioClip AttackTwoSoundEffect {
		get {
			return this.attackTwoSoundEffect;
		}
	}
	
	public AudioClip AttackThreeSoundEffect {
		get {
			return this.attackThreeSoundEffect;
		}
	}
	
	/// <summary>
	/// Minimum gap, on z, between the right screen edge and the boss before it stops approaching.
	/// </summary>
	public float distanceFromEdge;
	public float DistanceFromEdge {
		get {
			return this.distanceFromEdge;
		}
	}

	public float timeBetweenAttacks;
	public float biteDistance;
	public float whipDistance;
	/// <summary>
	/// Facing toward a point below the player, taken before the attack direction is normalized; the
	/// lunge rotates toward it.
	/// </summary>
	private Quaternion bitingRotation;
	public float speedModifier;

	/// <summary>
	/// True from choosing attack 2 until the mouth is hit; it keeps SpawnGroup and BlinkMouthLight
	/// cycling and blocks new attacks.
	/// </summary>
	private bool summoning;
	/// <summary>
	/// Entered as 0–255 and divided by 255 in Awake; for example 51 becomes 0.2, a gray of (0.2,
	/// 0.2, 0.2).
	/// </summary>
	public float darkestColor;
	private Color darkColor;
	public Light mouthLight;
	private RigidbodyConstraints originalConstraints;

	//AI
	private bool vulnerable;
	private bool canAttack;
	/// <summary>
	/// -1 means no attack yet, so the first random pick in 0–4 never needs a re-roll.
	/// </summary>
	private int previousAttack = -1;
	private bool canScreamEnemies;
	public string[] screamEnemyNames;
	/// <summary>
	/// Pool names drawn at random for each support enemy during summoning.
	/// </summary>
	private string[] supportEnemies = new string[]{"ViperFish", "SwordFish", "SeaHorse"};

	//entrance
	public Transform mouthTransform;
	public Transform rockOnTailParent;
	public GameObject rockOnTailObject;
	private GameObject rockOnTailObjectInstance;
	/// <summary>
	/// One rock instance made in Awake and reused by every tail swing.
	/// </summary>
	private LeviathanBigRock rockOnTail;

	//attacks
	public Transform tailPointTransform;
	public float tailWhipCoverDistance;
	public Transform midMouthTransform;
	public float biteCoverDistance;

	void Awake() {
		//set references
		SetReferences();
		MyPosition = GetComponent<Position>();
		movementCopy = movement;
		invincibleCopy = invincibleCount;
		stateCopy = state;

		// Saved so StopSummoning and OnDisable can restore the rigidbody constraints.
		originalConstraints = rigidbody.constraints;

		//turn off mouth light
		mouthLight.intensity = 0;

		originalRotation = MyTransform.rotation;

		//set animation layers
		MyAnimation["attack1"].layer = 1;
		MyAnimation["attack2"].layer = 1;
		MyAnimation["attack3"].layer = 1;
		MyAnimation["attack4"].layer = 1;
		MyAnimation["attack5"].layer = 1;

		MyAnimation["attack2"].speed = .9f;

		MyAnimation["hit_death_pose"].layer = 2;

		//convert to 0 - 1 range
		darkestColor /= 255f;
		darkColor = new Color(darkestColor, darkestColor, darkestColor);

		//instantiate rock
		rockOnTailObjectInstance = (GameObject) Instantiate(rockOnTailObject);
		rockOnTail = rockOnTailObjectInstance.GetComponent<LeviathanBigRock>();
		// Kept inactive until TailWhipRock places and activates it.
		rockOnTailObjectInstance.SetActiveRecursively(false);
	}

	void OnEnable() {
		// Skipped while GameObjectPools has not finished loading, so the fight starts only when
		// the boss is enabled after loading.
		if(GameObjectPools.DoneLoading) {
			approaching = false;
			returning = false;
			invincibleCount = 0;

			PrepareEnemyForGame();

			// Starts the boss 5 units further along z, and ApproachPlayer brings it back in.
			MyTransform.position += Vector3.forward * 5;
			eyeLight.enabled = true;

			//play theme
			if(PlayerManager.MusicVolume > 0) {
				AudioManager.Instance.PlayBossBattleSong(this.Theme);
			}

			StartCoroutine(WarnPlayer());
		}
	}

	void OnDisable() {
		// Ends every chain (summoning, blinking, lunges, AI loop), so the flags reset below cannot
		// be undone by a coroutine still running.
		StopAllCoroutines();
		stoppingPointSet = false;
		previousAttack = -1;
		canAttack = false;
		vulnerable = false;
		summoning = false;

		invincibleCount = 0;

		// Restores layer 9, which InvincibleSupport changes to 22 during summoning.
		gameObject.layer = 9;
		if(mouthLight != null) {
			mouthLight.intensity = 0;
		}
		MyRigidbody.constraints = originalConstraints;
		if(MyRenderer != null) {
			SetColor(MyOriginalColor);
		}
	}

	public void AttackOne() {
		if(!isDead) {
			MyAnimation.CrossFadeQueued("attack1");
			MyAudio.PlayOneShot(this.AttackOneSoundEffect);
		}
	}

	public void AttackTwo() {
		if(!isDead) {
			MyAnimation.CrossFade("attack2", .85f);
			MyAudio.PlayOneShot(this.AttackTwoSoundEffect);
		}
	}

	public void AttackThree() {
		if(!isDead) {
			canAttack = false;
			MyAnimation.CrossFade("attack3");
			MyAudio.PlayOneShot(this.AttackThreeSoundEffect);
			// Attack 3 starts the summoning phase; canAttack stays false until StopSummoning.
			StartCoroutine(InvincibleSupport());
		}
	}

	public void AttackFour() {
		if(!isDead) {
			canAttack = false;
			MyAnimation.CrossFade("attack4");
		}
	}

	public void AttackFive() {
		if(!isDead) {
			canAttack = false;
			MyAnimation.Play("attack5");
		}
	}

	//////////////////////////////////////////////////////////////////

	IEnumerator InvincibleSupport() {
		// HitMouth only counts while this is above 0; StopSummoning sets it back to 0.
		invincibleCount = 1;
		yield return new WaitForSeconds(MyAnimation["attack3"].length);
		MyAnimation.Blend("idle");

		// Set again here in case AttackThree was called without going through DecideAIAttack's
		// case 2.
		summoning = true;
		gameObject.layer = 22;

		StartCoroutine(SpawnGroup());
	}

	IEnumerator SpawnGroup() {
		int i = 0;
		// The int overload excludes the upper bound, so 5, 6 or 7 enemies spawn, one per second.
		int count = UnityEngine.Random.Range(5, 8);
		while(i < count) {
			StartCoroutine(CreateEnemy());
			yield return new WaitForSeconds(1);
			i++;
		}

		// Gives the player time with the new enemies before the mouth opens to attack.
		yield return new WaitForSeconds(6);

		StartCoroutine(BlinkMouthLight());
	}

	IEnumerator BlinkMouthLight() {
		// Opens a 7-second window, closed by StopMouthBlinking; each cycle takes 1.5 s, so about
		// five flashes.
		vulnerable = true;
		StartCoroutine(StopMouthBlinking());
		while(vulnerable && !GameManager.PlayerCharacter.isDead) {
			// The intensity is 0 at the start of each cycle, so each flash reaches Lerp(0, 10,
			// 0.2) = 2.
			mouthLight.intensity = Mathf.Lerp(mouthLight.intensity, 10, .2f);
			yield return new WaitForSeconds(1);
			mouthLight.intensity = 0;
			yield return new WaitForSeconds(.5f);
		}

		// If the window closed without a mouth hit, summoning is still true and another wave
		// spawns, repeating until HitMouth succeeds.
		if(summoning) {
			StartCoroutine(SpawnGroup());
		}
	}

	IEnumerator StopMouthBlinking() {
		yield return new WaitForSeconds(7);
		vulnerable = false;
	}

	public void HitMouth() {
		// Counts only during the blink window of the summoning phase; at other times mouth
		// triggers are ignored.
		if(vulnerable && invincibleCount > 0) {
			//update achievments
			PlayerManager.Achievements.AddProgressToAchievement("Leviathan", 1);
			StartCoroutine(StopSummoning());
		}
	}

	IEnumerator StopSummoning() {
		// The count is cleared before the Damage call, and the boss takes one point per successful
		// mouth hit.
		invincibleCount = 0;
		Damage(1, GameManager.PlayerCharacter.CharacterNumber);
		summoning = false;
		vulnerable = false;
		gameObject.layer = 9;
		MyRigidbody.constraints = originalConstraints;

		// Fades back from the dark tint applied when summoning began.
		StartCoroutine(ChangeColor(MyOriginalColor, 1));

		yield return new WaitForSeconds(1);

		// The one-second delay lets the color fade finish before DecideAIAttack may choose again.
		canAttack = true;
	}

	IEnumerator CreateEnemy() {
		if(isDead) {
			yield break;
		}

		// Spawns ahead of the player, 5 units beyond the usual enemy spawn distance, at a random
		// height between the screen's bottom and top edges.
		float x = 1;
		float z = SideScrollerController.distanceToSpawnEnemies + 5 + GameManager.PlayerTransform.position.z;
		GameObject enemy = GameObjectPools.instance.CreateEnemy(supportEnemies[UnityEngine.Random.Range(0, supportEnemies.Length)]);
		
		//if there are none available skip this one
		if(enemy != null) {
			enemy.SetActiveRecursively(true);
			enemy.transform.position = new Vector3(x, UnityEngine.Random.Range(SideScrollerController.bottomEdge, SideScrollerController.topEdge), z);
			
			//update number of enemies alive
			GameManager.EnemiesAlive++;
		}
		yield return null;
	}
	
	//////////////////////////////////////////////////////////////////

	IEnumerator BeginBattle() {
		// Waits for the entrance roar animation; the player's controls stay off until then.
		yield return new WaitForSeconds(MyAnimation["idle_breaker"].length);
		MyAnimation.Blend("idle");
		invincibleCount = 0;
		GameManager.PlayerController.ControllerEnabled = true;
		canAttack = true;
		StartCoroutine(DecideAIAttack());
	}

	IEnumerator DecideAIAttack() {
		while(!isDead && stoppingPointSet && !GameManager.PlayerCharacter.isDead) {
			yield return new WaitForSeconds(timeBetweenAttacks);

			//ai needs to wait until its done with other events
			if(!approaching && !returning && !summoning && canAttack && !isDead && canAttack && !GameManager.PlayerCharacter.isDead && !isDead) {
				// Int range 0–4; the loop below re-rolls until the pick differs from
				// previousAttack, so no attack repeats twice in a row.
				int randomAttack = UnityEngine.Random.Range(0, 5);

				//we want to choose a different attack each time
				while(randomAttack == previousAttack) {
					randomAttack = UnityEngine.Random.Range(0, 5);
				}

				switch(randomAttack) {
					case 0:
						//get attacking direction
						approaching = true;
						// Aims 3 units below the player's position; the whip in case 1 aims 2
						// units below.
						attackingDirection = GameManager.PlayerTransform.position - (Vector3.up * 3) - MyTransform.position;
						bitingRotation = Quaternion.LookRotation(attackingDirection);
						attackingDirection.Normalize();
						// Lunges biteDistance along the unit direction in 0.8 s;
						// MoveForwardToPosition then picks bite or whip from previousAttack, which
						// is set just after this call, while the coroutine is waiting at its first
						// yield.
						StartCoroutine(MoveForwardToPosition(MyTransform.position, MyTransform.position + attackingDirection * biteDistance, .8f, true));
						break;
					case 1:
						//get attacking direction
						attackingDirection = GameManager.PlayerTransform.position - (Vector3.up * 2) - MyTransform.position;
						bitingRotation = Quaternion.LookRotation(attackingDirection);
						attackingDirection.Normalize();
						StartCoroutine(MoveForwardToPosition(MyTransform.position, MyTransform.position + attackingDirection * whipDistance, .8f, true));
						break;
					case 2:
						//SUMMON ENEMIES
						summoning = true;
						// Darkens all child renderers over one second while attack 3 starts the
						// summoning chain.
						StartCoroutine(ChangeColor(darkColor, 1));
						AttackThree();
						break;
					case 3:
						//SCREAM ENEMIES
						AttackFour();
						break;
					default:
						//TAIL SWING
						AttackFive();
						break;
				}

				//update previous attack
				previousAttack = randomAttack;
			}
		}
	}

	//lerp in one direction over time
	IEnumerator MoveForwardToPosition(Vector3 position, Vector3 target, float overTime, bool attacking) {
		//stop AI
		canAttack = false;

		//lerp in direction
		float startTime = Time.time;
        // Time-based linear move: at half of overTime the boss is halfway from position to target;
        // afterwards it snaps exactly to target.
        while(Time.time < startTime + overTime) {
			MyTransform.position = Vector3.Lerp(position, target, (Time.time - startTime) / overTime);

			//rotate in direction unless were finishing
			if(attacking) {
            	// Turns at most 1.5 degrees per frame, so a short lunge may finish before facing
            	// bitingRotation fully.
            	MyTransform.rotation = Quaternion.RotateTowards(transform.rotation, bitingRotation, 1.5f);
			} else {
				MyTransform.rotation = Quaternion.RotateTowards(transform.rotation, originalRotation, 1.5f);
			}
			yield return null;
        }

		MyTransform.position = target;

		if(isDead) {
			yield break;
		}

		// Attack phase plays the bite (0) or whip (1) and then glides back to stoppingPoint in 1.5
		// s; that return call, with attacking false, starts the cooldown and clears the lunge
		// flags.
		if(attacking) {
			//bite
			if(previousAttack == 0) {
				AttackOne();
				yield return new WaitForSeconds(MyAnimation["attack1"].length);
			} else {
				AttackTwo();
				yield return new WaitForSeconds(MyAnimation["attack2"].length);
			}

			//staring point
			StartCoroutine(MoveForwardToPosition(MyTransform.position, stoppingPoint, 1.5f, false));
		} else {
			// Attacks resume timeBetweenAttacks after the return glide.
			StartCoroutine(WaitForNextAttack());
			approaching = false;
			returning = false;
			invincibleCount = 0;
		}
	}

	IEnumerator ChangeColor(Color endColor, float overTime) {
		float startTime = Time.time;
        // Each frame blends every child renderer's current color toward endColor by a fraction
        // that grows from 0 to 1 over overTime.
        while(Time.time < startTime + overTime) {
			foreach(SkinnedMeshRenderer smr in MyChildRenderers) {
            	smr.material.color = Color.Lerp(smr.material.color, endColor, (Time.time - startTime) / overTime);
			}
			yield return null;
        }
	}

	IEnumerator ApproachPlayer() {
		//play theme
		if(PlayerManager.MusicVolume > 0) {
			AudioManager.Instance.PlayBossBattleSong(this.Theme);
		}
		// The edge position is fixed once from the player's z at the start of the approach.
		float zEdge = GameManager.PlayerTransform.position.z + SideScrollerController.rightEdge;
		while(!stoppingPointSet) {
			yield return null;
			MyAnimation.Blend("idle");

			//travel until we can no longer travel
			if(zEdge - MyTransform.position.z >= distanceFromEdge) {
				// For example, player z 0, right edge 20 and distanceFromEdge 8: the boss stops
				// once its z drops to 12 or less.
				stoppingPointSet = true;
				movement = MovementBehaviour.Stable;
				stoppingPoint = MyTransform.position;
				MyAnimation.CrossFade("idle_breaker");
				MyAudio.PlayOneShot(EntranceSoundEffect);
				StartCoroutine(BeginBattle());

				DisplayManager dm = DisplayManager.Instance;
				dm.leviathanSprite.gameObject.active = true;
				dm.SpriteToShake = dm.leviathanSprite;
				dm.bossHealthBar.sliderValue = 1f;
				dm.bossHealthBar.gameObject.SetActiveRecursively(true);
			}
		}
	}

	IEnumerator WarnPlayer() {
		//start camera shake
		GameManager.CameraShake.StartCameraShake();

		// Entrance roar at half volume during the 3-second camera-shake warning; full volume is
		// restored afterwards.
		MyAudio.volume = .5f;
		MyAudio.PlayOneShot(EntranceSoundEffect);
		yield return new WaitForSeconds(3);
		MyAudio.volume = 1f;
		movement = MovementBehaviour.Horizontal;
		StartCoroutine(ApproachPlayer());
	}

	/////////////////////////////////////////////////////////////////

	public void StartScreamEnemies() {
		canScreamEnemies = true;
		StartCoroutine(ScreamEnemies());
	}

	IEnumerator ScreamEnemies() {
		int length = screamEnemyNames.Length;
		// Spawn point fixed once at x 2, 1.5 units in front of the mouth on z; each enemy gets a
		// random vertical offset of ±1.
		Vector3 position = new Vector3(2, mouthTransform.position.y, mouthTransform.position.z - 1.5f);
		while(canScreamEnemies && !isDead) {
			yield return new WaitForSeconds(.1f);

			//create enemy
			GameObject enemy = GameObjectPools.instance.CreateEnemy(screamEnemyNames[UnityEngine.Random.Range(0, length)]);

			//enable
			if(enemy != null) {
				// Spawns every 0.1 s until EndScreamEnemies or death; a null result from an empty
				// pool skips that tick.
				enemy.SetActiveRecursively(true);
				enemy.transform.position = position;
				enemy.transform.position += Vector3.up * UnityEngine.Random.Range(-1f, 1f);
			}
		}
	}

	public void EndScreamEnemies() {
		canScreamEnemies = false;
		StartCoroutine(WaitForNextAttack());
	}

	IEnumerator WaitForNextAttack() {
		// Cooldown shared by the scream and the lunge return.
		yield return new WaitForSeconds(timeBetweenAttacks);
		canAttack = true;
	}

	/////////////////////////////////////////////////////////////////

	//a giant rock is swung at a player
	public void TailWhipRock() {
		if(!isDead) {
			//spawn rock
			rockOnTail.pivotPoint = MyTransform.position - new Vector3(0, 0, 5);
			rockOnTail.MyTransform.position = new Vector3(2, rockOnTailParent.transform.position.y, rockOnTailParent.transform.position.z);
			rockOnTail.MyTransform.position += Vector3.up * 2;
			rockOnTail.isPivotPointSet = true;
			rockOnTail.gameObject.SetActiveRecursively(true);
			ProjectileManager.Projectiles.Add(rockOnTail);
			// Tail-swing cooldown is a fixed 4 seconds, not timeBetweenAttacks.
			StartCoroutine(WaitUntilNextAttack(4));
		}
	}

	IEnumerator WaitUntilNextAttack(float timeToWait) {
		yield return new WaitForSeconds(timeToWait);
		canAttack = true;
	}

	public void TailWhipCollisionCheck() {
		//check to see if the player was in the range of damage
		float height = Mathf.Abs(tailPointTransform.position.y - GameManager.PlayerTransform.position.y);
		if(height < tailWhipCoverDistance) {
			GameManager.PlayerCharacter.Damage(1, this.CharacterNumber);
		}
	}

	public void BiteCollisionCheck() {
		//check to see if the player was in the range of damage
		float height = Mathf.Abs(midMouthTransform.position.y - GameManager.PlayerTransform.position.y);
		if(height < biteCoverDistance) {
			GameManager.PlayerCharacter.Damage(1, this.CharacterNumber);
		}
	}

	public void ReEnableAttack() {
		if(!isDead) {
			// Restores attacking unless the boss is dead, so a late call cannot restart a dead
			// boss.
			canAttack = true;
		}
	}
}
