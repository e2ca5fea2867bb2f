using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileManager : MonoBehaviour
{
	/// <summary>
	/// Recreated in each Awake, so a new scene starts with an empty list.
	/// </summary>
	public static List<Projectile> Projectiles;
	
	private void Awake ()
	{
		Projectiles = new List<Projectile>();
		StartCoroutine(UpdateShots());
	}

	private IEnumerator UpdateShots ()
	{
		for(; ; )
		{
			for(int i = 0; i < Projectiles.Count; i++)
			{
				//	If the projectile hasn't been disabled, continue updating
				if(Projectiles[i].gameObject.active)
				{
					Projectiles[i].UpdateProjectile();
				}
				//	Remove the projectile if it has been disabled
				else
				{
					// Step back after removing, so the element that shifted into slot i is not
					// skipped.
					Projectiles.RemoveAt(i);
					i--;
				}
			}
			
			yield return null;
		}
	}
}
