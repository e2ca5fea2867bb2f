/*
 * Boss sequence. On enable it places a blood-water emitter far ahead of the player, plays the
 * entrance sound, waits five seconds and then moves until it sits distanceFromEdge inside the
 * player's right edge. There it stops, shows the boss sprite and health bar, and after the
 * idle_breaker clip starts an AI loop. The loop picks one of five attacks at random, never the
 * same as the last, and only while canAttack is true. Attacks clear canAttack; a stun ending, a
 * return to the stopping point or ReEnableAttack sets it again. Charges make the boss invincible
 * on layer 22, then put it back on layer 9 and glide it back to the stopping point.
 */
using UnityEngine;
using System.Collections;

public class Hammerhead : ProjectileEnemy, Boss {

	public AudioClip theme, entranceSoundEffect,
					 attackOneSoundEffect, attackTwoSoundEffect, attackThreeSoundEffect;
	
	public float distanceFromEdge, timeBetweenAttacks, chargeSpeedModifier;
	/// <summary>
	/// Position where the approach ended; each charge glides back here, and OnDisable clears it.
	/// </summary>
	private Vector3 stoppingPoint;
	private bool stoppingPointSet = false;
	private CameraShake shake;
	public Light rightHeadlight, leftHeadlight;
	public GameObject sparksEffect;
	public float timePlayerStunned;
	private bool canAttack = false, retrievedShake = false;
	public GameObject bloodWater;
	private ParticleSystem bloodParticleSystem;
	public string attackFourProjectileName;
	public Transform tailPointPosition;
	private bool warnedPlayerOfCharge = false;
	/// <summary>
	/// -1 means no attack has been made yet, so the first pick is unconstrained.
	/// </summary>
	int previousAttack = -1;
	
	private DisplayManager displayManager;
	private bool setBossSprite = false;
	
	public AudioClip Theme{
		get{return theme;}
	}
	
	public AudioClip EntranceSoundEffect{
		get{return entranceSoundEffect;}
	}
	
	public AudioClip AttackOneSoundEffect{
		get{return attackOneSoundEffect;}
	}
	
	public AudioClip AttackTwoSoundEffect{
		get{return attackTwoSoundEffect;}
	}
	
	public AudioClip AttackThreeSoundEffect{
		get{return attackThreeSoundEffect;}
	}
	
	public float DistanceFromEdge{
		get{return distanceFromEdge;}
	}
	
	void Awake(){
		displayManager = DisplayManager.Instance;
		SetReferences();
		MyPosition = GetComponent<Position>();
		movementCopy = movement;
		invincibleCopy = invincibleCount;
		stateCopy = state;
		
		// Creates one scene copy of the prefab per boss and puts it in the field, so later uses
		// address that copy; it stays inactive until WarnPlayer.
		GameObject blood = (GameObject) Instantiate(bloodWater);
		blood.SetActiveRecursively(false);
		bloodWater = blood;
		bloodParticleSystem = bloodWater.GetComponent<ParticleSystem>();
		
		// Attack clips sit on layer 1 above the base-layer idle, and the death pose sits on layer
		// 2 above the attacks.
		MyAnimation["attack1"].layer = 1;
		MyAnimation["attack2"].layer = 1;
		MyAnimation["attack3"].layer = 1;
		MyAnimation["attack4"].layer = 1;
		MyAnimation["attack5"].layer = 1;
		MyAnimation["hit_death_pose"].layer = 2;
	}
	
	void OnDisable(){
		// Clearing stoppingPointSet makes the next enable run the approach again, and the AI
		// loop's condition requires it.
		stoppingPoint = Vector3.zero;
		stoppingPointSet = false;
		previousAttack = -1;
		StopAllCoroutines();
	}
	
