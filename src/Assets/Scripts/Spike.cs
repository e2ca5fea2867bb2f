using UnityEngine;

/// <summary>
/// A shot that defaults to its backward axis when no direction is given, faces its travel
/// direction, and moves by position steps and force at Multiplier 50.
/// </summary>
public class Spike : Projectile {
	
		void OnEnable()
		{
			if(Direction == Vector3.zero)
			{
				Direction = transform.forward * -1;
			}
			Multiplier = 50;
			// LookRotation runs before the loading check, on whatever Direction holds at that
			// point.
			MyTransform.rotation = Quaternion.LookRotation(Direction);
			if(GameObjectPools.DoneLoading)
			{
				StartCoroutine(ProjectileRendered());
			}
		}
		
		public override void UpdateProjectile()
		{
			MyTransform.position +=	(Time.deltaTime * speed * direction);
			rigidbody.AddForce((Time.deltaTime * (Speed * Multiplier)) * direction);	
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
