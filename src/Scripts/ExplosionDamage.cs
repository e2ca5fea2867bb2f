/*
 * Enables the explosion's trigger for timeCanCollide seconds after each enable; while enabled it
 * deals 1 damage to the player for layer 8 hits or to a Character for layer 9 hits, as the two
 * flags allow.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDamage : MonoBehaviour 
{	
	public float timeCanCollide;
	public int creatorID;

	public bool damagePlayer;
	public bool damageEnemies;

	void OnEnable()
	{
		collider.enabled = true;
		StartCoroutine(DisableExplosionCollider());
	}

	IEnumerator DisableExplosionCollider()
	{
		yield return new WaitForSeconds(timeCanCollide);
		collider.enabled = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			if(damagePlayer)
			{
				GameManager.PlayerCharacter.Damage(1, creatorID);
			}
		}
		else if(other.gameObject.layer == 9)
		{
			if(damageEnemies)
			{
				Character otherCharacter = other.gameObject.GetComponent<Character>();

				if(otherCharacter == null)
				{
					// Colliders on child objects fall back to the Character on their root.
					otherCharacter = other.gameObject.transform.root.GetComponent<Character>();
				}

				if(otherCharacter != null)
				{
					otherCharacter.Damage(1, 8);
				}
			}
		}

	}

}
