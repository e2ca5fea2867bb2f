/*
 * Drives the Siren boss fight: an entrance warning, a move into place, then random projectile
 * attacks while the boss moves vertically. OnEnable starts WarnPlayer, which pulses the water
 * filter toward magenta before ApproachPlayer moves the boss in. BeginBattle then starts
 * DecideAIAttack. Each attack clears canAttack, and it comes back through a coroutine or through
 * ReEnableAttack. The laser attack uses two calls to ShootLaser: the first fires a beam and
 * replays its animation, and the second fires another beam and schedules the reset. The torpedo
 * and both lasers are reused objects, so their position and state are set again on every shot.
 */
using UnityEngine;
using System;
using System.Collections;

public class Siren : ProjectileEnemy, Boss {
	
	//AI
	private bool stoppingPointSet;
	/// <summary>
	/// Seconds between AI checks; also the wait after the lasers before attacks resume.
	/// </summary>
	public float timeBetweenAttacks;
	/// <summary>
	/// Shot count for both the gatling burst and the opening volley of the big blast.
	/// </summary>
	public int gatlingGunBurstShots;
	private bool canAttack;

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

	public float distanceFromEdge;
	public float DistanceFromEdge {
		get {
			return this.distanceFromEdge;
		}
	}

	/// <summary>
	/// Tint of the water filter captured in OnEnable, so the warning fades return to it.
	/// </summary>
	private Color originalFilterColor;
	public float timeToFadePink;
	public int numberOfFades;
	public Color pink;

	public GameObject sirenTorpedo;
	/// <summary>
	/// Single torpedo instance made in Awake; ShootTorpedo resets and reuses it each time.
	/// </summary>
	private GameObject sirenTorpedoInstance;
	private Projectile sirenTorpedoProjectile;

	public int laserBeamDuration;
	public string laserBeamName;
	/// <summary>
	/// Filled from the pool on first use and kept, so later laser attacks reuse the same two
	/// objects.
	/// </summary>
	private GameObject laserOne;
	private GameObject laserTwo;
	/// <summary>
	/// False means the next ShootLaser call fires the first beam; PrepareSecondLaser sets it back
	/// to false.
	/// </summary>
	private bool laserOneFired;
	/// <summary>
	/// -1 means no attack yet, so the first pick never needs a re-roll.
	/// </summary>
	private int previousAttack = -1;

	void Awake() {
		//set references
		SetReferences();
		MyPosition = GetComponent<Position>();
		movementCopy = movement;
		invincibleCopy = invincibleCount;
		stateCopy = state;

		//instantiate torpedoes
		sirenTorpedoInstance = (GameObject) Instantiate(sirenTorpedo);
		sirenTorpedoProjectile = sirenTorpedoInstance.GetComponent<Projectile>();
		sirenTorpedoInstance.SetActiveRecursively(false);

		//set animation layers
		MyAnimation["attack1_up_air"].layer = 1;
		MyAnimation["attack1_down_air"].layer = 1;
		MyAnimation["attack2"].layer = 1;
		MyAnimation["attack3"].layer = 1;
		MyAnimation["attack4"].layer = 1;
		MyAnimation["attack5"].layer = 1;

		MyAnimation["hit_death_pose"].layer = 2;
	}

	void OnEnable() {
		if(GameObjectPools.DoneLoading) {
			laserOneFired = false;

			//reset all animations to normal speed
			foreach(AnimationState state in MyAnimation) {
				// Undoes the halved speeds BigBlast sets, in case the boss was disabled during
				// that step.
				state.speed = 1;
			}

			// Read before the warning fades begin, which tint from this color and back to it.
			originalFilterColor = DisplayManager.Instance.waterFilter.renderer.material.GetColor("_TintColor");

			PrepareEnemyForGame();

			//play theme
			if(PlayerManager.MusicVolume > 0) {
				AudioManager.Instance.PlayBossBattleSong(this.Theme);
			}
			
			StartCoroutine(WarnPlayer());
		}
	}

