/*
 * Runs a pooled enemy through one life. When the object is enabled after pool loading,
 * PrepareEnemyForGame restores its look and collider and PlaceEnemy sets it ahead of the player. A
 * once-a-second coroutine then resets the enemy if the player gets too far past it. Damage chooses
 * a hit or a death reaction; the death path disables the collider, waits for the death clip, then
 * runs OnDefeated, which grants shells, achievement progress and stats before calling ResetEnemy.
 * ResetEnemy restores the values copied in Awake and deactivates the object, so the next
 * activation starts from those values.
 */
using UnityEngine;
using System.Collections;

public class Enemy : Character {
    public CharacterClass characterClass;
    public MovementBehaviour movement;
    /// <summary>
    /// Snapshot of movement taken in Awake; ResetEnemy copies it back so a change made to movement
    /// during play does not carry into the next activation.
    /// </summary>
    protected MovementBehaviour movementCopy;

    public enum MovementBehaviour {
        Seek,
        Wander,
        Vertical,
        Horizontal,
        Stable
    }

    [HideInInspector]
    public PreferredSpawnPosition spawnPosition;
    public enum PreferredSpawnPosition {
        Floor,
        Middle,
        LowerHalf,
        UpperHalf,
        Above,
        Anywhere
    }

    public enum CharacterClass {
        Attacking,
        Boss,
        Projectile,
        Stable,
        Support
    }

    public bool animateCharacter;
    public Light swarmLight;                // the light that attracts other characters to attack it
    public bool canAttackInSwarm;           // can this character show an attack animation when it is in a swarm -- default is no
    public int numberOfHitPoses = 1;
    public bool multipleHitPoses;

    private Position myPosition;
    public Position MyPosition {
        get { return myPosition; }
        set { myPosition = value; }
    }

    protected Quaternion originalRotation;
    /// <summary>
    /// Distance along z by which the player must lead this enemy before CheckBehindPlayer resets
    /// it.
    /// </summary>
    public float amountPassedPlayerBeforeReset = 5f;
    public bool animationWhenHit;
    private bool animationLock;
    public bool AnimationLock {
        get { return animationLock; }
        set { animationLock = value; }
    }
    public bool noDeathAnimation;

    public AudioClip attackSoundEffect;
    public AudioClip[] hitSoundEffects;

    /// <summary>
    /// Runs once per instance, before any OnEnable setup, so the copies below capture the starting
    /// values that ResetEnemy later restores.
    /// </summary>
    void Awake () {
        // set up character references
        SetReferences ();

        MyPosition = GetComponent<Position> ();

        movementCopy = movement;
        invincibleCopy = invincibleCount;
        stateCopy = state;

        originalRotation = MyTransform.rotation;
    }
	
	/// <summary>
    /// Sets up the enemy in preparation to play
    /// </summary>
    public void PrepareEnemyForGame () {
        // The volume setting is read each time the enemy is prepared, so a change to it applies
        // from the next activation.
        if (MyAudio != null) {
            MyAudio.volume = PlayerManager.SoundEffectsVolume;
        }
        // Undoes scale, rotation, colour and collider changes left from the previous life; the
        // collider is the one DeathAnimation disables.
        MyTransform.localScale = MyOriginalScale;
        MyTransform.rotation = MyOriginalRotation;
        SetColor (MyOriginalColor);
        if (MyCollider != null) {
            MyCollider.enabled = true;
        }
        
        // The light follows the spawn manager's current swarm flag; Formation.CheckForSwarm may
        // turn it on again afterwards for swarm formations.
        if (swarmLight != null) {
            if (!EnemySpawnManager.Instance.Swarming) {
                swarmLight.enabled = false;
            } else {
                swarmLight.enabled = true;
            }
        }
        // Sets the spawn position; formations reach this through CheckForSwarm and then overwrite
        // the position with their own layout.
        PlaceEnemy ();
        // Bosses skip the passed-player check, so only non-boss enemies are recycled when left
        // behind.
        if (characterClass != CharacterClass.Boss) {
            StartCoroutine (CheckBehindPlayer ());
        }
        if (MyParticleSystem != null) {
            MyParticleSystem.gameObject.active = true;
        }
    }

    void OnEnable () {
        // Setup only runs once pool loading is finished; activations before that leave the enemy
        // untouched.
        if (GameObjectPools.DoneLoading) {
            PrepareEnemyForGame ();
            
            // Only enemies whose movement is Stable at enable time get the idle and rotation
            // coroutine.
            if (movement == MovementBehaviour.Stable) {
                StartCoroutine (StableBehaviour ());
            }
        }
    }

