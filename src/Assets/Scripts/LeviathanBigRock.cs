using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A boulder that rotates around pivotPoint while isPivotPointSet is true. Once it comes within
/// distanceFromPlayer of the player, it bursts into three pooled small rocks and resets itself. Its
/// Awake repeats the base Projectile setup, because Unity calls only this class's Awake, and then
/// creates the direction list.
/// </summary>
public class LeviathanBigRock : Projectile {
	
		public Vector3 pivotPoint;
		public bool isPivotPointSet;
		public string smallRockObjectName;
		public float distanceFromPlayer;
		List<Vector3> directions;
		
	void Awake()
		{	
			SetReferences();
			speedCopy = speed;
			multiplierCopy = multiplier;
			originalRotation = transform.rotation;
			directions = new List<Vector3>();
		}
		
		public override void UpdateProjectile()
		{
			float rotateAmount = 50 * Time.deltaTime;
 			if(isPivotPointSet)
 			{
				// It rotates 50 per second around the negative world x axis through the pivot and
				// is pushed toward −z.
				gameObject.transform.RotateAround(pivotPoint, Vector3.right * -1, rotateAmount);
 				MyRigidbody.AddForce(Vector3.forward * -1);
			}
			
			// Squared lengths are compared, so no square root is taken. For example,
			// distanceFromPlayer 5 triggers when the squared gap drops below 25.
			if(((GameManager.PlayerTransform.position - MyTransform.position).sqrMagnitude) < (distanceFromPlayer * distanceFromPlayer))
			{
				CreateSmallRocks();
				ResetProjectile();
			}
		}
		
		void ResetRock()
		{
			pivotPoint = Vector3.zero;
			isPivotPointSet = false;
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
		
		public void AddDirections(int degrees)
		{
			Vector3 direction;
			direction = new Vector3();
			// The angle becomes a y-z vector (sin, cos), which is then scaled to length 0.75. For
			// example, −180 gives about (0, 0, −0.75), and −90 gives (0, −0.75, 0).
			float angle = degrees * Mathf.Deg2Rad;      
   			direction.y = Mathf.Sin(angle);   
   			direction.z = Mathf.Cos(angle);
   			 
   			if(direction.magnitude > 1)
   			{		
	   			direction = direction.normalized;					
   			}

   			direction.x = 0;
   			direction = direction *.75f;
			
   			directions.Add(direction);
		}
	
		public void CreateSmallRocks()
		{
			directions.Clear();
			// One angle is drawn from each of three neighbouring 30-degree bands, and new angles
			// are drawn on every burst.
			AddDirections(Random.Range(-180,-210));
			AddDirections(Random.Range(-150,-180));
			AddDirections(Random.Range(-120,-150));

			foreach (Vector3 dir in directions)
			{
				GameObject go = GameObjectPools.instance.CreateProjectile(smallRockObjectName);
				if(go != null)
				{
					Projectile p = go.GetComponent<Projectile>();
					float distance = 1.0f;
					p.Direction = dir;

					// Each small rock starts 1 unit along its 0.75-long direction vector, which is
					// 0.75 units out.
					go.transform.position = MyTransform.position + distance * dir;
					// This sets layer 14 whatever the pooled prefab's own layer was.
					go.layer = 14; //Enemy
		
					go.SetActiveRecursively(true);
					ProjectileManager.Projectiles.Add(p);
				}
			}
		}		
}
