/*
 * A projectile that arcs around a pivot fixed at activation, 20 units below and 2 ahead of the
 * player, while a small +z force is added on each update.
 */
using UnityEngine;

public class Harpoon : Projectile {
	
		public Vector3 pivotPoint;
		public bool isPivotPointSet;
		
	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				pivotPoint = GameManager.PlayerTransform.position + new Vector3(0,-20,2);
				isPivotPointSet = true;
				StartCoroutine(ProjectileRendered());
			}
		}
		
		public override void UpdateProjectile()
		{
			// The rotation is 50 per second of rotateAmount around the world x axis through the
			// pivot.
			float rotateAmount = 50 * Time.deltaTime;
 			if(isPivotPointSet)
 			{
				gameObject.transform.RotateAround(pivotPoint, Vector3.right, rotateAmount);
 				rigidbody.AddForce(Vector3.forward);
			}
		}
		
		void ResetHarpoon()
		{
			// Clearing the pivot flag stops the rotation in UpdateProjectile.
			pivotPoint = Vector3.zero;
			isPivotPointSet = false;
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
