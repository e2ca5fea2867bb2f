/*
 * Extends ProjectileEnemy with a close-range attack. Every 1.5 seconds it checks the squared
 * distance to the player; once inside the threshold, it plays its attack animation once and
 * switches to its attack swim. formLevel chooses between the basic and attack hit and death
 * animations, and LevelUpBlowfish raises it. A second loop eases the rotation back toward the one
 * saved in Awake, and CreateSpikes fires one pooled projectile along each of the five directions
 * built in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BlowFish : ProjectileEnemy
{
    #region Variables
    public GameObject targetPlayer;
    /// <summary>
    /// Five directions: the up vector captured in Awake, plus four angled ones that are each 0.75
    /// units long.
    /// </summary>
    private List<Vector3> directions;
    /// <summary>
    /// Set once the proximity attack fires, which ends the distance loop until the next enable.
    /// </summary>
    private bool exploded;

    //Distance from player to explose; set in inspector
    public float distanceFromPlayerThreshold;
    /// <summary>
    /// A value of 1 selects the basic animation set and any other value selects the attack set; it
    /// is reset to 1 on each enable.
    /// </summary>
    private int formLevel;
    #endregion

    #region Core Behavior
    void Awake()
    {
        SetReferences();
        MyPosition = GetComponent<Position>();
        movementCopy = movement;
        invincibleCopy = invincibleCount;
        stateCopy = state;

        originalRotation = MyTransform.rotation;

        directions = new List<Vector3>();
        directions.Add(transform.up);
        // Adds two shallow angles near 60 to 75 degrees on either side of the z axis and two near
        // 130 to 145 degrees, which point back along -z.
        AddDirections(Random.Range(60, 75));
        AddDirections(Random.Range(-60, -75));
        AddDirections(Random.Range(130, 145));
        AddDirections(Random.Range(-130, -145));
    }

    void OnEnable()
    {
        if (GameObjectPools.DoneLoading)
        {
            PrepareEnemyForGame();
            formLevel = 1;
            exploded = false;
            StartCoroutine(CheckRotation());
            StartCoroutine(CheckPlayerDistance());
            MyAnimation.Play("basic_swimstraight");
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public override void Damage(int amount, int id)
    {
        //Already dying: the death animation and its handling are under way
        if (isDead)
        {
            return;
        }

        #region Calculate Damage
        // Damage counts only while invincibleCount is zero or less; LastHitID records the id that
        // landed the hit, and health at or below zero marks death.
        if (invincibleCount <= 0 && !isDead)
        {
            LastHitID = id;
            currentHealthPoints -= amount; //currentHealthPoints increased by collision
            if (currentHealthPoints <= 0)
            {
                isDead = true;
            }
        }
        #endregion

        #region Animate Logic

        if (isDead)
        {
            // Death plays the pose matching the current form and passes its length to
            // DeathAnimation; a non-lethal hit only blends a hit pose over the current animation.
            if (formLevel == 1)
            {
                MyAnimation.Play("basic_hit_death_pose");
                StartCoroutine(DeathAnimation(MyAnimation["basic_hit_death_pose"].length));
            }
            else //formLevel = 2
            {
                MyAnimation.Play("attack_hit_death_pose");
                StartCoroutine(DeathAnimation(MyAnimation["attack_hit_death_pose"].length));
            }
        }
        else
        {
            if (formLevel == 1)
            {
                MyAnimation.Blend("basic_hit_pose");
            }
            else //formLevel = 2
            {
                MyAnimation.Blend("attack_hit_pose");
            }
        }
        #endregion
    }

    IEnumerator CheckRotation()
    {
        while (gameObject.active == true)
        {
            yield return new WaitForSeconds(1.5f);
            // Turns at most 5 degrees toward the Awake rotation on each 1.5-second tick, so a
            // large tilt is undone gradually.
            MyTransform.rotation = Quaternion.RotateTowards(MyTransform.rotation, originalRotation, 5);
        }
        yield break;
    }

    IEnumerator CheckPlayerDistance()
    {
        while (gameObject.active == true && (exploded == false && isDead == false))
        {
            yield return new WaitForSeconds(1.5f);
            // Comparing squared lengths against the squared threshold avoids a square root; for
            // example, a threshold of 4 triggers below a squared distance of 16.
            float squareDistance = (MyTransform.position - GameManager.PlayerTransform.position).sqrMagnitude;
            if (squareDistance < distanceFromPlayerThreshold * distanceFromPlayerThreshold)
            {
                exploded = true;
                // isDead can change during the 1.5-second wait, so the attack plays only if the
                // fish is still alive; exploded is set either way, which ends the loop.
                if (isDead == false)
                {
                    MyAnimation.Play("attack_attack");
                    MyAudio.PlayOneShot(attackSoundEffect);
                    yield return new WaitForSeconds(MyAnimation["attack_attack"].length);
                    MyAnimation.Blend("attack_swimstraight");
                }
                yield return null;
            }
        }
        yield break;
    }
    #endregion

    #region Custom Methods
    public void AddDirections(int degrees)
    {
        Vector3 tempVector = new Vector3();
        // Example: 60 degrees gives y 0.866 and z 0.5, already unit length, which the 0.75 scale
        // turns into (0, 0.65, 0.375).
        float angle = (float)degrees * Mathf.Deg2Rad;
        tempVector.y = Mathf.Sin(angle);
        tempVector.z = Mathf.Cos(angle);
        if (tempVector.magnitude > 1)
        {
            tempVector = tempVector.normalized;
        }
        tempVector.x = 0;

        tempVector = tempVector * 0.75f;

        directions.Add(tempVector);
    }

    public void CreateSpikes()
    {
        foreach (Vector3 direction in directions)
        {
            GameObject newProjectile = GameObjectPools.instance.CreateProjectile(projectileName);
            // A null from the pool skips only that spike. Each spike starts 0.75 world units out
            // along its direction and is registered with ProjectileManager.
            if (newProjectile != null)
            {
                Projectile projectileScript = newProjectile.GetComponent<Projectile>();
                float offset = 1.0f;
                projectileScript.Direction = direction;
                newProjectile.transform.position = transform.position + offset * direction;
                newProjectile.layer = 14; //Projectile layer: Blowfish
                newProjectile.SetActiveRecursively(true);
                ProjectileManager.Projectiles.Add(projectileScript);
            }
        }
    }

    public void LevelUpBlowfish()
    {
        formLevel++;
    }

    #endregion
}
