/*
 * Makes a fixed number of inactive copies of each listed prefab in Awake, then hands them out by
 * prefab name during play instead of instantiating them then. Each category has a dictionary from
 * prefab name to its list of copies, and the shells have a single list. A copy counts as free
 * while it is inactive, so the caller takes a copy by activating it and gives it back by
 * deactivating it. Calling a Create method twice without activating the result returns the same
 * copy. The static instance and DoneLoading let other scripts reach the pools and tell whether the
 * copies exist yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPools : MonoBehaviour
{
	//	A prefab and how many copies of it the pool holds
	[System.Serializable]
	public class PooledPrefab
	{
		public GameObject prefab;
		public int copies = 1;
	}
	
	/// <summary>
	/// Set in Awake, so it is null for any script that reads it before this object has awoken.
	/// </summary>
	public static GameObjectPools instance;
	/// <summary>
	/// This flag is static, so it is not tied to one scene object: it turns true at the end of
	/// Awake and false again in OnDestroy.
	/// </summary>
	public static bool DoneLoading;
	
	public PooledPrefab[] enemies;
	public PooledPrefab[] projectiles;
	public PooledPrefab[] effects;
	//	Formations in the order of their tiers
	public PooledPrefab[] formations;
	public GameObject shell;
	public int shellCopies;
	
	private Dictionary<string, List<GameObject>> enemyPool;
	private Dictionary<string, List<GameObject>> projectilePool;
	private Dictionary<string, List<GameObject>> effectPool;
	private Dictionary<string, List<GameObject>> formationPool;
	private List<GameObject> shellPool;
	private string[] formationNames;
	
	public string[] FormationNames
	{
		get
		{
			return formationNames;
		}
	}
	
	//	Make every copy while DoneLoading is still false, so the copies don't act in their OnEnable
	private void Awake ()
	{
		instance = this;
		
		enemyPool = CreatePool(enemies);
		projectilePool = CreatePool(projectiles);
		effectPool = CreatePool(effects);
		formationPool = CreatePool(formations);
		shellPool = CreateCopies(shell, shellCopies);
		
		//	Every enemy but the bosses and the support sub can come as a swarm
		EnemySpawnManager.SwarmAvailabilityPerEnemy = new Dictionary<int, string>();
		foreach(PooledPrefab pooledPrefab in enemies)
		{
			Enemy enemy = pooledPrefab.prefab.GetComponent<Enemy>();
			if(enemy != null && !(enemy is Boss) && !(enemy is PlayerSupport))
			{
				// Keyed by CharacterNumber, so a later prefab with the same number replaces the
				// earlier prefab's name.
				EnemySpawnManager.SwarmAvailabilityPerEnemy[enemy.CharacterNumber] = pooledPrefab.prefab.name;
			}
		}
		
		formationNames = new string[formations.Length];
		for(int i = 0; i < formations.Length; i++)
		{
			// Index i keeps the tier order of the formations array, so a tier number can be used
			// to look up the formation name.
			formationNames[i] = formations[i].prefab.name;
		}
		
		DoneLoading = true;
	}
	
	private void OnDestroy ()
	{
		DoneLoading = false;
	}
	
	//	Each gives a free (inactive) copy of the prefab of that name, or null when none is free
	public GameObject CreateEnemy (string enemyName)
	{
		return FindFreeCopy(enemyPool, enemyName);
	}
	
	public GameObject CreateProjectile (string projectileName)
	{
		return FindFreeCopy(projectilePool, projectileName);
	}
	
	public GameObject CreateEffect (string effectName)
	{
		return FindFreeCopy(effectPool, effectName);
	}
	
	public GameObject CreateFormation (string formationName)
	{
		return FindFreeCopy(formationPool, formationName);
	}
	
	public GameObject CreateShell ()
	{
		return FindFreeCopy(shellPool);
	}
	
	private Dictionary<string, List<GameObject>> CreatePool (PooledPrefab[] pooledPrefabs)
	{
		Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>(pooledPrefabs.Length);
		
		foreach(PooledPrefab pooledPrefab in pooledPrefabs)
		{
			// Assigning by name means that two prefabs with the same name in one category leave
			// only the last one's copies reachable.
			pool[pooledPrefab.prefab.name] = CreateCopies(pooledPrefab.prefab, pooledPrefab.copies);
		}
		
		return pool;
	}
	
	private List<GameObject> CreateCopies (GameObject prefab, int copies)
	{
		List<GameObject> copyList = new List<GameObject>(copies);
		
		for(int i = 0; i < copies; i++)
		{
			GameObject copy = (GameObject)Instantiate(prefab);
			// Deactivating right after Instantiate is what makes the new copy count as free in
			// FindFreeCopy.
			copy.SetActiveRecursively(false);
			copyList.Add(copy);
		}
		
		return copyList;
	}
	
	private GameObject FindFreeCopy (Dictionary<string, List<GameObject>> pool, string prefabName)
	{
		List<GameObject> copyList;
		
		// An unknown name gives null, the same result as having no free copy.
		if(pool.TryGetValue(prefabName, out copyList))
		{
			return FindFreeCopy(copyList);
		}
		
		return null;
	}
	
	private GameObject FindFreeCopy (List<GameObject> copyList)
	{
		// Checks the copies in creation order, so the earliest inactive copy is always handed out
		// first.
		foreach(GameObject copy in copyList)
		{
			if(!copy.active)
			{
				return copy;
			}
		}
		
		return null;
	}
}