	void OnEnable(){
		if(GameObjectPools.DoneLoading){
			setBossSprite = false;
			warnedPlayerOfCharge = false;
			PrepareEnemyForGame();
			// After preparation the boss starts 5 units further along z.
			MyTransform.position += Vector3.forward * 5;
			rightHeadlight.enabled = true;
			leftHeadlight.enabled = true;
			// The camera's CameraShake is looked up until one is found; a failed lookup is retried
			// on the next enable.
			if(!retrievedShake){
				shake = Camera.main.GetComponent<CameraShake>();
				if(shake != null)
					retrievedShake = true;
			}
			if(PlayerManager.MusicVolume > 0)
				AudioManager.Instance.PlayBossBattleSong(Theme);
			
			StartCoroutine(WarnPlayer());
		}
	}
	
	public void AttackOne(){
		if(!isDead){
			StartCoroutine(BeginAttackOne());
		}
	}
	
	private IEnumerator BeginAttackOne(){
		rightHeadlight.enabled = true;
		leftHeadlight.enabled = true;
		gameObject.layer = 22;
		canAttack = false;
		invincibleCount = 1;
		// After a 1.5 second wind-up the charge targets the player's position at that moment, not
		// at the time of the call.
		yield return new WaitForSeconds(1.5f);
		MyAnimation.Play("attack1");
		MyAudio.PlayOneShot(AttackOneSoundEffect);
		if(!isDead){
			// The charge speed is chargeSpeedModifier / 2.5: a modifier of 10 gives 4 units per
			// second, while RushPlayer gives 15.
			StartCoroutine(ChargePlayer(GameManager.PlayerTransform.position, chargeSpeedModifier / 2.5f));
		}
	}
	
	public void AttackTwo(){
		if(!isDead){
			MyAnimation.Play("attack2");
			MyAudio.PlayOneShot(AttackTwoSoundEffect);
		}
	}
	
	public void AttackThree(){
		if(!isDead){
			MyAnimation.Play("attack3");
			MyAudio.PlayOneShot(AttackThreeSoundEffect);
		}
	}
	
	public void AttackFour(){
		if(!isDead){
			canAttack = false;
			MyAnimation.Play("attack4");
		}
	}
	
	public void AttackFive(){
		if(!isDead){
			// The dodge warning appears only if the player can dodge and has not yet dodged a
			// charge cleanly; FlashDodge records a clean dodge.
			if(!warnedPlayerOfCharge && GameManager.PlayerCharacter.CanDodge)
				WarnPlayerOfCharge();
			canAttack = false;
			invincibleCount = 1;
			rightHeadlight.enabled = true;
			leftHeadlight.enabled = true;
			gameObject.layer = 22;
			
			MyAnimation.Play("attack5");
		}
	}
	
	private void WarnPlayerOfCharge(){
		displayManager.dodgeInfoLabel.color = Color.white;
		displayManager.dodgeInfoLabel.text = Localization.instance.Get("DODGE_PREPARE");
		displayManager.dodgeInfoLabel.gameObject.active = true;
		StartCoroutine(FlashDodge());
	}
	
	private IEnumerator FlashDodge(){
		// Health before the charge; once the boss passes the player's z, unchanged health turns
		// the label green and ends future warnings, and any loss turns it red.
		int playerHealth = GameManager.PlayerCharacter.currentHealthPoints;
		yield return new WaitForSeconds(2.8f);
		
		displayManager.dodgeInfoLabel.gameObject.active = false;
		bool displayed = false;
		bool colorChange = false;
		displayManager.dodgeInfoLabel.text = Localization.instance.Get("DODGE");
		// Blinks the label until canAttack comes back: shown for 0.45 s, hidden for 0.2 s.
		while(!canAttack){	
			displayed = !displayed;
			displayManager.dodgeInfoLabel.gameObject.active = displayed;
			if(!colorChange){
				if(MyTransform.position.z < GameManager.PlayerTransform.position.z){
					if(GameManager.PlayerCharacter.currentHealthPoints == playerHealth){
						displayManager.dodgeInfoLabel.color = Color.green;
						warnedPlayerOfCharge = true;
					} else {
						displayManager.dodgeInfoLabel.color = Color.red;
					}
					colorChange = true;
				}
			}
			if(displayed)
				yield return new WaitForSeconds(.45f);
			else
				yield return new WaitForSeconds(.2f);
		}
		displayManager.dodgeInfoLabel.gameObject.active = false;
	}
	
