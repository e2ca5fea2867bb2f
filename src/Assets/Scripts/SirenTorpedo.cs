using UnityEngine;

/// <summary>
/// A torpedo that accelerates along Direction. When it comes within
/// distanceFromPlayerBeforeExplosion of the player along z, it moves its own explosion object to
/// where it is, activates that object and resets itself.
/// </summary>
public class SirenTorpedo : Projectile {
	
		public float distanceFromPlayerBeforeExplosion;
		public GameObject diameterExplosion;
		float distanceFromPlayer;
		
	void Awake()
		{	
			SetReferences();
			speedCopy = speed;
			multiplierCopy = multiplier;
			originalRotation = transform.rotation;
			// Each torpedo clones the explosion prefab once and keeps the inactive copy in place
			// of the prefab reference, so every later explosion reuses that one copy.
			GameObject temp = (GameObject) Instantiate(diameterExplosion);
			temp.SetActiveRecursively(false);
			diameterExplosion = temp;
		}
		
	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				Multiplier = 80;
				StartCoroutine(ProjectileRendered());
			}
		}
	
	
		public override void UpdateProjectile()
		{
			rigidbody.AddForce((Time.deltaTime * (Speed * Multiplier)) * direction, ForceMode.Acceleration);
			// Only the z gap counts, so any sideways offset is ignored.
			distanceFromPlayer = Mathf.Abs(GameManager.PlayerTransform.position.z - MyTransform.position.z);
			if(distanceFromPlayer < distanceFromPlayerBeforeExplosion)
			{
				diameterExplosion.transform.position = MyTransform.position;
				diameterExplosion.SetActiveRecursively(true);
				ResetProjectile();	
			}		
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
}
