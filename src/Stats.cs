/*
 * Keeps lifetime totals, per-run counters and per-enemy defeat counts for the player. The
 * dictionaries are created only in LoadEnemyDictionaries, so that must run before DefeatedEnemy,
 * DefeatedByEnemy or ResetInGameStats. Enemy IDs are dictionary keys from 0 to numberOfEnemies -
 * 1, and IDs outside that range are ignored when defeats are recorded. DefeatedEnemy also asks
 * EnemySpawnManager to start a swarm after repeated in-run defeats of one enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stats : MonoBehaviour 
{
    /// <summary>
    /// Sets the capacity of each dictionary and the range of keys that LoadEnemyDictionaries fills
    /// with zeroes.
    /// </summary>
    public int numberOfEnemies; // number of enemies in the game
        
    /// <summary>
    /// SerializeField lets Unity serialize these private totals and show them in the inspector.
    /// </summary>
    [SerializeField]
    private float totalPlayTime;
    
    [SerializeField]
    private float longestTimeAlive;
    
    [SerializeField]
    private int totalEnemiesDefeated;
    
    [SerializeField]
    private int totalTimesHit;
    
    [SerializeField]
    private int totalTimesDefeated;
    
    [SerializeField]
    private int totalShellsCollected;
    
    private Dictionary<int, int> timesEnemyDefeated; // keep track of all enemies defeated total
    /// <summary>
    /// Counts per enemy for the current run only; ResetInGameStats sets them back to zero.
    /// </summary>
    private Dictionary<int, int> inGameTimesEnemyDefeated; // in game stats
    /// <summary>
    /// Times each enemy has defeated the player, across runs.
    /// </summary>
    private Dictionary<int, int> timesDefeatedByEnemy;
    
    private int torpedoHits;
    
    private int torpedoShots;
    
    private float torpedoAccuracy;
    
    private int powerupsCollected;
    private int enemiesDefeated;
    
   
    
    private int shellsCollected;
    
    private int torpedoMultiplier;
    
    bool playerCanEarnMultiplier = true;
    
    public int MaximumShellReward; // indicates the max number of shells a player will get in one run
    
    //----------------------------properties---------------------------
    public float TotalPlayTime
    {
        get
        {
            return totalPlayTime;
        }
        set
        {
            totalPlayTime = value;
        }
    }
    
    public float LongestTimeAlive
    {
        get
        {
            return longestTimeAlive;
        }
        set
        {
            longestTimeAlive = value;
        }
    }

    public int TotalEnemiesDefeated
    {
        get
        {
            return totalEnemiesDefeated;
        }
        set
        {
            totalEnemiesDefeated = value;
        }
    }
    
    public int TotalTimesHit
    {
        get
        {
            return totalTimesHit;
        }
        set
        {
            totalTimesHit = value;
        }
    }

    public int TotalTimesDefeated
    {
        get
        {
            return totalTimesDefeated;
        }
        set
        {
            totalTimesDefeated = value;
        }
    }
    
    public int TotalShellsCollected
    {
        get
        {
            return totalShellsCollected;
        }
        set
        {
            totalShellsCollected = value;
        }
        
    }
    
    public Dictionary<int, int> EnemyDefeatedDictionary
    {
         get
         {
             return timesEnemyDefeated;
         }
    }
    
    public Dictionary<int, int> PlayerDefeatedDictionary
    {
         get
         {
             return timesDefeatedByEnemy;
         }
    }
    
    public int TorpedoHits
    {
        get
        {
            return torpedoHits;
        }
        set
        {
            torpedoHits = value;
        }
    }
    
    public int TorpedoShots
    {
        get
        {
            return torpedoShots;
        }
        set
        {
            torpedoShots = value;
        }
    }
    
    public float TorpedoAccuracy
    {
        get
        {
            return torpedoAccuracy;
        }
        set
        {
            torpedoAccuracy = value;
        }
    }
    
    public int PowerupsCollected
    {
        get
        {
            return powerupsCollected;
        }
        set
        {
            powerupsCollected = value;
        }
    }
    
    public int EnemiesDefeated
    { 
        get
        {
            return enemiesDefeated;
        }
        set
        {
            enemiesDefeated = value;
        }
    }

    public int ShellsCollected
    {
        get
        {
            return shellsCollected;
        }
        set
        {
            shellsCollected = value;
        }
    }
    
    public int TorpedoMultiplier
    {
        get
        {
            return torpedoMultiplier;
        }
        set
        {
            torpedoMultiplier = value;
        }
    }
    
    public bool PlayerCanEarnMultiplier
    {
        get
        {
            return playerCanEarnMultiplier;
        }
        set
        {
            playerCanEarnMultiplier = value;
        }
    }
    //===================================end properties=============
    
    //--------------------------------defeated enemy stats----------------
    
    public void DefeatedEnemy (int enemyID, string enemyName)
    {
        // Receives the in-run count from before this defeat.
        int numberDefeated;
        
        if(inGameTimesEnemyDefeated.TryGetValue(enemyID, out numberDefeated))
        {
            // Updates the lifetime count and the in-run count together, and only for IDs that were
            // loaded.
            timesEnemyDefeated[enemyID]++;
            inGameTimesEnemyDefeated[enemyID]++;
            
            //check if we need to start a swarm
            if ((numberDefeated+1) % EnemySpawnManager.Instance.enemyTimesDefeatedBeforeSwarm == 0)
            {
                string spawnName;
                // A swarm starts only if none is on its way or running and the enemy has an entry
                // in SwarmAvailabilityPerEnemy. With enemyTimesDefeatedBeforeSwarm set to 5, the
                // fifth, tenth and later multiples of five in-run defeats qualify.
                if (!EnemySpawnManager.Instance.SwarmIncoming && !EnemySpawnManager.Instance.Swarming && EnemySpawnManager.SwarmAvailabilityPerEnemy.TryGetValue(enemyID, out spawnName))
                {
                    EnemySpawnManager.Instance.StartSwarm(enemyID, spawnName);
                }   
            }
        }
    }
    
    public void DefeatedByEnemy (int enemyID)
    {
        int numberDefeated;
        
        // Unknown enemy IDs are ignored and not added.
        if(timesDefeatedByEnemy.TryGetValue(enemyID, out numberDefeated))
        {
            timesDefeatedByEnemy[enemyID]++;
        }
    }
    //================================end defeated enemy stats-----------
    
    //-------------------------------------load saved stats------------
    
    public void LoadEnemyDictionaries(List<int> enemiesDefeated, List<int> playerDefeated)
    {
        //saved defeated enemies
        timesEnemyDefeated = new Dictionary<int, int>(numberOfEnemies);
        // Creates the dictionaries again on each call, which throws away counts from before.
        timesDefeatedByEnemy = new Dictionary<int, int>(numberOfEnemies);
        
        //in game enemies defeated stats
        inGameTimesEnemyDefeated = new Dictionary<int, int>(numberOfEnemies);
        
        //fill the dictionaries with zeroes, the size will be the number of enemies in the game
        for (int i = 0; i < numberOfEnemies; i++)
        {
            // Every ID from 0 to numberOfEnemies - 1 starts at zero, so the increments above find
            // their key.
            timesEnemyDefeated.Add(i, 0);
            timesDefeatedByEnemy.Add(i, 0);
            
            inGameTimesEnemyDefeated.Add(i, 0);
        }
        
        //override zeroes with values from saved data
        if (enemiesDefeated == null || playerDefeated == null)//new user
        {
            // Without saved lists the zeroes are kept.
            return;
        }
        
        // playerDefeated is read at the same indexes, so it needs at least as many entries as
        // enemiesDefeated; indexes at or beyond numberOfEnemies are added as new keys.
        for (int i = 0; i < enemiesDefeated.Count; i++)
        {
            timesEnemyDefeated[i] = enemiesDefeated[i];
            timesDefeatedByEnemy[i] = playerDefeated[i];
        }
    }
    //===============================end saved stats----------------
    
    //--------------------------------game related stats--------------
    
    public void UpdateTimeStats(float gameDuration)
    {
        // Adds the run's length to the lifetime total and keeps the longest run.
        TotalPlayTime += gameDuration;
        if (gameDuration > LongestTimeAlive)
        {
            LongestTimeAlive = gameDuration;
        }
    }
    
    public void CalculateAccuracy ()
    {
        // Gives a percentage: 7 hits from 8 shots gives 87.5.
        if(TorpedoShots > 0)
        {
            TorpedoAccuracy = (float)TorpedoHits / TorpedoShots; 
            TorpedoAccuracy *= 100;
        }
        else
        {
            TorpedoAccuracy = 0; //avoid divide by zero
        }
        
        // The result is capped at 100 even if hits exceed shots.
        TorpedoAccuracy = Mathf.Min(100, TorpedoAccuracy); //accuracy max is 100
    }
    
    public void ResetInGameStats ()
    {
        TorpedoAccuracy = 0;
        TorpedoHits = 0;
        TorpedoShots = 0;
        
        EnemiesDefeated = 0;
        ShellsCollected = 0;

        PowerupsCollected = 0;
        
        for (int i = 0; i < inGameTimesEnemyDefeated.Count; i++)
        {
            // Keys were added as 0 to Count - 1, so the index matches every key.
            inGameTimesEnemyDefeated[i] = 0;
        }
    }
    
    /// <summary>
    /// A hit raises the streak multiplier by one and a miss sets it to zero; shots are counted
    /// elsewhere.
    /// </summary>
    public void TorpedoResult(bool wasHit)
    { 
        if(wasHit)
        {
            TorpedoHits++;
            TorpedoMultiplier++;
        }
        else
        {
            TorpedoMultiplier = 0;
        }
        
        // Shows the new multiplier value after each torpedo.
        DisplayManager.Instance.SetPlayerMultiplier(TorpedoMultiplier);
    }
    //==================================end game related stats
}
