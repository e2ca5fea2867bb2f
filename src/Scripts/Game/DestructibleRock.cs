/*
 * Trigger rock. A layer-8 collider costs the player 1 damage. Any other collider gets a pooled
 * explosion at its position, hides the rock, and resets its root Projectile if it has one.
 */
using UnityEngine;

public class DestructibleRock : MonoBehaviour {
	
	public string explosionName;
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.layer == 8) {
			GameManager.PlayerCharacter.Damage(1, -1);
		} else {
			GameObject explosion = GameObjectPools.instance.CreateEffect(explosionName);
			if(explosion != null) {
				explosion.transform.position = other.transform.position;
				explosion.SetActiveRecursively(true);
			}
			gameObject.active = false;
			Projectile obj = other.transform.root.gameObject.GetComponent<Projectile>();
			if(obj != null) { obj.ResetProjectile(); }
		}
	}
}