    /// <summary>
    /// Places the enemy in one of many possible prefered positions
    /// </summary>
    public void PlaceEnemy () {
        // X is fixed at 2, and z lies distanceToSpawnEnemies plus 5 ahead of the player: a spawn
        // distance of 30 with the player at z 100 gives z 135.
        float xPosition = 2f;
        float zPosition = SideScrollerController.distanceToSpawnEnemies + 5f + GameManager.PlayerTransform.position.z;
        
        // Each of the six spawn positions chooses only y, either as a fixed offset from an edge or
        // the middle, or as a uniform random value between two of them.
        switch (spawnPosition) {
        case PreferredSpawnPosition.Above:
            MyTransform.position = new Vector3 (xPosition, SideScrollerController.topEdge - 5f, zPosition);
            break;
        case PreferredSpawnPosition.Floor:
            MyTransform.position = new Vector3 (xPosition, SideScrollerController.bottomEdge - 1.8f, zPosition);
            break;
        case PreferredSpawnPosition.Middle:
            MyTransform.position = new Vector3 (xPosition, SideScrollerController.middle, zPosition);
            break;
        case PreferredSpawnPosition.LowerHalf:
            MyTransform.position = new Vector3 (xPosition, Random.Range (SideScrollerController.bottomEdge, SideScrollerController.middle), zPosition);
            break;
        case PreferredSpawnPosition.UpperHalf:
            MyTransform.position = new Vector3 (xPosition, Random.Range (SideScrollerController.middle, SideScrollerController.topEdge), zPosition);
            break;
        case PreferredSpawnPosition.Anywhere:
            MyTransform.position = new Vector3 (xPosition, Random.Range (SideScrollerController.bottomEdge, SideScrollerController.topEdge), zPosition);
            break;
        }
    }

    /// <summary>
    /// Damages Enemy
    /// </summary>
    public override void Damage (int amount, int id) {
        // The base call runs first, so the checks below read invincibleCount and isDead as they
        // stand after it.
        base.Damage (amount, id);
        // Nothing is played while invincibleCount is above zero.
        if (invincibleCount <= 0) {
            if (!isDead) {
                if (animationWhenHit) {
                    if (multipleHitPoses) {
                        // Random.Range on ints excludes the upper bound, so with numberOfHitPoses
                        // 3 this picks hit_pose_1, hit_pose_2 or hit_pose_3.
                        MyAnimation.Blend ("hit_pose_" + Random.Range (1, numberOfHitPoses + 1));
                    } else {
                        MyAnimation.PlayQueued ("hit_pose", QueueMode.PlayNow);
                    }
                    
                    // if there are special hit sound effects
                    if (hitSoundEffects.Length > 0) {
                        // One hit clip is chosen uniformly from the array; an empty array plays
                        // nothing.
                        MyAudio.PlayOneShot (hitSoundEffects[Random.Range (0, hitSoundEffects.Length)]);
                    }
                }
            } else if (!noDeathAnimation) {
                // The coroutine waits for the death clip's length, so the explosion and defeat
                // follow the animation.
                MyAnimation.CrossFade ("hit_death_pose");
                StartCoroutine (DeathAnimation (MyAnimation["hit_death_pose"].length));
                if (deathSoundEffect != null) {
                    MyAudio.PlayOneShot (deathSoundEffect);
                }
            } else {
                // Without a death animation, the defeat goes through the same coroutine with no
                // wait.
                StartCoroutine (DeathAnimation (0f));
            }
        }
    }

    /// <summary>
    /// Resets an Enemy that has been defeated.
    /// </summary>
    public void ResetEnemy () {
        if (MyAudio != null) {
            MyAudio.Stop ();
        }
        isDead = false;
        // Health goes back to its starting value, and movement, state and invincibility go back to
        // the Awake snapshots.
        currentHealthPoints = startingHealthPoints;
        movement = movementCopy;
        state = stateCopy;
        invincibleCount = invincibleCopy;
        animationLock = false;
        if (swarmLight != null) {
            swarmLight.enabled = false;
        }
        if (MyPosition != null) {
            MyPosition.ResetPosition ();
        }
        // Lifts the object 100 units after ResetPosition has run, just before it is deactivated.
        MyTransform.position += new Vector3 (0f, 100f, 0f);
        if (MyRenderer != null) {
            MyRenderer.enabled = true;
        }
        // The guard keeps the alive count from going below zero.
        if (GameManager.EnemiesAlive > 0) {
            GameManager.EnemiesAlive--;
        }
        // Deactivating the object also stops its running coroutines, such as CheckBehindPlayer and
        // StableBehaviour.
        gameObject.SetActiveRecursively (false);
    }

    /// <summary>
    /// Disables the collider at once so the dying enemy stops colliding, then after waitPeriod
    /// seconds shows the explosion and finishes through OnDefeated.
    /// </summary>
    public IEnumerator DeathAnimation (float waitPeriod) {
        if (MyCollider != null) {
            MyCollider.enabled = false;
        }
        yield return new WaitForSeconds (waitPeriod);
        DisplayExplosion ();
        OnDefeated ();
    }