	public void AttackOne() {
		if(!isDead) {
			//play the animation for the current direction
			if(MyPosition.goingUp) {
				// Picks the up or down air animation to match the boss's current vertical
				// direction.
				MyAnimation.CrossFade("attack1_up_air");
			} else {
				MyAnimation.CrossFade("attack1_down_air");
			}
			MyAudio.PlayOneShot(this.AttackOneSoundEffect);
			StartCoroutine(ShootGatlingBurst());
		}
	}

	public void AttackTwo() {
		if(!isDead) {
			MyAnimation.CrossFade("attack2");
			MyAudio.PlayOneShot(this.AttackTwoSoundEffect);
			StartCoroutine(BigBlast());
		}
	}

	public void AttackThree() {
		if(!isDead) {
			// Holds position during the bullet dance; BulletDance restores vertical movement.
			movement = MovementBehaviour.Stable;
			MyAnimation.CrossFade("attack3");
			MyAudio.PlayOneShot(this.AttackThreeSoundEffect);
			StartCoroutine(BulletDance());
		}
	}

	public void AttackFour() {
		if(!isDead) {
			MyAnimation.CrossFade("attack4");
			// Lasers re-enable attacking only through PrepareSecondLaser, after the second beam.
			canAttack = false;
		}
	}

	public void AttackFive() {
		if(!isDead) {
			// canAttack is left as it is here, so the AI may pick again after the next interval.
			MyAnimation.CrossFade("attack5");
		}
	}

	void OnDisable() {
		// Clearing stoppingPointSet ends the DecideAIAttack loop at its next check.
		stoppingPointSet = false;
		previousAttack = -1;
		canAttack = false;
		gameObject.layer = 9;
	}

	///////////////////////////////////////////////////////////////////

	//get ready to battle
	IEnumerator BeginBattle() {
		// After the entrance animation the boss turns vulnerable, the player gets control, and the
		// boss starts moving vertically.
		yield return new WaitForSeconds(MyAnimation["idle_breaker"].length);
		invincibleCount = 0;
		GameManager.PlayerController.ControllerEnabled = true;
		movement = MovementBehaviour.Vertical;
		MyAnimation.CrossFade("going_down");
		canAttack = true;
		StartCoroutine(DecideAIAttack());
	}

	IEnumerator ShootGatlingBurst() {
		// With 10 shots, for example, the burst fires every 0.15 s after a 0.2 s delay, lasting
		// about 1.55 s; it stops early if the boss dies.
		yield return new WaitForSeconds(.2f);
		if(!isDead) {
			int i = 0;
			while(i < gatlingGunBurstShots) {

				//if he died while attack look out
				if(!isDead) {
					CreateProjectile();
				} else {
					break;
				}

				yield return new WaitForSeconds(.15f);
				i++;
			}
		}
		yield return null;
	}

	IEnumerator ShootSmallBurst() {
		// The int overload excludes the upper bound, so 2 or 3 shots.
		int random = UnityEngine.Random.Range(2, 4);
		int i = 0;
		while(i < random) {
			CreateProjectile();
			yield return new WaitForSeconds(.15f);
			i++;
		}
	}

	IEnumerator BigBlast() {
		// No hit reaction and no vertical movement for the whole blast; both are restored at the
		// end.
		this.animationWhenHit = false;
		canAttack = false;
		movement = MovementBehaviour.Stable;
		yield return new WaitForSeconds(.8f);

		if(isDead) {
			yield break;
		}

		//regular shots
		int i = 0;
		while(i < gatlingGunBurstShots) {
			if(isDead) {
				yield break;
			}

			CreateProjectile();
			yield return new WaitForSeconds(.15f);
			i++;
		}

		//slow down the animations
		foreach(AnimationState state in MyAnimation) {
			// Halves every animation's speed, for example from 1 to 0.5.
			state.speed = Mathf.Lerp(state.speed, 0, .5f);
		}

		yield return new WaitForSeconds(.9f);

		if(isDead) {
			yield break;
		}

		// Fired 15 units ahead of the boss on -z and 1 unit up, from the pool; nothing spawns if
		// the pool returns null.
		CreateBigBlast();

		//reset animation speed
		foreach(AnimationState state in MyAnimation) {
			state.speed = 1;
		}

		// Recovery pause before movement and attacks resume.
		yield return new WaitForSeconds(1.5f);
		movement = MovementBehaviour.Vertical;
		canAttack = true;
		this.animationWhenHit = true;
	}

