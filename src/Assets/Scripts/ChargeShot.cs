/*
 * A straight +z shot that is moved purely by position, ignoring Multiplier.
 */
using UnityEngine;

public class ChargeShot : Projectile {
	
		public float shotOffset;
		
	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				Direction = Vector3.forward;
				// The offset is added to the current position, so it adds to wherever the spawner
				// placed the shot.
				transform.position += new Vector3(0, 0, shotOffset);
				StartCoroutine(ProjectileRendered());
			}		
		}
		
		public override void UpdateProjectile()
		{
			transform.position += new Vector3(0.0f, 0.0f, (speed * Time.deltaTime));
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