	public void ShakeScreen(){
		if(!isDead){
			// The shake coroutine runs on the camera's component, so the StopAllCoroutines in this
			// boss's OnDisable does not cut it short.
			shake.StartCoroutine(shake.ShakeCamera());
			StartCoroutine(StunPlayer());
		}
	}
	
	private IEnumerator BeginBattle(){
		// Waits out the idle_breaker clip that ApproachPlayer cross-faded to before the boss
		// becomes vulnerable on layer 9.
		yield return new WaitForSeconds(MyAnimation["idle_breaker"].length);
		leftHeadlight.enabled = false;
		rightHeadlight.enabled = false;
		invincibleCount = 0;
		gameObject.layer = 9;
		GameManager.PlayerController.ControllerEnabled = true;
		MyAnimation.CrossFade("idle");
		canAttack = true;
		StartCoroutine(DecideAIAttack());
	}
	
	private IEnumerator StunPlayer(){
		canAttack = false;
		GameManager.PlayerController.ControllerEnabled = false;
		GameObject spark = GameObjectPools.instance.CreateEffect(sparksEffect.name);
		spark.transform.position = GameManager.PlayerTransform.position;
		spark.SetActiveRecursively(true);
		yield return new WaitForSeconds(timePlayerStunned);
		GameManager.PlayerController.ControllerEnabled = true;
		canAttack = true;
	}
	
	private IEnumerator DecideAIAttack(){
		// Ends when either side dies or the stopping point is cleared; each pass waits
		// timeBetweenAttacks first.
		while(!isDead && stoppingPointSet && !GameManager.PlayerCharacter.isDead){
			yield return new WaitForSeconds(timeBetweenAttacks);
			if(canAttack && !GameManager.PlayerCharacter.isDead && !isDead){
				// The integer Range excludes 5, giving 0–4, and the default case handles 4. Draws
				// equal to the previous attack are repeated: after attack 2, every 2 is redrawn.
				int randomAttack = Random.Range(0, 5);
				while(randomAttack == previousAttack){
					randomAttack = Random.Range(0, 5);
				}
				switch(randomAttack){
					case 0:
						AttackOne();
						break;
					case 1:
						AttackTwo();
						break;
					case 2:
						AttackThree();
						break;
					case 3:
						AttackFour();
						break;
					default:
						AttackFive();
						break;
				}
				previousAttack = randomAttack;
			}
		}
	}
	
	private IEnumerator ApproachPlayer(){
		// zEdge is fixed from the player's position when the approach starts. Example: player z
		// 100 and rightEdge 20 give 120, so with distanceFromEdge 5 the boss stops at z 115 or
		// below.
		float zEdge = GameManager.PlayerTransform.position.z + SideScrollerController.rightEdge;
		
		while(!stoppingPointSet){	
			yield return null;
			MyAnimation.Blend("idle");
			if(zEdge - MyTransform.position.z >= distanceFromEdge){
				stoppingPointSet = true;
				movement = MovementBehaviour.Stable;
				stoppingPoint = MyTransform.position;
				MyAnimation.CrossFade("idle_breaker");
				MyAudio.PlayOneShot(EntranceSoundEffect);
				StartCoroutine(BeginBattle());
				// The sprite and bar are set up only once per enable; OnEnable clears this flag.
				if(!setBossSprite){
					displayManager.hammerheadSprite.gameObject.active = true;
					displayManager.SpriteToShake = displayManager.hammerheadSprite;
					displayManager.bossHealthBar.sliderValue = 1f;
					displayManager.bossHealthBar.gameObject.SetActiveRecursively(true);
					setBossSprite = true;
				}
			}
		}
	}
	