	//create a big blast
	private void CreateBigBlast(){
		GameObject bigBlast = GameObjectPools.instance.CreateProjectile("BigBlast");
		if(bigBlast != null) {
			Vector3 b = transform.position;
			b.z -= 15;
			b.y++;
			bigBlast.transform.position = b;
			bigBlast.SetActiveRecursively(true);
		}
	}

	IEnumerator BulletDance() {
		// Raises the invincible count and switches to layer 22 for the length of attack3; both are
		// undone afterwards.
		invincibleCount++;
		gameObject.layer = 22;
		canAttack = false;
		this.animationWhenHit = false;

		yield return new WaitForSeconds(MyAnimation["attack3"].length);
		canAttack = true;
		this.animationWhenHit = true;
		movement = MovementBehaviour.Vertical;
		invincibleCount--;
		gameObject.layer = 9;
	}

	IEnumerator DecideAIAttack() {
		while(!isDead && stoppingPointSet && !GameManager.PlayerCharacter.isDead) {
			yield return new WaitForSeconds(timeBetweenAttacks);
			if(canAttack  && !GameManager.PlayerCharacter.isDead && !isDead) {
				// Int range 0–4; the loop re-rolls until the pick differs from previousAttack, so
				// no attack repeats twice in a row.
				int randomAttack = UnityEngine.Random.Range(0, 5);

				//we want to choose a different attack each time
				while(randomAttack == previousAttack) {
					randomAttack = UnityEngine.Random.Range(0, 5);
				}

				switch(randomAttack) {
					//GATTLING GUNS
					case 0:
						AttackOne();
						break;

					//BIG BLAST
					case 1:
						AttackTwo();
						break;

					//BULLET DANCE
					case 2:
						AttackThree();
						break;

					//LASERS
					case 3:
						AttackFour();
						break;

					default:
						AttackFive();
						break;
				}

				//update previous attack
				previousAttack = randomAttack;
			}
		}
	}

	IEnumerator ApproachPlayer() {
		// The edge is fixed once from the player's z; the boss stops once its z is at least
		// distanceFromEdge short of it.
		float zEdge = GameManager.PlayerTransform.position.z + SideScrollerController.rightEdge;
		while(!stoppingPointSet) {
			yield return null;
			MyAnimation.Blend("idle");

			//travel until we can no longer travel
			if(zEdge - MyTransform.position.z >= distanceFromEdge) {
				// Only set here; DecideAIAttack, started through BeginBattle, loops only while it
				// stays true.
				stoppingPointSet = true;
				movement = MovementBehaviour.Stable;
				MyAnimation.CrossFade("idle_breaker");
				MyAudio.PlayOneShot(EntranceSoundEffect);
				StartCoroutine(BeginBattle());

				DisplayManager dm = DisplayManager.Instance;
				dm.sirenSprite.gameObject.active = true;

				dm.SpriteToShake = dm.sirenSprite;
				dm.bossHealthBar.sliderValue = 1f;
				dm.bossHealthBar.gameObject.SetActiveRecursively(true);
			}
		}
	}

	IEnumerator WarnPlayer() {
		MyAudio.volume = .5f;
		MyAudio.PlayOneShot(EntranceSoundEffect);

		//fade in fade out pink filter to warn of a boss's appearance
		int i = 0;
		// Each fade cycle takes twice timeToFadePink; for example 3 fades of 0.5 s give a 3-second
		// warning before the approach.
		while(i < numberOfFades) {
			StartCoroutine(FadeIn(timeToFadePink));
			yield return new WaitForSeconds(timeToFadePink);
			StartCoroutine(FadeOut(timeToFadePink));
			yield return new WaitForSeconds(timeToFadePink);
			i++;
		}

		MyAudio.volume = 1f;
		movement = MovementBehaviour.Horizontal;
		StartCoroutine(ApproachPlayer());
	}

