using UnityEngine;

/// <summary>
/// Seeks enemies. On activation it aims at a tagged enemy that is alive and ahead in z. On each
/// update it picks a new target if needed and steps toward it by Speed·deltaTime through
/// Position.SeekToPosition. Once within minimumDistanceFromTarget in z it deals damage, shows the
/// effect and resets. With no valid target it flies straight along +z.
/// </summary>
public class HomingShot : Projectile {
	
		private GameObject target;
		private Vector3 facing;
		/// <summary>
		/// This aims half a unit above the target's position.
		/// </summary>
		private Vector3 correctionVector = Vector3.up * 0.5f;
		public float minimumDistanceFromTarget = 0.1f;

	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{ 
				target = GameObject.FindGameObjectWithTag("Enemy");
				// FindGameObjectWithTag returns a single match. If that one fails IsValidTarget,
				// the launch uses no target even when other enemies would qualify.
				if(!IsValidTarget())
				{ 	
					target = null;
				}
				if(target != null && target.active && target.transform.position.z >= MyTransform.position.z)
				{
					Direction = target.transform.position - MyTransform.position;
				}
				else
				{
					Direction = Vector3.forward;
				}	
				// Only a normalized copy feeds the rotation, so Direction keeps its full length.
				Vector3 myDirectionClone = Direction;
				myDirectionClone.Normalize();
				
				MyTransform.rotation = Quaternion.LookRotation(myDirectionClone);
				
				Multiplier = 80;
				StartCoroutine(ProjectileRendered());
			}
		}
	
	public override void UpdateProjectile()
		{
			if(target == null || !target.active)
			{
				//	The first enemy alive and ahead, past any that is not
				foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
				{
					target = enemy;
					if(IsValidTarget())
					{
						break;
					}
				}
				// If no enemy passes, the loop leaves the last one checked in target, so it is
				// tested again here and cleared.
				if(!IsValidTarget())
				{
					target = null;
				}
			}
			if(target != null)
			{	
				facing = Position.SeekToPosition(MyTransform.position, target.transform.position + correctionVector, Speed * Time.deltaTime);
			}
			else
			{
 				facing = Vector3.forward * (Speed * Time.deltaTime);
			}
			
			// Only the z gap is compared, so an enemy off to one side counts as reached, and so
			// does one the shot has already passed, where the gap is negative.
			if(target != null && target.transform.position.z - MyTransform.position.z <= minimumDistanceFromTarget)
			{
				Character tempChar = target.gameObject.GetComponent<Character>();
				if(tempChar == null)
				{
					// For hits on child parts, this falls back to the Character on the root
					// object.
					tempChar = target.gameObject.transform.root.GetComponent<Character>();
				}
				if(tempChar != null)
				{
					tempChar.Damage(damageDealt,this.ShooterId);
				}
				GameObject effect = GameObjectPools.instance.CreateEffect(hitEffect.name);
				if(effect != null)
				{
					effect.transform.position = transform.position;
					effect.SetActiveRecursively(true);								
				}
				ResetProjectile();
			}
			
			MyTransform.position += facing;
			MyTransform.rotation= Quaternion.LookRotation(facing);	
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
			// Resetting here means a homing shot is removed even on reflective layers, where
			// ProjectileCollision alone would keep it alive.
			ResetProjectile();
		}
		
		bool IsValidTarget()
		{
			if(target != null)
			{
				Character temp = target.GetComponent<Character>();
				if(temp == null)
				{
					return false;
				}
				// A valid target has a Character on the object itself, with no root fallback. It
				// is not dead, it is active, and it is strictly ahead in z.
				return (!temp.isDead && target.active && target.transform.position.z > MyTransform.position.z);		
			}
			return false;
		}
	
}
