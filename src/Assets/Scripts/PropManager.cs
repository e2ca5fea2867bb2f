using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton that pools props, caverns and the two ocean floor tiles, and keeps them for
/// reuse.
/// </summary>
public class PropManager : MonoBehaviour
{
	//	The list of prefab props
	public GameObject[] props;
	private Prop[] aquariumPropContents;

	//	The ocean terrain
	public GameObject oceanFloor;
	private GameObject oceanFloorInstance;
	private Transform oceanFloorTransform;
	private GameObject oceanFloorAttachment;
	private GameObject oceanFloorAttachmentInstance;
	private Transform oceanFloorAttachmentTransform;
	private float oceanFloorWidth;

	//	The distance before the player would touch the next prop
	public float nextPropDistance;
	//	How long to wait before spawning the next prop
	public float timeBetweenPropSpawn;
	//	Tracks the last propt spawned to ensure it doesn't spawn two props of the same index in a row
	private int lastPropIndex;

	//	Store the indeces of the props as they relate to a specific enemy type
	private Dictionary<int, List<int>> enemyBossPropsDictionary;
	private List<int> bossOnePropIndeces;
	private List<int> bossTwoPropIndeces;
	private List<int> bossThreePropIndeces;
	private Dictionary<int, bool> propAlreadyUsed;
	
	//	The number of bosses and props needed to pick an adequate capped amount of prop choices
	public int numberOfBosses;
	public int numberOfPropsPerBoss;
	
	//	The group of cavern instances and their properties
	public GameObject[] caverns;
	private GameObject[] cavernInstances;
	public Vector2 cavernSpawnCorrectionVector;
	
	//	If the player is in a cavern
	private bool playerInCavern;
	
	//	Prevent multiple coroutine calls
	private static bool CavernSpawnStarted;

	private static PropManager mInst = null;
	/// <summary>
	/// Finds an existing manager or creates one on a new persistent object. A created one has no
	/// prefabs assigned.
	/// </summary>
	public static PropManager instance
	{
		get
		{
			if(mInst == null)
			{
				mInst = FindObjectOfType(typeof(PropManager)) as PropManager;
				
				if(mInst == null)
				{
					GameObject go = new GameObject("_PropManager");
					DontDestroyOnLoad(go);
					mInst = go.AddComponent<PropManager>();
				}
			}
			
			return mInst;
		}
	}

	public Prop[] AquariumPropContents
	{
		get { return aquariumPropContents; }
	}

	public bool PlayerInCavern
	{
		get		{return playerInCavern;}
		set		{playerInCavern = value;}
	}
	
	/// <summary>
	/// Runs once, from the first instance's Awake. Each prefab in props is replaced by a
	/// persistent, inactive instance, so later code indexes instances. Indexes are grouped by boss
	/// under keys 0 HammerHead, 1 Siren, 2 Leviathan. Props belonging to no listed boss join no
	/// group.
	/// </summary>
	public void InstantiateProps ()
	{
		//	Initializes two dictionaries, the earlier stores the assembled list of indeces from the ScriptableObject Props
		//	The latter is used to store the indeces of Props that were used during an enemy type 
		propAlreadyUsed = new Dictionary<int, bool>(numberOfPropsPerBoss);
		enemyBossPropsDictionary = new Dictionary<int, List<int>>(numberOfBosses);
		propAlreadyUsed = new Dictionary<int, bool>(numberOfPropsPerBoss);
		bossOnePropIndeces = new List<int>(numberOfPropsPerBoss);
		bossTwoPropIndeces = new List<int>(numberOfPropsPerBoss);
		bossThreePropIndeces = new List<int>(numberOfPropsPerBoss);
		
		//	For each prefab you load, separate them by which boss they belong to, and instantiate all props for loading on game start
		aquariumPropContents = new Prop[props.Length]; 
		
		for(int i = 0; i < props.Length; i++)
		{
			GameObject go = (GameObject)Instantiate(props[i]);
			Prop prop = go.GetComponent<Prop>();
			aquariumPropContents[i] = prop;
			
			DontDestroyOnLoad(go);
			go.SetActiveRecursively(false);
			props[i] = go;
			
			switch(prop.belongsTo)
			{
			case Prop.BossNames.HammerHead:
			{
				bossOnePropIndeces.Add(i);
				break;
			}
			case Prop.BossNames.Siren:
			{
				bossTwoPropIndeces.Add(i);
				break;
			}
			case Prop.BossNames.Leviathan:
			{
				bossThreePropIndeces.Add(i);
				break;
			}
			}
		}

		enemyBossPropsDictionary.Add(0, bossOnePropIndeces);
		enemyBossPropsDictionary.Add(1, bossTwoPropIndeces);
		enemyBossPropsDictionary.Add(2, bossThreePropIndeces);
	}
	
