/*
 * Runs a helper sub that, when enabled while a player exists, starts three coroutines sharing its
 * state field. The movement coroutine seeks a point offset from the player while Arriving,
 * switches to Supporting once more than 1 unit ahead in z, then rides the camera's push and the
 * player's height. The shooting coroutine fires at the nearest Enemy-tagged object on every
 * interval while Supporting and not in a boss fight. A timer switches to Leaving after timeToLive,
 * where the sub flees the player, then calls ResetEnemy after destroyDelay. The player's death
 * also forces Leaving.
 */
using UnityEngine;
using System.Collections;

public class PlayerSupport : ProjectileEnemy 
{
	/// <summary>
	/// Found on the main camera at the first enable and kept for later ones; its pushAmount sets
	/// the forward speed while Supporting.
	/// </summary>
	private SmoothCameraAdvance cameraAdvance;
	
	// time player is supported for
	public float timeToLive;
	// time until the support is destroyed after leaving
	public float destroyDelay;
	public float playerYDistance;
	public Transform gunTransform;
	public float velocity;
	private Vector3 directionOfShot;
	private Vector3 pivotPoint;
	/// <summary>
	/// Offset from the player's position that defines the arrival target; it is set from outside
	/// through PointRelativeToSub.
	/// </summary>
	private Vector3 pointRelativeToSub;
	
	public Vector3 PointRelativeToSub
	{
		get
		{
			return pointRelativeToSub;	
		}
		set
		{
			pointRelativeToSub = value;	
		}
	}
	
	void OnEnable()
	{
		// Without a player, no coroutines start and the support stays idle.
		if(GameManager.PlayerCharacter != null)
		{
			MyAnimation.Play("swimming");
			if(cameraAdvance == null)
			{
				cameraAdvance = Camera.main.GetComponent<SmoothCameraAdvance>();
			}
			StartCoroutine(UpdateMovement());
			StartCoroutine(ShootEnemies());
			StartCoroutine(LeaveAfterTime());		
		}
	}
	
	private IEnumerator UpdateMovement()
	{
		while(gameObject.active)
		{
			// this makes the sub lag, which looks bad, if player is hit by lightning and sub is still active 
			pivotPoint = GameManager.PlayerTransform.position + pointRelativeToSub;
			if(GameManager.PlayerCharacter.isDead)
			{
				state = CharacterState.Leaving;
			}
			
			if(state == CharacterState.Supporting)
			{
				// Advancing by the camera push keeps pace with the scrolling view. Height is
				// locked to the player's y plus playerYDistance, and x is left unchanged.
				MyTransform.position += Vector3.forward * cameraAdvance.pushAmount * Time.deltaTime;
				MyTransform.position = new Vector3(MyTransform.position.x, GameManager.PlayerTransform.position.y + playerYDistance,  MyTransform.position.z);
			}
			else if(state == CharacterState.Arriving)
			{
				MyTransform.position += Position.SeekToPosition(MyTransform.position, pivotPoint, velocity) * Time.deltaTime; 
				// For example, the support at z 11.5 and the player at z 10 gives 1.5, which
				// switches it to Supporting.
				if(MyTransform.position.z - GameManager.PlayerTransform.position.z > 1)
				{
					state = CharacterState.Supporting;
				}
			}
			else if(state == CharacterState.Leaving)
			{
				MyTransform.position += Position.FleeFromPosition(MyTransform.position, GameManager.PlayerTransform.position, velocity) * Time.deltaTime; 
			}
			yield return null;
		}
	}
	
	private IEnumerator ShootEnemies()
	{
		while(gameObject.active)
		{
			// The wait comes first, so the first shot happens one full interval after enabling.
			yield return new WaitForSeconds(timeBetweenProjectiles);
			if(GameManager.EnemiesAlive > 0 && !EnemySpawnManager.Instance.FightingBoss)
			{
				if(state == CharacterState.Supporting)
				{
					GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
					if(enemies != null && enemies.Length > 0)
					{
						ShootClosestEnemy(enemies);
					}
				}
			}
		}
	}
	
	private IEnumerator LeaveAfterTime()
	{
		yield return new WaitForSeconds(timeToLive);
		state = CharacterState.Leaving;
		// destroyDelay counts from the start of leaving, so the whole visit lasts timeToLive plus
		// destroyDelay.
		StartCoroutine(ResetSupport());
	}
	
	private IEnumerator ResetSupport()
	{
		yield return new WaitForSeconds(destroyDelay);
		ResetEnemy();	
	}
	
	private void ShootClosestEnemy(GameObject[] enemies)
	{
		int closestIndex = 0;
		// Squared distances keep the same ordering without a square root; distances 2 and 3
		// compare as 4 and 9.
		float closestDistance = (enemies[closestIndex].transform.position - MyTransform.position).sqrMagnitude;
		
		if(enemies.Length > 0)
		{
			for(int i = 1; i < enemies.Length; i++)
			{
				float distance = (enemies[i].transform.position - MyTransform.position).sqrMagnitude;
				if(distance < closestDistance)
				{
					closestIndex = i;
					closestDistance = distance;
				}
			}
			
			Vector3 direction = enemies[closestIndex].transform.position - MyTransform.position;
			direction.Normalize();
			
			// Stored in a field because CreateSupportProjectile reads it when it fires.
			directionOfShot = direction;
			
			StartCoroutine(PlayShotAnimation());
		}
	}
	
	public void CreateSupportProjectile()
	{
		GameObject gObject = GameObjectPools.instance.CreateProjectile("SupportShot");
		
		if(gObject != null)
		{
			MyAudio.PlayOneShot(attackSoundEffect);
			Projectile projectile = gObject.GetComponent<Projectile>();
			projectile.Direction = directionOfShot;
			projectile.transform.position = shotLocation.position;
			gObject.SetActiveRecursively(true);	
			ProjectileManager.Projectiles.Add(projectile);
		}
	}
	
	/// <summary>
	/// Fires at the start of the Attack crossfade and returns to swimming after the clip's length.
	/// </summary>
	private IEnumerator PlayShotAnimation()
	{
		MyAnimation.CrossFade("Attack");
		CreateSupportProjectile();
		yield return new WaitForSeconds(MyAnimation["Attack"].length);
		MyAnimation.CrossFade("swimming");
	}
}
