using UnityEngine;
using System.Collections;

/// <summary>
/// A mine that swings around a pivot below and ahead of the player while spinning on its own up
/// axis. Fixed drags lower both speeds on each update until the swing stops. While active, a light
/// toggles every timeBetweenLightBlinks, and a collision plays the explosion clip before the shared
/// collision handling.
/// </summary>
public class MineShot : Projectile {
		
		public Vector3 pivotPoint;
		public bool isPivotPointSet;
		public float speedDrag;
		public float rotationDrag;
		public Light mineLight;
		public float timeBetweenLightBlinks;
		public AudioClip mineExplosionSoundEffect;
		public float rotationSpeed = 30;
		
	void OnEnable()
		{
			// This is set before the loading check, so every reuse starts spinning from 30 again.
			rotationSpeed = 30;
			if(GameObjectPools.DoneLoading)
			{
				pivotPoint = GameManager.PlayerTransform.position + new Vector3(0,-20,2);
				isPivotPointSet = true;
				StartCoroutine(ProjectileRendered());
				StartCoroutine(FlashMine());
			}
		}
		
		public override void UpdateProjectile()
		{
			// The step uses speed before drag is applied. Drags are subtracted once per update and
			// are not scaled by deltaTime; for example, speed 30 with speedDrag 0.5 reaches 0
			// after 60 updates.
			float rotateAmount = speed * Time.deltaTime;
			if(speed > 0)
			{
 				speed -= speedDrag;
			}
			if(rotationSpeed > 0)
			{
				rotationSpeed -= rotationDrag;
			}
 			// Once speed reaches 0 or below, neither rotation runs, even if rotationSpeed is still
 			// positive.
 			if(isPivotPointSet && speed > 0)
 			{
				gameObject.transform.RotateAround(pivotPoint, Vector3.right, rotateAmount);
 				gameObject.transform.RotateAroundLocal(Vector3.up, rotationSpeed * Time.deltaTime);
			}
		}
		
		void ResetMine()
		{
			rotationSpeed = 30;
			pivotPoint = Vector3.zero;
			isPivotPointSet = false;
		}
		
		void OnCollisionEnter(Collision other)
		{
			audio.PlayOneShot(mineExplosionSoundEffect);
			ProjectileCollision(other);	
		}
		
		IEnumerator FlashMine()
		{
			while(gameObject.active)
			{	
				// The wait comes first, so the first toggle happens one interval after enable.
				yield return new WaitForSeconds(timeBetweenLightBlinks);
				mineLight.enabled = !mineLight.enabled;
			}	
		}
}
