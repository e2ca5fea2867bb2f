using UnityEngine;

public class RockObstacle : MonoBehaviour
{
	// name of rock explosion
	public string explosionName = "CharacterExplosion";
	
	// check to see what collided w us
	void OnTriggerEnter (Collider other)
	{
		// if player hit damage him
		if(other.gameObject.layer == 8)
		{
			GameManager.PlayerCharacter.Damage(1,-1);
		}
		// if projectile hit destroy projectile
		else
		{
			// The root is used so that a hit on a child collider of a projectile still finds its
			// Projectile component.
			Projectile projectile = other.transform.root.gameObject.GetComponent<Projectile>();
			if(projectile != null)
			{
				GameObject effect = GameObjectPools.instance.CreateEffect (explosionName);
				if(effect!= null)
				{
					effect.transform.position = other.transform.position;
					effect.SetActiveRecursively(true);
				}
				// The projectile is reset even when the pool returns no effect.
				projectile.ResetProjectile();		
			}
		}
			
	}		
	

}