    /// <summary>
    /// Shells are created first because they are placed at this enemy's current position, which
    /// ResetEnemy at the end moves and deactivates.
    /// </summary>
    public virtual void OnDefeated () {
        bool storyUnlocked = false;

        CreateShellReward ();

        // Character numbers 11, 12 and 13 each unlock their own named achievement, and 11 also
        // sets a flag on the player character; every other enemy adds one point to the achievement
        // keyed by its CharacterName.
        if (CharacterNumber == 11) {
            GameManager.PlayerCharacter.CollectingHammerheadShells = true;
            storyUnlocked = PlayerManager.Achievements.UnlockAchievement ("DefeatHammer");
        } else if (CharacterNumber == 12) {
            storyUnlocked = PlayerManager.Achievements.UnlockAchievement ("DefeatLevi");
        } else if (CharacterNumber == 13) {
            storyUnlocked = PlayerManager.Achievements.UnlockAchievement ("DefeatSiren");
        } else {
            PlayerManager.Achievements.AddProgressToAchievement (CharacterName, 1f);
        }
        // When LastHitID is 0, the player character's Level chooses which weapon achievement gets
        // one point.
        if (LastHitID == 0 && GameManager.PlayerCharacter.Level == 1) {
            PlayerManager.Achievements.AddProgressToAchievement ("Torpedo", 1f);
        } else if (LastHitID == 0 && GameManager.PlayerCharacter.Level == 3) {
            PlayerManager.Achievements.AddProgressToAchievement ("Dual", 1f);
        } else if (LastHitID == 0 && GameManager.PlayerCharacter.Level == 2) {
            PlayerManager.Achievements.AddProgressToAchievement ("Harpoon", 1f);
        }

        PlayerManager.Stats.EnemiesDefeated++;

        // Per-enemy defeat stats are recorded only when LastHitID is 0, while the total count
        // above always rises.
        if (LastHitID == 0) {
            PlayerManager.Stats.DefeatedEnemy (CharacterNumber, CharacterName);
        }

        // The unlock display shows only when one of the three unlock calls returned true.
        if (storyUnlocked) {
            DisplayManager.Instance.DisplayStoryUnlock ();
        }

        ResetEnemy ();
    }

    /// <summary>
    /// Touching a live enemy from an object on layer 8 deals one point of damage to the player
    /// character, tagged with this enemy's CharacterNumber.
    /// </summary>
    void OnCollisionEnter (Collision other) {
        // player touched the enemy
        if (!isDead && other.gameObject.layer == 8) {
            GameManager.PlayerCharacter.Damage(1, CharacterNumber);
        }
    }

    /// <summary>
    /// Once the player has passed me, reset myself
    /// </summary>
    public IEnumerator CheckBehindPlayer () {
        // Checks once per second rather than every frame; the loop ends when the object is
        // deactivated.
        while (gameObject.active) {
            yield return new WaitForSeconds (1f);
            // With the default threshold of 5, a player at z 110 and an enemy at z 104 give 6 > 5,
            // so the enemy is reset.
            if ((GameManager.PlayerTransform.position.z - MyTransform.position.z) > amountPassedPlayerBeforeReset) {
                // Being passed by a character numbered 1 while the player is alive adds progress
                // to the StarFish achievement.
                if (CharacterNumber == 1 && !GameManager.PlayerCharacter.isDead) {
                    PlayerManager.Achievements.AddProgressToAchievement ("StarFish", 1f);
                }
                ResetEnemy ();
            }
        }
    }

    /// <summary>
    /// Creates the shell reward.
    /// </summary>
    public void CreateShellReward () {
        // The shell count is TorpedoMultiplier capped at MaximumShellReward, with 0 raised to 1:
        // with a maximum of 5, multipliers 0, 3 and 8 give 1, 3 and 5 shells, and a negative
        // multiplier gives none.
        int numShells = 0;
        if (PlayerManager.Stats.TorpedoMultiplier == 0) {
            numShells = 1;
        } else if (PlayerManager.Stats.TorpedoMultiplier <= PlayerManager.Stats.MaximumShellReward ) {
            numShells = PlayerManager.Stats.TorpedoMultiplier;
        } else {
            numShells = PlayerManager.Stats.MaximumShellReward;
        }

        for (int i = 0; i < numShells; i ++) {
            GameObject shell = GameObjectPools.instance.CreateShell ();

            // Stops early when the pool has no shell to hand out.
            if (shell == null) {
                break;
            }
            shell.transform.position = new Vector3 (2, MyTransform.position.y, MyTransform.position.z);
            // Random integer y and z components in -100..99 are normalized into a unit direction
            // in the y–z plane.
            Vector3 dir = new Vector3 (0f, Random.Range (-100, 100), Random.Range (-100, 100));
            dir.Normalize ();
            shell.GetComponent<SingleShell> ().direction = dir;
            shell.active = true;
        }
    }

    /// <summary>
    /// Each frame turns the enemy back towards its Awake rotation by at most 5 degrees and blends
    /// the idle clip, until the object is deactivated or the enemy dies.
    /// </summary>
    public IEnumerator StableBehaviour () {
        while (gameObject.active && !isDead) {
            MyTransform.rotation = Quaternion.RotateTowards (MyTransform.rotation, originalRotation, 5f);
            MyAnimation.Blend ("idle");
            yield return null;
        }
        yield return null;
    }
}
