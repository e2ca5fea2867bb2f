using UnityEngine;

/// <summary>
/// An acceleration-mode force projectile with Multiplier 100 that flies along its own forward axis
/// when no direction was given.
/// </summary>
public class Ring : Projectile {
	
		void OnEnable()
		{
			// ResetProjectile zeroes Direction, so a reused ring falls back to forward unless a
			// spawner sets a direction first.
			if(Direction == Vector3.zero)
			{
				Direction = transform.forward;
			}
			Multiplier = 100;
			if(GameObjectPools.DoneLoading)
			{
				StartCoroutine(ProjectileRendered());
			}
		}
		
		public override void UpdateProjectile()
		{
			rigidbody.AddForce((Time.deltaTime * (Speed * Multiplier)) * direction, ForceMode.Acceleration);
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
