/*
 * Turns a spawned object off after timeToLive seconds. When useDistance is set, it instead turns
 * off once the player is more than distanceFromPlayer ahead on z, checked every
 * timeBetweenDistanceCheck seconds. OnEnable restarts the chosen coroutine each time the object is
 * reused.
 */
using UnityEngine;
using System.Collections;

public class ObjectDisabler : SpawnableObject
{
	public float timeToLive;
	public float distanceFromPlayer;
	public bool useDistance;
	public int timeBetweenDistanceCheck;
	public bool resetDuringBossFight;
	
	private void Awake ()
	{
		SetReferences();
	}

	private void OnEnable ()
	{
		if(useDistance)
		{
			StartCoroutine(DisablePlayerPassedObject());
		}
		else
		{
			StartCoroutine(DisableObject());
		}
	}

	private IEnumerator DisableObject ()
	{
		yield return new WaitForSeconds(timeToLive);
		gameObject.active = false;
	}

	private IEnumerator DisablePlayerPassedObject ()
	{
		while(gameObject.active)
		{
			yield return new WaitForSeconds((float)timeBetweenDistanceCheck);
		
			if(GameManager.PlayerTransform.position.z - MyTransform.position.z > distanceFromPlayer)
			{
				gameObject.SetActiveRecursively(false);
			}

			// Flagged objects also turn off whenever a boss fight is running.
			if(resetDuringBossFight)
			{
				if(EnemySpawnManager.Instance.FightingBoss)
				{
					gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
}