	/// <summary>
	/// Called for each game. Caverns and floor tiles are not marked persistent, so they are built
	/// anew every time.
	/// </summary>
	public void InstantiateGameProps ()
	{
		//	Reset the cavern state so that playing again starts clean
		playerInCavern = false;
		cavernInstances = null;
		cavernInstances = new GameObject[caverns.Length];
		
		//	Iterate through  all cavern prefabs and assign to an instance for reuse
		for(int i = 0; i < caverns.Length; i++)
		{
			GameObject go = (GameObject)Instantiate(caverns[i]);
			go.SetActiveRecursively(false);
			cavernInstances[i] = go;
		}

		//	Create two copies of the ocean floor that alternate as the player moves forward
		oceanFloorInstance = (GameObject)Instantiate(oceanFloor);
		oceanFloorTransform = oceanFloorInstance.transform;
		oceanFloorInstance.active = false;

		oceanFloorAttachmentInstance = (GameObject)Instantiate(oceanFloor);
		oceanFloorAttachmentTransform = oceanFloorAttachmentInstance.transform;
		oceanFloorAttachmentInstance.active = false;

		// World width of one tile. For example, scale 2 with a heightmap size of 100 gives 200.
		oceanFloorWidth = oceanFloorInstance.transform.localScale.x * oceanFloorInstance.GetComponent<HeightmapGenerator>().size.x;
	}
	
	/// <summary>
	/// The first prop goes half the usual spacing ahead, so it arrives before the timed spawns
	/// begin.
	/// </summary>
	public void CreateInitialProps ()
	{
		oceanFloorInstance.active = true;

		Vector3 posOfPlayer = GameManager.PlayerTransform.position;
		
		//	Set some props already heading towards the player, generate an index based on the type of boss battle
		int index = GenerateRandomIndexBasedOnBoss(EnemySpawnManager.Instance.NextBossIndex());
		GameObject newGo = props[index];
		newGo.transform.position = new Vector3(newGo.transform.position.x, newGo.transform.position.y, posOfPlayer.z + (nextPropDistance / 2.0f));
		newGo.SetActiveRecursively(true);
		lastPropIndex = index;
		
		StartCoroutine(SpawnProp());
	
		if(!TutorialManager.Instance.FirstTimePlaying && !PlayerManager.Settings.playTutorial)
		{
			StartCoroutine(SpawnCaverns());
		}
	
		StartCoroutine(CheckPlayerDistanceFromTerrain());
	}
	
