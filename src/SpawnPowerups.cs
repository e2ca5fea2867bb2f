/*
 * Spawns powerups, player rewards, special red shells and shell formations ahead of the player
 * from objects cloned once and then moved and switched on again and again. SetUpPowerups has to
 * run first: it clones every prefab, hides the clones and sums the spawn weights.
 * BeginPowerupSpawns then starts three coroutines that share that state, each waiting on its own
 * timer before it moves one clone into place and activates it. Powerups are picked by weight, and
 * the same one is not picked twice in a row. The spawn position puts the object just past the
 * right screen edge, measured from the player's z.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SpawnPowerups : MonoBehaviour
{
    private const float spawnBuffer = 5f;
    
    public SpawnableObject[] spawnablePowerups;
       
    private List<GameObject> powerupInstances;
    
    public float timeBetweenPowerupSpawns;
    private float timeBetweenPowerupSpawnsCopy; //copy to save inspector value
    
    /// <summary>
    /// Sum of every spawnablePowerups weight, built in SetUpPowerups; GenerateNewPowerupIndex draws
    /// a number in this range.
    /// </summary>
    private float totalWeight;
   
    public GameObject largeShellReward;   //reward for getting a large number of shells
    public GameObject levelThreeUpgrade;  //chance for upgrading the sub to level three instantly
    public int percentageToLevelThreeUpgrade;
    
    public GameObject redShellGameObject;
    public int numberOfSpecialShells;
    public int specialShellSpawnLowerBound;
    
    public int specialShellSpawnUpperBound;
    bool canSpawnSpecialShell = true;
    
    private int specialShellsCollected;
           
    public GameObject[] shellFormations;    //various formations of shells
    public int shellFormationSpawnLowerBound;
    public int shellFormationSpawnUpperBound;
    
    /// <summary>
    /// Index into spawnablePowerups whose clone is placed at a fixed spot instead of at the screen
    /// edge.
    /// </summary>
    public int jellyFishIndex;
    
    /// <summary>
    /// Index spawned last time, so ChoosePowerup can reroll a repeat; -1 means nothing has spawned
    /// yet.
    /// </summary>
    private int lastPowerupIndex = -1;
    
    private static SpawnPowerups instance;
    
    //properties
    public List<GameObject> PowerupInstances 
    {
        get
        {
            return powerupInstances;
        }
        set
        {
            powerupInstances = value;
        }
    }
    
    public int SpecialShellsCollected
    {
        get
        {
            return specialShellsCollected;
        }
        set
        {
            specialShellsCollected = value;
        }
    }
    
    public bool CanSpawnSpecialShell
    {
        get
        {
            return canSpawnSpecialShell;
        }
        set
        {
            canSpawnSpecialShell = value;
        }
    }
    
    /// <summary>
    /// Looks up the scene object once and caches it; if none exists it logs an error and returns
    /// null.
    /// </summary>
    public static SpawnPowerups Instance
    {
        get
        {
            if (instance == null)
            {
                //find the singleton in the scene
                instance = (SpawnPowerups)GameObject.FindObjectOfType(typeof(SpawnPowerups));
 
                //confirm that there is only instance of the object in the scene and that it is initialized
                if (!instance)
                {
                    Debug.LogError("Could not find an instance of SpawnPowerups");
                }
            }
                
            return instance;
        }
    }
    
    
    /// <summary>
    /// Must run before BeginPowerupSpawns, because powerupInstances and totalWeight are only filled
    /// here. Clone i in powerupInstances matches spawnablePowerups[i], which is what lets a
    /// weighted index pick a clone.
    /// </summary>
    public void SetUpPowerups ()
    {
        timeBetweenPowerupSpawnsCopy = timeBetweenPowerupSpawns;
        
        powerupInstances = new List<GameObject>(spawnablePowerups.Length);
        
        foreach (SpawnableObject spawnable in spawnablePowerups)
        {
            totalWeight += spawnable.spawnWeight;
            
            //powerup instance needs to contain all components that objects in the powerup instance do
            GameObject powerupInstance = (GameObject)Instantiate(spawnable.gameObject);
            // Clones start hidden; ChoosePowerup activates them when they spawn.
            powerupInstance.SetActiveRecursively(false);
            
            powerupInstances.Add(powerupInstance);
        }
        
        //set up the player shell reward
        GameObject shellRewardInstance = (GameObject)Instantiate(largeShellReward); 
        shellRewardInstance.SetActiveRecursively(false);
        // From here on the field holds the scene clone, not the prefab, so SpawnPlayerReward moves
        // and shows that one object.
        largeShellReward = shellRewardInstance;
        
        //level up upgrade
        GameObject levelUpgradeInstance = (GameObject)Instantiate(levelThreeUpgrade); 
        levelUpgradeInstance.active = false;
        levelThreeUpgrade = levelUpgradeInstance;

        
        //set up the red shell
        GameObject specialShellInstance = (GameObject)Instantiate(redShellGameObject); 
        specialShellInstance.SetActiveRecursively(false);
        redShellGameObject = specialShellInstance;
        
        //set up the shell formations
        for (int i = 0; i < shellFormations.Length; i++)    
        {
            GameObject formationInstance = (GameObject)Instantiate(shellFormations[i]);
            // Each formation clone is raised 100 units above its prefab position before it is
            // hidden; SpawnShellFormation sets its real position later.
            formationInstance.transform.position += Vector3.up * 100;
            formationInstance.SetActiveRecursively(false);
            shellFormations[i] = formationInstance;
        }
    }
    
    /// <summary>
    /// Runs until the player dies. The spawn wait is read again on each pass, so a change to
    /// timeBetweenPowerupSpawns takes effect on the next wait.
    /// </summary>
    private IEnumerator UpdatePowerups()
    {
        while (!GameManager.PlayerCharacter.isDead)
        {
            yield return new WaitForSeconds(timeBetweenPowerupSpawns);
            
            // Spawns only when no boss fight, bonus zone, cavern or tutorial is active and no
            // counted powerup is still alive.
            if(!EnemySpawnManager.Instance.FightingBoss && !GameManager.PlayerInBonusZone && GameManager.PowerupsAlive <= 0 && !GameManager.PlayerCharacter.isDead && !PropManager.instance.PlayerInCavern && !PlayerManager.Settings.playTutorial)
            {
                if (GameManager.PlayerCharacter.Level == 2)
                {
                    // The int overload excludes 100, so a percentage of 30 hits 30 of the values
                    // 0..99, a 30% chance. At level 2, either this upgrade spawns or nothing does.
                    int randomDecider = Random.Range(0, 100);
                  
                    if (randomDecider < percentageToLevelThreeUpgrade)
                    {
                        SpawnPlayerReward(1);
                    }
                    
                }
                else
                {
                    ChoosePowerup();
                }
                    
                yield return null;
            }   
        }
          
    }
    
    /// <summary>
    /// Counts the powerup as alive, which blocks UpdatePowerups until it drops back to zero, and
    /// then places a weighted pick.
    /// </summary>
    private void ChoosePowerup ()
    {
        GameManager.PowerupsAlive++;
               
        float xPos = 2f;
            
        // Random height between the screen edges, placed spawnBuffer beyond the right edge
        // relative to the player.
        float yPos = Random.Range(SideScrollerController.bottomEdge, SideScrollerController.topEdge);
        float zPos = SideScrollerController.rightEdge + spawnBuffer+GameManager.PlayerTransform.position.z;
        
        int randomPowerup = GenerateNewPowerupIndex();

        //a powerup that holds all the weight comes again, as no other can
        while (lastPowerupIndex == randomPowerup && spawnablePowerups[randomPowerup].spawnWeight < totalWeight)
        {
            randomPowerup = GenerateNewPowerupIndex();
        }

        GameObject gameInstance = powerupInstances[randomPowerup];
         
        //jelly fish move on their own
        if (randomPowerup != jellyFishIndex)
        {
            gameInstance.transform.position = new Vector3(xPos, yPos, zPos); 
        }
        else
        {
            // Fixed height of -2, 25 units ahead of the player.
            gameInstance.transform.position = new Vector3(xPos, -2, GameManager.PlayerTransform.position.z + 25);
        }

        gameInstance.SetActiveRecursively(true);
        
        // Recorded so the next call can avoid picking this index again.
        lastPowerupIndex = randomPowerup;
    }
    
    /// <summary>
    /// Walks the weights and subtracts each one until the draw falls inside one. With weights 1 and
    /// 3 the total is 4, and a draw of 2.5 passes index 0 (2.5 ≥ 1, leaving 1.5) and stops at index
    /// 1.
    /// </summary>
    private int GenerateNewPowerupIndex ()
    {
        float randomWeight = Random.Range(0, totalWeight);
        
        //each powerup takes its weight's share of the total
        int index = 0;
        // The upper limit of the float draw can equal totalWeight; the length check then stops at
        // the last index instead of running past the array.
        while (index < spawnablePowerups.Length - 1 && randomWeight >= spawnablePowerups[index].spawnWeight)
        {
            randomWeight -= spawnablePowerups[index].spawnWeight;
            index++;
        }
        
        return index;
    }
    
    /// <summary>
    /// Restarts every spawn loop. It can be called again, for example for a new run, once
    /// SetUpPowerups has run.
    /// </summary>
    public void BeginPowerupSpawns ()
    {
        // Stops the loops of an earlier call so that they don't run twice next to the new ones.
        StopAllCoroutines();
        //reset spawn time to the instance value
        timeBetweenPowerupSpawns = timeBetweenPowerupSpawnsCopy;
        
        CanSpawnSpecialShell = true;
        
        StartCoroutine(UpdatePowerups());
        StartCoroutine(SpawnRedShells());
        StartCoroutine(SpawnShellFormation());
    }

    /// <summary>
    /// 0 is the large shell reward, 1 the level three upgrade, 2 the red shell; any other ID does
    /// nothing.
    /// </summary>
    public void SpawnPlayerReward(int rewardID)
    {
        float xPos = 2f;
          
        float yPos = Random.Range(SideScrollerController.bottomEdge, SideScrollerController.topEdge);
        float zPos = SideScrollerController.rightEdge + spawnBuffer+GameManager.PlayerTransform.position.z;
        
        if(rewardID == 0)
        {
            //large shell reward
            largeShellReward.transform.position = new Vector3(xPos, yPos, zPos); 
            // Deactivating before activating makes the clone go through activation again even when
            // it is already showing.
            largeShellReward.SetActiveRecursively(false);
            largeShellReward.SetActiveRecursively(true);
         }
         else if (rewardID == 1)
         {
            //level three upgrade
            levelThreeUpgrade.transform.position = new Vector3(xPos, yPos, zPos);
            levelThreeUpgrade.active = true;
         }
        else if (rewardID == 2)
        {
            //red shell
            redShellGameObject.transform.position = new Vector3(xPos, yPos, zPos);
            redShellGameObject.SetActiveRecursively(true);
        }
    }
    
    /// <summary>
    /// A collected shell counts toward numberOfSpecialShells, and reaching that count ends red
    /// shell spawning. A lost shell ends spawning and clears the count.
    /// </summary>
    public void SpecialShellWasReset (bool wasCollected)
    {
        if (wasCollected)
        {
            SpecialShellsCollected++;
            
            // Stops only on exact equality, so a count that skips past numberOfSpecialShells
            // leaves spawning on.
            if(SpecialShellsCollected == numberOfSpecialShells)
            {
                CanSpawnSpecialShell = false;
            }

        }
        else
        {
            //player died or fell into cavern with shell
            CanSpawnSpecialShell = false;
            // Once CanSpawnSpecialShell is false, SpawnRedShells ends its loop; only
            // BeginPowerupSpawns starts it again.
            SpecialShellsCollected = 0;
        }
    }
    
    /// <summary>
    /// Repeats while special shells are allowed, so it ends one wait after the flag is cleared.
    /// </summary>
    IEnumerator SpawnRedShells ()
    {
        while (CanSpawnSpecialShell)
        {
            // Int Random.Range excludes the upper bound, so bounds 5 and 10 give waits of 5 to 9
            // whole seconds.
            yield return new WaitForSeconds(Random.Range(specialShellSpawnLowerBound, specialShellSpawnUpperBound));
            
            // Checks the flag again, because it may have been cleared during the wait.
            if (CanSpawnSpecialShell && GameManager.CanSpawn())
            {
                SpawnPlayerReward(2);
            }
        }

    }
    
    /// <summary>
    /// Until the player dies, shows a random formation at a random height after a random wait of
    /// whole seconds; the upper bound is excluded.
    /// </summary>
    IEnumerator SpawnShellFormation ()
    {
        while (!GameManager.PlayerCharacter.isDead)
        {
            yield return new WaitForSeconds(Random.Range(shellFormationSpawnLowerBound, shellFormationSpawnUpperBound));
            
            if (GameManager.CanSpawn())
            {
                float xPos = 2f;
            
                // The height range is shifted 4 units below the screen edges.
                float yPos = Random.Range(SideScrollerController.bottomEdge-4, SideScrollerController.topEdge-4);
                float zPos = SideScrollerController.rightEdge + spawnBuffer+GameManager.PlayerTransform.position.z;
     
                /// select formation and spawn
                GameObject selectedFormation = shellFormations[Random.Range(0, shellFormations.Length)];
                // Only one clone exists per formation, so picking one that is already showing
                // moves it to the new spot.
                selectedFormation.transform.position = new Vector3(xPos, yPos, zPos); 
                selectedFormation.SetActiveRecursively(true);

            }
        }
    }
}
