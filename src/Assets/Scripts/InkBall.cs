using UnityEngine;

/// <summary>
/// A force-driven projectile that resets speed to 5 and faces its own backward axis on every
/// enable, before the pool-loading check.
/// </summary>
public class InkBall : Projectile {
	
		void OnEnable()
		{
			// This overwrites the speed that ResetProjectile restored.
			speed = 5;
			direction = transform.forward * -1;
			if(GameObjectPools.DoneLoading)
			{
				StartCoroutine(ProjectileRendered());
			}
		}
		
		public override void UpdateProjectile()
		{
			rigidbody.AddForce((Time.deltaTime * (Speed * Multiplier)) * direction);
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