	//controls the tinting of the screen
	IEnumerator FadeIn(float overTime) {
		DisplayManager displayManager = DisplayManager.Instance;
		float startTime = Time.time;
        while(Time.time < startTime + overTime) {
            // Linear tint from the original filter color to magenta over overTime; it may stop
            // just short of magenta.
            displayManager.waterFilter.renderer.material.SetColor("_TintColor", Color.Lerp(originalFilterColor, Color.magenta, (Time.time - startTime) / overTime));
			yield return null;
        }
	}

	IEnumerator FadeOut(float overTime) {
		DisplayManager displayManager = DisplayManager.Instance;
		float startTime = Time.time;
        while(Time.time < startTime + overTime) {
			// Mirror of FadeIn, from magenta back to the original color.
			displayManager.waterFilter.renderer.material.SetColor("_TintColor", Color.Lerp(Color.magenta, originalFilterColor, (Time.time - startTime) / overTime));
			yield return null;
        }
	}

	///////////////////////////////////////////////////////////////////

	public void ShootTorpedo() {
		// Resets the one reused torpedo, then launches it from the shot location heading along -z.
		sirenTorpedoProjectile.ResetProjectile();
		sirenTorpedoProjectile.MyTransform.position = shotLocation.position;
		sirenTorpedoProjectile.Direction = Vector3.forward * -1;
		sirenTorpedoProjectile.gameObject.SetActiveRecursively(true);
		ProjectileManager.Projectiles.Add(sirenTorpedoProjectile);
	}

	public void ShootLaser() {
		//fire first 
		if(!laserOneFired && !isDead) {
			// Taken from the pool only once; the same object is repositioned 18 units ahead on -z
			// and 1 unit up on each attack.
			if(laserOne == null) {
				laserOne = GameObjectPools.instance.CreateProjectile(laserBeamName);
			}
			Vector3 b = transform.position;
			b.z -= 18;
			b.y++;
			laserOne.transform.position = b;
			laserOne.gameObject.SetActiveRecursively(true);
			// After 2.5 s the first beam sets laserOneFired and replays attack4, so the next
			// ShootLaser call takes the second branch.
			StartCoroutine(WaitBeforeNextLaser());
		} else if(!isDead) {
			if(laserTwo == null) {
				laserTwo = GameObjectPools.instance.CreateProjectile(laserBeamName);
			}
			Vector3 b = transform.position;
			b.z -= 18;
			b.y++;
			laserTwo.transform.position = b;
			laserTwo.gameObject.SetActiveRecursively(true);
			// The second beam schedules the end of the laser attack.
			StartCoroutine(PrepareSecondLaser());
		}
	}

	IEnumerator PrepareSecondLaser() {
		// Both beams stop harming the player after laserBeamDuration seconds.
		yield return new WaitForSeconds(laserBeamDuration);
		laserOne.GetComponent<LaserBeam>().CanHarmPlayer = false;
		laserTwo.GetComponent<LaserBeam>().CanHarmPlayer = false;
		// Further cooldown; then attacking resumes and the next laser attack starts again from the
		// first beam.
		yield return new WaitForSeconds(timeBetweenAttacks);
		canAttack = true;
		laserOneFired = false;
	}

	IEnumerator WaitBeforeNextLaser() {
		yield return new WaitForSeconds(2.5f);

		if(isDead) {
			yield break;
		}
		laserOneFired = true;
		MyAnimation.CrossFade("attack4");
	}

	public void ReEnableAttack() {
		if(!isDead) {
			// Restores attacking unless the boss is dead.
			canAttack = true;
		}
	}
}
