using UnityEngine;
using System.Collections;

public class JellyFish : Character
{
	// distance of swimminganimation
	float swimAnimationLength;
	float deathAnimationLength;
	
	// vector used to move jelly up
	Vector3 swimVector;
	
	// speed jelly moves up
	public float swimSpeed;
	
	public float horizontalSpeed;
	
	// amount jellyfish can pass behind player before getting reset
	public float amountPassedPlayerBeforeReset;
	
	// color juellyfish flashes when damaged
	public Color flashColor;
	
	// time jF flashes after getting hit
	public float timeFlashedAfterHit;
	
	public SkinnedMeshRenderer skinnedMesh;
	
	// material jF has
	Material meshMaterial;
	
	// jF's materials color
	Color originalColor;
	
	// hit animation is playing
	bool playingHitAnimation;
	
	// used for the center of the jF for explosions
	public Transform centerOfJellyFish;
	
	// special item that is given to player when jf dies
	public GameObject specialPowerup;
	
	// instance of the game object
	GameObject specialPowerupInstance;
	
	// set references
	// get animation length
	// get and store new material
	// create special powerup game object
	void Awake ()
	{
		SetReferences();
		invincibleCopy = invincibleCount;
		stateCopy = state;
		
		// Requires clips named "swim" and "hit_death_pose". The swim and death movement loops run
		// for exactly these lengths.
		swimAnimationLength = MyAnimation["swim"].length;
		deathAnimationLength = MyAnimation["hit_death_pose"].length;	
		
		meshMaterial = skinnedMesh.material;
		originalColor = meshMaterial.color;
		
		// Created once and reused, and kept hidden until this jellyfish dies.
		GameObject instance = (GameObject)Instantiate(specialPowerup);
		instance.SetActiveRecursively(false);
		specialPowerupInstance = instance;		
	}
	
	// have to yield for animation to work
	public void SwimUpAnimation()
	{
		StartCoroutine(SwimUp());
	}
	// for set time move up slower and slower as time goes on
	IEnumerator SwimUp()
	{
		float startTime = Time.time;
		while(Time.time < startTime + swimAnimationLength)
		{
			// Speed falls linearly to zero over the clip. With a 2 s clip, at 0.5 s it moves at
			// 75% of swimSpeed and horizontalSpeed.
			swimVector = Vector3.up * (swimSpeed * (1.0f -(Time.time - startTime)/swimAnimationLength))* Time.deltaTime;
			swimVector += Vector3.forward * (horizontalSpeed * (1.0f -(Time.time - startTime)/swimAnimationLength)) * Time.deltaTime;
			MyTransform.position += swimVector;
			yield return null;
		}
	}
	
	// colliding with player damages it
	void OnCollisionEnter (Collision other)
	{
		// A dying jellyfish no longer damages on contact.
		if(!isDead && other.gameObject.layer == 8)
		{
			GameManager.PlayerCharacter.Damage(1, CharacterNumber);
		}
	}
	
	// get jellyfish to play hit animation(flash red, begin death animation)
	public override void Damage (int amount, int id)
	{
		// already dying: its death animation is under way
		if(isDead)
		{
			return;
		}
		base.Damage(amount, id);
		// Only one flash runs at a time, so hits during a flash do not restart it.
		if(!playingHitAnimation)
		{
			StartCoroutine(FlashDamage());
		}
		
		// Checked again because base.Damage may have just killed it.
		if(isDead){
			MyAnimation.Play("hit_death_pose");
			StartCoroutine(DeathAnimationPlayed());
		}
	}
	
	// when death animation is played
	IEnumerator DeathAnimationPlayed()
	{
		// The collider is turned off first so nothing hits it while it drifts through the death
		// pose.
		MyCollider.enabled = false;
		float startTime = Time.time;
		while(Time.time < startTime + deathAnimationLength)
		{
			MyTransform.position += Vector3.forward  * horizontalSpeed * Time.deltaTime;
			yield return null;
		}
		GameObject effect = GameObjectPools.instance.CreateEffect (explosionName);
		
	        if(effect!= null)
		{
			effect.transform.position = centerOfJellyFish.position;
			// adjust position accordingly
			effect.transform.position += new Vector3(1f, -.5f, 0f);
			effect.SetActiveRecursively(true);
		}
		
		// set position, sctive, and deactive
		specialPowerupInstance.transform.position = centerOfJellyFish.position;
		specialPowerupInstance.SetActiveRecursively(true);
		// Deactivating stops this jellyfish's coroutines, including any flash. OnEnable restores
		// health, colour and collider when it is reused.
		gameObject.SetActiveRecursively(false);
		
	}
	
	// check distance between jF and player to see if need to be reset
	IEnumerator CheckBehindPlayer()
	{
		// Checks once a second and ends once the object is inactive.
		while(gameObject.active)
		{
			yield return new WaitForSeconds(1.0f);
			// Only the z distance counts. The jellyfish resets when the player is more than
			// amountPassedPlayerBeforeReset ahead.
			if(GameManager.PlayerTransform.position.z - MyTransform.position.z > amountPassedPlayerBeforeReset)
			{
				// spawned as a powerup, so it counts off as one
				if(GameManager.PowerupsAlive > 0)
					GameManager.PowerupsAlive--;
				gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	// switch between flash color and original color for the set time
	IEnumerator FlashDamage()
	{
		playingHitAnimation = true;
		float startTime = Time.time;
		bool original = true;
		
		while(Time.time < startTime + timeFlashedAfterHit)
		{
			// Toggles every 0.025 s, so a timeFlashedAfterHit of 0.5 gives about 20 colour
			// changes.
			yield return new WaitForSeconds(.025f);
			
			if(original)
			{
				meshMaterial.color = flashColor;
			}
			else
			{
				meshMaterial.color = originalColor;
			}
			
			original = !original;
		}
		
		// Always ends on the original colour, however many toggles ran.
		meshMaterial.color = originalColor;
		playingHitAnimation = false;
	}
		
	// if resetting jf
	void OnEnable () 
	{
		// Undoes DeathAnimationPlayed so that a reused jellyfish comes back alive. Awake has
		// already cached meshMaterial by the time this runs.
		MyCollider.enabled = true;
		isDead = false;
		currentHealthPoints = startingHealthPoints;
		playingHitAnimation = false;
		meshMaterial.color = originalColor;
		StartCoroutine(CheckBehindPlayer());
	}
}
