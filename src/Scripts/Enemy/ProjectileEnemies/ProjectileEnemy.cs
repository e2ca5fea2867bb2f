/*
 * Base class for enemies that shoot pooled projectiles. Once it is enabled after pooling has
 * finished, in a scene with an index above 1, a coroutine plays the shoot animation and sound
 * every timeBetweenProjectiles seconds and holds AnimationLock for the clip's length.
 * CreateProjectile spawns one projectile along the path chosen by projectilePath, and only while
 * both shooter and player are alive and the player lies at a lower z than the shooter.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Animations used: 
///  - Shoot
///  - All from Enemy.cs
/// </summary>
public class ProjectileEnemy : Enemy
{

    public enum ProjectileType
    {
        Seek = 0,
        HorizontalLeft = 1,
        HorizontalRight = 2
    }
	
    /// <summary>
    /// Pool key passed to GameObjectPools.instance.CreateProjectile.
    /// </summary>
    public string projectileName;
    public float timeBetweenProjectiles;

    /// <summary>
    /// Spawn point; each shot's x is then overwritten with 2, so every shot travels in the same x
    /// plane.
    /// </summary>
    public Transform shotLocation;
    public ProjectileType projectilePath;

	void Awake()
	{
        SetReferences();
        MyPosition = GetComponent<Position>();
        movementCopy = movement;
        invincibleCopy = invincibleCount;
        stateCopy = state;
    }
    
	void OnEnable()
	{

        // Both conditions must hold, so an enable during pool loading, or in scene 0 or 1, leaves
        // the enemy with no attack loop.
        if (GameObjectPools.DoneLoading && Application.loadedLevel > 1)
        {
            PrepareEnemyForGame();
            StartCoroutine(UpdateProjectileAttack());
        }
    }



    #region Projectile logic
    public void CreateProjectile()
    {

        GameObject newProjectile = null;
        if (GameManager.PlayerCharacter.isDead == false)
        {
            // Fires only when the player is at a lower z than this enemy, so an enemy the player
            // has passed stays silent.
            if (GameManager.PlayerTransform.position.z < transform.position.z && isDead == false)
            {
                switch (projectilePath)
                {
                    case ProjectileType.Seek:
                        // Jitter: a random y-z vector scaled to length 0.15 is added to the unit
                        // direction toward the player, so seeking shots spread slightly; for
                        // example, (0, 30, -40) becomes (0, 0.09, -0.12).
                        Vector3 random = new Vector3(0, Random.Range(-100, 100), Random.Range(-100, 100));
                        random.Normalize();
                        random *= 0.15f;

                        Vector3 direction = GameManager.PlayerTransform.position - transform.position;
                        direction.Normalize();

                        newProjectile = GameObjectPools.instance.CreateProjectile(projectileName);
                        if (newProjectile != null)
                        {
                            newProjectile.transform.position = shotLocation.position;
                            newProjectile.transform.position =
                                new Vector3(2, newProjectile.transform.position.y, newProjectile.transform.position.z);
                            Projectile projectileScript = newProjectile.GetComponent<Projectile>();
                            projectileScript.Direction = direction + random;
                            // Each spawned projectile's speed is divided by 1.8; for example, 9
                            // becomes 5.
                            projectileScript.speed /= 1.8f;
                            projectileScript.ShooterId = CharacterNumber;
                            newProjectile.SetActiveRecursively(true);
                            ProjectileManager.Projectiles.Add(projectileScript);
                        }
                        break;
                    case ProjectileType.HorizontalLeft:
                        newProjectile = GameObjectPools.instance.CreateProjectile(projectileName);
                        // A null from the pool means no shot this time, and nothing is retried.
                        if (newProjectile != null)
                        {
                            newProjectile.transform.position = shotLocation.position;
                            newProjectile.transform.position =
                                new Vector3(2, newProjectile.transform.position.y, newProjectile.transform.position.z);

                            Projectile projectileScript = newProjectile.GetComponent<Projectile>();
                            // Straight along -z, wherever the player is.
                            projectileScript.Direction = Vector3.forward * -1;
                            projectileScript.speed /= 1.8f;
                            projectileScript.ShooterId = CharacterNumber;
                            newProjectile.SetActiveRecursively(true);
                            ProjectileManager.Projectiles.Add(projectileScript);
                        }
                        break;
                    case ProjectileType.HorizontalRight:
                        newProjectile = GameObjectPools.instance.CreateProjectile(projectileName);
                        if (newProjectile != null)
                        {
                            newProjectile.transform.position = shotLocation.position;
                            newProjectile.transform.position =
                                new Vector3(2, newProjectile.transform.position.y, newProjectile.transform.position.z);

                            Projectile projectileScript = newProjectile.GetComponent<Projectile>();
                            // Straight along +z, wherever the player is.
                            projectileScript.Direction = Vector3.forward;
                            projectileScript.speed /= 1.8f;
                            projectileScript.ShooterId = CharacterNumber;
                            newProjectile.SetActiveRecursively(true);
                            ProjectileManager.Projectiles.Add(projectileScript);
                        }
                        break;
                }
            }
        }
    }

    IEnumerator UpdateProjectileAttack()
    {
        while (gameObject.active == true && isDead == false)
        {
            yield return new WaitForSeconds(timeBetweenProjectiles);
            // The lock is held for the whole shoot clip, even when the shot was skipped because
            // someone died during the wait.
            AnimationLock = true;
            if (isDead == false && GameManager.PlayerCharacter.isDead == false)
            {
                MyAudio.PlayOneShot(attackSoundEffect);
                MyAnimation.PlayQueued("shoot", QueueMode.PlayNow);
            }
            yield return new WaitForSeconds(MyAnimation["shoot"].length);
            AnimationLock = false;
        }
    }

    #endregion
}
