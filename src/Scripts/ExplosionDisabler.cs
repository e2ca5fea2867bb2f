/*
 * Each time the explosion is enabled it restarts particle emission, can push nearby rigidbodies,
 * and after timeToLive deactivates the whole object so it can be enabled again.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDisabler : MonoBehaviour 
{
	public float timeToLive;
	public ParticleSystem myParticleSystem;
	public bool pushRigidbodies;

	void OnEnable()
	{
		if(myParticleSystem != null)
		{
			myParticleSystem.enableEmission = true;
		}

		if(pushRigidbodies)
		{
			StartCoroutine(CreateExplosiveForce());
		}

		StartCoroutine(DisableGameObject());
	}

	IEnumerator DisableGameObject()
	{
		yield return new WaitForSeconds(timeToLive);
		gameObject.SetActiveRecursively(false);
	}

	IEnumerator CreateExplosiveForce()
	{
		float radius = 5.0f;
		float power = 40.0f;

		Vector3 explosionPosition = transform.position;

		// Radius 5, impulse 40 and upward modifier 1; only layer 9 hits whose root has a rigidbody
		// are pushed, once per collider found.
		Collider[] colliders = Physics.OverlapSphere(explosionPosition, radius);

		foreach (Collider hit in colliders) 
		{
			if(hit.gameObject.layer == 9 && hit.transform.root.rigidbody)
			{
				hit.transform.root.rigidbody.AddExplosionForce(power, explosionPosition, radius, 1.0f, ForceMode.Impulse);
			}
		}

		yield return null;
	}
}
