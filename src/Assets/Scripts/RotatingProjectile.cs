using UnityEngine;

/// <summary>
/// A shot moved by position steps and by force along Direction at Multiplier 50, spinning around
/// its local x axis at rotationSpeed per second.
/// </summary>
public class RotatingProjectile : Projectile {
	
		public float rotationSpeed;
		
	void OnEnable()
		{
			// The rotation is restored before the loading test, so it applies even while the pools
			// are being set up.
			MyTransform.rotation = originalRotation;
			if(GameObjectPools.DoneLoading)
			{
				Multiplier = 50;
				StartCoroutine(ProjectileRendered());
			}
		}
		
		public override void UpdateProjectile()
		{
			transform.position += (Time.deltaTime * speed * direction);
			rigidbody.AddForce((Time.deltaTime * (Speed * Multiplier)) * direction);
			transform.RotateAroundLocal(Vector3.right, rotationSpeed * Time.deltaTime);
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
