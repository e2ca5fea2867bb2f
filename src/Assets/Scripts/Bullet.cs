/*
 * A bullet that moves by direct position steps and by a physics force along Direction, and picks a
 * default heading from its layer when none was preset.
 */
using UnityEngine;

public class Bullet : Projectile {
	
		void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				if(!DirectionSet)
				{
					// Unless a spawner set DirectionSet, layers 21 and 13 fly toward +z and every
					// other layer flies toward −z.
					if(gameObject.layer != 21 && gameObject.layer != 13)
					{
						Direction = Vector3.forward * -1;
					}
					else
					{
						Direction = Vector3.forward;
					}
				}
				Multiplier = 50;
				
				// Only bullets without a parent run the off-screen check.
				if(transform.parent == null)
				{	
					StartCoroutine(ProjectileRendered());
				}
			}	
		}
		
		public override void UpdateProjectile()
		{
			this.MyTransform.position += (Time.deltaTime * speed * direction);
			rigidbody.AddForce((Time.deltaTime * (Speed * Multiplier)) * direction);	
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
