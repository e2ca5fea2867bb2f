using UnityEngine;
using System.Collections;

/// <summary>
/// The abstract base for pooled shots. Awake caches references along with the starting speed,
/// multiplier and rotation. Enabling starts ProjectileRendered, which resets the shot once the main
/// camera no longer sees it. Subclasses move the shot in UpdateProjectile and pass collisions to
/// ProjectileCollision, which picks damage, effect, bounce or reset from the struck object's layer.
/// ResetProjectile restores the cached values and deactivates the object, and OnDisable then stops
/// its coroutines.
/// </summary>
public abstract class Projectile : SpawnableObject {
	
		public float speed;
		public Vector3 direction;
		public bool reflected;
		public GameObject hitEffect;
		public Quaternion originalRotation;
		int shooterId;
		bool hit;
		public int damageDealt = 1;
		/// <summary>
		/// Subclasses use this as a force scale, Speed·Multiplier, and many of them overwrite it on
		/// enable. ResetProjectile puts back the value captured in Awake.
		/// </summary>
		protected float multiplier = 900;
		/// <summary>
		/// These snapshots are taken in Awake, and ResetProjectile restores them to undo drag or
		/// bounce changes.
		/// </summary>
		protected float speedCopy;
		protected float multiplierCopy;
		/// <summary>
		/// Bullet's OnEnable reads this to keep a direction set by a spawner, and a reset clears
		/// it.
		/// </summary>
		bool directionSet;
	
		public bool Hit
		{
			get
			{
				return hit;
			}
			set
			{
				hit = value;
			}
		}
	
		public float Speed
		{
			get
			{
				return speed;
			}
			set
			{
				speed = value;
			}
		}
		
		public int DamageDealt
		{
			get
			{
				return damageDealt;
			}
			set
			{
				damageDealt = value;
			}
		}
		
		public Vector3 Direction
		{
			get
			{
				return direction;
			}
			set
			{
				direction = value;
			}
		} 
		
		public float Multiplier
		{
			get
			{
				return multiplier;
			}
			set
			{
				multiplier = value;
			}
		}
		
		public int ShooterId
		{
			get
			{
				return shooterId;
			}
			set
			{
				shooterId = value;
			}
		}
		
		public bool DirectionSet
		{
			get
			{
				return directionSet;
			}
			set
			{
				directionSet = value;
			}
		}
		
		void Awake()
		{
			SetReferences();
			speedCopy = speed;	
			multiplierCopy = multiplier;
			originalRotation = transform.rotation;
		}
		
		void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				StartCoroutine(ProjectileRendered());
			}
		}
		
		public IEnumerator ProjectileRendered()
		{	
			while(gameObject.active)
			{
				// The check runs once per second. An off-screen shot is reset, which deactivates
				// it and stops this coroutine through OnDisable.
				if(!renderer.IsVisibleFrom(Camera.main))
				{
					ResetProjectile();	
					yield return null;		
				}
				yield return new WaitForSeconds(1.0f);		
			}
		}
		
		void OnCollisionEnter()
		{
			// Layer 15 is also one of the reflective layers in ProjectileCollision.
			gameObject.layer = 15; // Ignore Everything			
		}
		
		public void ProjectileCollision(Collision other)
		{
			// Layer 21, a player torpedo per the note in ResetProjectile, records a hit before any
			// branch runs, so any collision at all counts as a torpedo hit.
			if(gameObject.layer == 21)
			{
				Hit = true;
				PlayerManager.Stats.TorpedoResult(true);
				PlayerManager.Stats.PlayerCanEarnMultiplier = false;
			}
			
			if(other.gameObject.layer == 14 || other.gameObject.layer == 20 || other.gameObject.layer == 13 || other.gameObject.layer == 21) //hit shield or an enemy
			{
				GameObject effect = GameObjectPools.instance.CreateEffect(hitEffect.name);
				if(effect != null)
				{
					effect.transform.position = transform.position;
					effect.SetActiveRecursively(true);								
				}
				ResetProjectile();
				if(ShooterId == 4) //Lobster
				{
					PlayerManager.Achievements.AddProgressToAchievement("Lobster",1);
				}
				else if(ShooterId == 13) //Siren
				{
					PlayerManager.Achievements.AddProgressToAchievement("Siren",1);
				}
			}
			else if(other.gameObject.layer == 22 || other.gameObject.layer == 15 || other.gameObject.layer == 23) //hit reflective
			{
				// The shot is not reset on a bounce. Negating and halving Multiplier together with
				// reversing direction keeps force-driven shots pushed along the original line at
				// half strength: 80·d becomes (−40)·(−d) = 40·d. Position-stepped shots, by
				// contrast, move back along −d.
				rigidbody.AddForce(Vector3.one * 3, ForceMode.Impulse);
				rigidbody.angularVelocity += Vector3.one * 5;
				direction = -direction;
				Multiplier = -(Multiplier *.5f);
			}
			else if(other.gameObject.layer == 8) //hit player
			{	
				GameManager.PlayerCharacter.Damage(damageDealt,shooterId);
				GameObject effect = GameObjectPools.instance.CreateEffect(hitEffect.name);
				if(effect != null)
				{
					effect.transform.position = transform.position;
					effect.SetActiveRecursively(true);								
				}
				ResetProjectile();
			}
			else if(other.gameObject.layer == 9 || other.gameObject.layer == 25) //Hit Enemy
			{
				// Child colliders fall back to the root's Character. If neither has one, only the
				// effect and the reset happen.
				Character tempChar = other.gameObject.GetComponent<Character>();
				if(tempChar == null)
				{
					tempChar = other.gameObject.transform.root.GetComponent<Character>();
				}
				if(tempChar != null)
				{
					tempChar.Damage(damageDealt,ShooterId);
				}
				GameObject effect = GameObjectPools.instance.CreateEffect(hitEffect.name);
				if(effect != null)
				{
					effect.transform.position = transform.position;
					effect.SetActiveRecursively(true);								
				}
				ResetProjectile();
			}
			else //whatever else we hit
			{
				GameObject effect = GameObjectPools.instance.CreateEffect(hitEffect.name);
				if(effect != null)
				{
					effect.transform.position = transform.position;
					effect.SetActiveRecursively(true);								
				}
				ResetProjectile();	
			}
		}
		
		public void ResetProjectile()
		{
			speed = speedCopy;
			multiplier = multiplierCopy;
			Direction = Vector3.zero;
			// Velocities are zeroed so a reused pooled shot does not carry over old motion.
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			// The shot is lifted 100 units up, out of play, before it is deactivated.
			transform.position += new Vector3(0,100,0);
			transform.rotation = originalRotation;
			// A layer-21 shot that never collided reports a miss, unless multiplier earning is
			// already off. This check must come before Hit is cleared below.
			if(!Hit && gameObject.layer == 21 && PlayerManager.Stats.PlayerCanEarnMultiplier) //Player Torpedo and didn't hit anything from firing
			{
				PlayerManager.Stats.TorpedoResult(false);
			}
			Hit = false;
			DirectionSet = false;
			// Deactivation triggers OnDisable, which stops every coroutine on this shot.
			gameObject.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// The default does nothing, and subclasses supply the movement.
		/// </summary>
		public virtual void UpdateProjectile()
		{
		}
		
		void OnDisable()
		{
			StopAllCoroutines();
		}
}