	/// <summary>
	/// Stops once the player dies or a boss fight starts. The state is checked again after the
	/// wait, since either can change during it. RestartPropSpawns starts it again.
	/// </summary>
	private IEnumerator SpawnProp ()
	{
		while(!GameManager.PlayerCharacter.isDead && !EnemySpawnManager.Instance.FightingBoss)
		{
			//	Wait for a certain amount of time, then spawn the next prop set thaat distance in front of the player
			yield return new WaitForSeconds(timeBetweenPropSpawn);
			
			if(!GameManager.PlayerCharacter.isDead && !EnemySpawnManager.Instance.FightingBoss)
			{
				int newPropIndex = Random.Range(0, props.Length);
				
				//	Make sure we didn't get the last prop chosen or a prop that is still spawned
				while(newPropIndex == lastPropIndex || props[newPropIndex].active)
				{
					newPropIndex = Random.Range(0, props.Length);
				}
				
				GameObject go = props[newPropIndex];
				go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, GameManager.PlayerTransform.position.z + nextPropDistance);
				go.SetActiveRecursively(true);
				
				lastPropIndex = newPropIndex;
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// StopAllCoroutines also stops a pending ReEnableCavernSpawn, so the flag is cleared here by
	/// hand.
	/// </summary>
	public void RestartPropSpawns ()
	{
		CavernSpawnStarted = false;
		StopAllCoroutines();
		StartCoroutine(SpawnProp());
		StartCoroutine(SpawnCaverns());
		StartCoroutine(CheckPlayerDistanceFromTerrain());
	}
	
	public void RestartCavernSpawn ()
	{
		StartCoroutine(SpawnCaverns());
	}

	/// <summary>
	/// Waits half the boss interval first. The static flag lets only one spawn run proceed; a call
	/// that finds it set ends without spawning. The flag is cleared 5s after a cavern appears.
	/// </summary>
	private IEnumerator SpawnCaverns ()
	{
		yield return new WaitForSeconds(EnemySpawnManager.Instance.timeBetweenBossBattle / 2.0f);
	
		if(!CavernSpawnStarted)
		{
			CavernSpawnStarted = true;
		
			while(EnemySpawnManager.Instance.SwarmIncoming)
			{
				//	Wait for the swarm to attack, then start the cavern spawn logic
				yield return new WaitForSeconds(1.0f);
			}

			if(!GameManager.PlayerCharacter.isDead && !EnemySpawnManager.Instance.FightingBoss && !PlayerManager.Settings.playTutorial && !TutorialManager.Instance.FirstTimePlaying)
			{
				PlayerInCavern = true;
				GameManager.PlayerInBonusZone = true;
				
				int random = Random.Range(0, caverns.Length);
				GameObject go = cavernInstances[random];
				// Placed 75 units ahead of the player, with x and y taken from the correction
				// vector.
				go.transform.position = new Vector3(cavernSpawnCorrectionVector.x, cavernSpawnCorrectionVector.y, GameManager.PlayerTransform.position.z + 75);
				go.SetActiveRecursively(true);
				
				//		Used to avoid multiple coroutines contributing to the same loops
				StartCoroutine(ReEnableCavernSpawn());
			}
		}
	}

	private IEnumerator ReEnableCavernSpawn ()
	{
		yield return new WaitForSeconds(5.0f);
		CavernSpawnStarted = false;
	}

	/// <summary>
	/// Leapfrogs the two floor tiles. Example, width 200: once the player is 140 past the active
	/// tile's origin (0.7), the other tile is placed 185 ahead, overlapping by 15. At 300 past
	/// (1.5) the old tile is hidden, and the tiles swap roles on later checks.
	/// </summary>
	private IEnumerator CheckPlayerDistanceFromTerrain ()
	{
		while(gameObject.active)
		{
			yield return new WaitForSeconds(5.0f);

			if(oceanFloorInstance.active)
			{
				float percentage = (GameManager.PlayerTransform.position.z - oceanFloorTransform.position.z) / oceanFloorWidth;
				
				if(percentage >= 0.7f)
				{
					oceanFloorAttachmentTransform.position = oceanFloorTransform.position + new Vector3(0, 0, oceanFloorWidth - 15);
					oceanFloorAttachmentInstance.active = true;

					if(percentage >= 1.5f)
					{
						oceanFloorInstance.active = false;
					}
				}
			}
			else if(oceanFloorAttachmentInstance.active)
			{
				float percentage = (GameManager.PlayerTransform.position.z - oceanFloorAttachmentTransform.position.z) / oceanFloorWidth;
				
				if(percentage >= 0.7f)
				{
					oceanFloorTransform.position = oceanFloorAttachmentTransform.position + new Vector3(0, 0, oceanFloorWidth - 15);
					oceanFloorInstance.active = true;

					if(percentage >= 1.5f)
					{
						oceanFloorAttachmentInstance.active = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks a prop from the boss's group that has not been used since the last NextBossIndex, and
	/// marks it used. Returns -1 for an unknown boss.
	/// </summary>
	private int GenerateRandomIndexBasedOnBoss (int bossIndex)
	{
		List<int> possibleIndeces;

		if(enemyBossPropsDictionary.TryGetValue(bossIndex, out possibleIndeces))
		{
			int newIndexProp = possibleIndeces[Random.Range(0, possibleIndeces.Count)];
	
			while(propAlreadyUsed.ContainsKey(newIndexProp))
			{
				//	If the prop has already been used, generate a differnet index
				newIndexProp = possibleIndeces[Random.Range(0, possibleIndeces.Count)];
			}
		
			//	Add this prop ID index to list of used props to avoid duplicating
			propAlreadyUsed[newIndexProp] = true;
		
			return newIndexProp;
		}

		return -1;
	}

	//	Clear the dictionary if we are guaranteed to have a different set of props for each boss (use when appropriate only)
	public void NextBossIndex ()
	{
		propAlreadyUsed.Clear();
	}
	
	private void Awake ()
	{
		// The first instance persists and builds the prop pool. Duplicates from reloaded scenes
		// destroy themselves.
		if(mInst == null)
		{
			mInst = this;
			DontDestroyOnLoad(this.gameObject);
			InstantiateProps();
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	private void OnEnable ()
	{
		if(mInst == null)
		{
			mInst = this;
		}
	}
	
	private void OnDestroy ()
	{
		if(mInst == this)
		{
			mInst = null;
		}
	}
}
