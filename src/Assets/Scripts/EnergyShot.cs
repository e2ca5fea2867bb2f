/*
 * A shot that advances along +z at Speed while its height follows a sine wave anchored at the
 * player's secondary shot point.
 */
using UnityEngine;

public class EnergyShot : Projectile {
		
		public float amplitude;
		public float angularFrequency;
		public float startTime;
		public float startPositionY;
		
	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				if(Direction == Vector3.zero)
				{
					Direction = Vector3.forward;
				}
				// The start time and height are captured on each activation, so every shot's wave
				// begins at phase zero from that height.
				startTime = Time.time;
				startPositionY = GameManager.PlayerCharacter.secondaryShotTransform.position.y;
				StartCoroutine(ProjectileRendered());
			}			
		}
		
		public override void UpdateProjectile()
		{
			transform.position += new Vector3(0, 0, Speed * Time.deltaTime); 
		
			Vector3 temp = transform.position;
			// Height is startPositionY + amplitude·sin(angularFrequency·t). For example, amplitude
			// 2, angularFrequency π and t 0.5 s give startPositionY + 2.
			float sine = startPositionY + amplitude*Mathf.Sin(angularFrequency*(Time.time-startTime));
			transform.position = new Vector3(temp.x, sine, temp.z);
		}
		
		void OnCollisionEnter(Collision other)
		{
			ProjectileCollision(other);	
		}
		
}
