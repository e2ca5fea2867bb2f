using UnityEngine;
using System.Collections;

public class SingleShell : SpawnableObject
{	
	// direction shell moves in
	public Vector3 direction;
	
	// velocity shell moves
	public float velocity;
	
	// how long shell lives
	public float timeToLive;
	
	void Awake()
	{
		SetReferences();
		// Recorded once so that non-particle shells return here on reset.
		MyOriginalPosition = MyTransform.position;
		
		// if not using particle system then get a randomized direction
		if(MyParticleSystem == null)
		{
			// Only shells without a particle system get a random direction; the others keep the
			// inspector value.
			direction = Position.GetRandomDirection(.15f,-100 , 100);
		}
	}
	
	// when colliding with player add shell to player
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			GameManager.PlayerCharacter.AddShells(1);
			ResetShell();
		}
	}

	public virtual void ResetShell(){
		// un-activate shell
		if(MyTransform.parent == null)
		{
			direction = Vector3.zero;
		}
		
		// Deactivating stops MoveShell and the timer through OnDisable.
		gameObject.active = false;
		
		// if on screen put it back off screen
		// if preset shells from ecnounter put back to original position
		if(MyParticleSystem != null)
		{
			// Particle shells are parked 100 units up rather than moved back.
			MyTransform.position+=Vector3.up * 100;
		}
		else
		{
			MyTransform.position = MyOriginalPosition;
		}
		
	}
	
	// resets sheel if not picked up after certain amount of time
	System.Collections.IEnumerator TimedShellDestroy()
	{
		yield return new WaitForSeconds (timeToLive);
		if(MyParticleSystem != null)
		{
		// Emission stops before the reset moves the shell away.
		MyParticleSystem.enableEmission = false;
		}
		ResetShell();
	}
	
	void OnEnable()
	{
		// make sure no doubles running
		StopAllCoroutines();
		
		// Until the pools finish loading, enabling starts nothing, so shells activated during
		// setup stay still.
		if(GameObjectPools.DoneLoading)
		{
			if(MyParticleSystem != null)
			{
				MyParticleSystem.enableEmission = true;
			}
				StartCoroutine (MoveShell());
				StartCoroutine(TimedShellDestroy());
		}
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}
	
	// move shell
	public IEnumerator MoveShell()
	{
		while(gameObject.active)
		{
			// move using the set direction vector (standard shell movement)
			// unless shells move towards the player, then use a seek func.
			if(!GameManager.MoveShellsTowardsPlayer)
			{
			MyTransform.position += direction * velocity * Time.deltaTime; 
			}else{
				// The seek step is divided by 7.5 each frame instead of using direction and
				// deltaTime.
				MyTransform.position += Position.ShellSeek(MyTransform.position, velocity) / 7.5f;
			}
			yield return null;
		}
	}
}
