using UnityEngine;

/// <summary>
/// An acceleration-force projectile with Multiplier 80. When isModel is set, it turns to face
/// Direction on each enable.
/// </summary>
public class Torpedo : Projectile {
	
		public bool isModel;
		
	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				Multiplier = 80;
				if(isModel)
				{
					// Direction must already be set by the spawner before the shot is enabled.
					MyTransform.rotation = Quaternion.LookRotation(Direction);
				}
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
