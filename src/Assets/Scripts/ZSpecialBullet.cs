using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A bullet that flies for timeBeforeSpread seconds, then spawns one pooled projectile per stored
/// direction, one unit out from its position, and resets itself. The four spread angles are drawn
/// once in Awake, so a pooled instance reuses the same spread on every launch. Its own Awake and
/// OnEnable run instead of Bullet's, so the layer-based default heading does not apply here.
/// </summary>
public class ZSpecialBullet : Bullet {

	public float timeBeforeSpread = 0.6f;
	public string spreadProjectileName;
	public string explosionName;
	List<Vector3> directions;
	
		
	void Awake()
		{	
			SetReferences();
			speedCopy = speed;
			multiplierCopy = multiplier;
			originalRotation = transform.rotation;
			directions = new List<Vector3>();
			// The bands give two tilts of about 45 degrees, one downward and one upward, plus two
			// near +z. For example, 315 gives about (0, −0.53, 0.53), and 0 gives (0, 0, 0.75).
			AddDirections(Random.Range(315,330));
			AddDirections(Random.Range(-315,-330));			
			AddDirections(Random.Range(0,15));
			AddDirections(Random.Range(0,-15));
		}
		
	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				Multiplier = 80;
				StartCoroutine(ProjectileRendered());
				StartCoroutine(SpreadShot());
			}
			
		}
	
	public override void UpdateProjectile()
		{
			MyTransform.position +=	(Time.deltaTime * speed * direction);
			rigidbody.AddForce((Time.deltaTime * (Speed * Multiplier)) * direction);
		}
		
		IEnumerator SpreadShot()
		{
			yield return new WaitForSeconds(timeBeforeSpread);
			foreach (Vector3 dir in directions)
			{
				GameObject go = GameObjectPools.instance.CreateProjectile(spreadProjectileName);
				if(go != null)
				{
					Projectile p = go.GetComponent<Projectile>();
					float distance = 1.0f;
					p.Direction = dir;
					// The flag lets a Bullet-type child keep this direction instead of taking its
					// layer default.
					p.DirectionSet = true;
					
					go.transform.position = transform.position + distance * dir;
		
					go.SetActiveRecursively(true);
					ProjectileManager.Projectiles.Add(p);
				}
			}
			// The parent is removed once its children are launched. If it was reset sooner,
			// OnDisable has already stopped this coroutine.
			ResetProjectile();
		}
	
		public void AddDirections(int degrees)
		{
			Vector3 direction;
			direction = new Vector3();
			// The angle becomes a y-z vector (sin, cos), scaled to length 0.75.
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
}