	private IEnumerator ChargePlayer(Vector3 chargeSpot, float speed){
		// The direction is fixed at the start, and scaling by deltaTime makes speed units per
		// second.
		Vector3 chargeDirection = chargeSpot - MyTransform.position;
		chargeDirection.Normalize();
		chargeDirection *= speed;
		// The charge continues until the boss is 15 or more units past the player on the lower-z
		// side.
		while(GameManager.PlayerTransform.position.z - MyTransform.position.z < 15){
			MyTransform.position += chargeDirection * Time.deltaTime;
			yield return null;
		}
		rightHeadlight.enabled = false;
		leftHeadlight.enabled = false;
		invincibleCount = 0;
		gameObject.layer = 9;
		// Reappears 20 units ahead of the player at x 2 and middle height, then glides to the
		// stopping point over 3.5 seconds.
		MyTransform.position = new Vector3(2, SideScrollerController.middle, GameManager.PlayerTransform.position.z + 20);
		Vector3 direction = stoppingPoint - transform.position;
		direction.Normalize();
		chargeDirection = direction;
		MyAnimation.Stop();
		MyAnimation.Blend("idle");
		StartCoroutine(MoveForwardToPosition(MyTransform.position, stoppingPoint, 3.5f));
		bloodParticleSystem.gameObject.SetActiveRecursively(false);
	}
	
	private IEnumerator MoveForwardToPosition(Vector3 position, Vector3 target, float overTime){
		float startTime = Time.time;
     	while(Time.time < startTime + overTime){
			// The fraction grows from 0 to 1: 1.75 s into 3.5 places the boss halfway. The snap
			// after the loop covers the last frame, which stops short of 1.
			MyTransform.position = Vector3.Lerp( position, target, (Time.time - startTime)/overTime);
			MyTransform.rotation = MyPosition.originalRotation;
			yield return null;
		}
		MyTransform.position = target;
		invincibleCount = 0;
		gameObject.layer = 9;
		// Restoring canAttack also ends FlashDodge's blinking loop.
		canAttack = true;
		if(!isDead)
			MyAnimation.Blend("idle");
	}
	
	private IEnumerator WarnPlayer(){
		//spawn emitter waaaay ahead of anything
		float Z = SideScrollerController.distanceToSpawnEnemies + GameManager.PlayerTransform.position.z;
		bloodParticleSystem.gameObject.transform.position = new Vector3(2, 8, Z);
		bloodParticleSystem.gameObject.SetActiveRecursively(true);
		bloodParticleSystem.Play();

		// The entrance sound plays at half volume, and full volume returns after the five-second
		// wait.
		MyAudio.volume = .5f;
		MyAudio.PlayOneShot(EntranceSoundEffect);
		yield return new WaitForSeconds(5);
		MyAudio.volume = 1f;
		movement = MovementBehaviour.Horizontal;
		StartCoroutine(ApproachPlayer());
	}
	
	public void CreateAttackFourProjectile(){
		if(!isDead){
			Vector3 randomOffset = new Vector3(0, Random.Range(-100, 100), Random.Range(-100, 100));
			randomOffset.Normalize();
			randomOffset *= .15f;
			// Aims from the tail point flattened to x 2 toward the player, and the projectile is
			// placed at the tail point with x forced to 2 to match.
			Vector3 direction = (GameManager.PlayerTransform.position) - (new Vector3(2, tailPointPosition.position.y, tailPointPosition.position.z));
			direction.Normalize();
			
			GameObject projectileObject = GameObjectPools.instance.CreateProjectile(attackFourProjectileName);
			if(projectileObject != null){
				projectileObject.transform.position = tailPointPosition.position;
				projectileObject.transform.position = new Vector3(2, projectileObject.transform.position.y, projectileObject.transform.position.z);
				Projectile shotProjectile = projectileObject.GetComponent<Projectile>();
				shotProjectile.Direction = direction;
				// Shots from this attack travel at the pooled projectile's speed divided by 1.8;
				// they are tagged with this character's number and registered with
				// ProjectileManager.
				shotProjectile.speed /= 1.8f;
				shotProjectile.ShooterId = this.CharacterNumber;
				projectileObject.SetActiveRecursively(true);
				ProjectileManager.Projectiles.Add(shotProjectile);
			}
		}
	}
	
	public void RushPlayer(){
		if(!isDead){
			StartCoroutine(ChargePlayer(GameManager.PlayerTransform.position, chargeSpeedModifier * 1.5f));
		}
	}
	
	public void ReEnableAttack(){
		if(!isDead){
			canAttack = true;
		}
	}
}
