/*
 * An enemy carrying a mine. Every second it compares its z distance to the player against a
 * threshold; once inside, it blinks the mine light, plays "attack" and stops checking. ExplodeMine
 * spawns a Mine effect credited to this turtle and hides the mine. canSelfDestruct decides whether
 * OnDefeated spawns its own explosion: the death branch of Damage and ExplodeMine both clear it,
 * and OnEnable restores it along with the other flags.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Animations used: 
///  - (blend) Default
///  - All from Enemy.cs, except for the on death ones
/// </summary>
public class Turtle : Enemy
{
    #region Variables
    public GameObject mineTransform;

    //Explosion is plays at the distance of mineTransform + 
    // offset determined by this gameobject's transform
    public GameObject explosionLocation;
    public GameObject explosionSphere;
    public bool exploded;

    //Distance from player to explose; set in inspector
    public float distanceFromPlayerThreshold;
    /// <summary>
    /// Only the z axis is measured, so a player far above or below still counts as close.
    /// </summary>
    private float distanceFromPlayer;

    public Light mineLight;
    public float timeBetweenLightBlinks;
    bool lightOff;
    public float initialLightRange;

    public AudioClip selfDestructSoundEffect;

    /// <summary>
    /// Cleared once the attack starts, so hits during the attack do not interrupt it with hit
    /// poses.
    /// </summary>
    bool canPlayHitAnimation = true;
    public bool CanPlayHitAnimation
    {
        get { return canPlayHitAnimation; }
        set { canPlayHitAnimation = value; }
    }

    bool canSelfDestruct = true;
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
    }

    void OnEnable()
    {
        if (GameObjectPools.DoneLoading)
        {
            PrepareEnemyForGame();
            mineLight.enabled = false;
            mineTransform.renderer.enabled = true;
            exploded = false;
            canPlayHitAnimation = true;
            canSelfDestruct = true;
            StartCoroutine(CheckPlayerDistance());
            StartCoroutine(StableBehaviour());
        }
    }

    IEnumerator BlinkMine()
    {
        while (gameObject.active == true)
        {
            yield return new WaitForSeconds(timeBetweenLightBlinks);
            // Toggles on each interval; once ExplodeMine has hidden the mine renderer, the light
            // is forced off and blinking ends.
            mineLight.enabled = !mineLight.enabled;
            if (mineTransform.renderer.enabled == false)
            {
                mineLight.enabled = false;
                break;
            }
        }
        yield break;
    }

    IEnumerator CheckPlayerDistance()
    {
        while (exploded == false && isDead == false)
        {
            yield return new WaitForSeconds(1f);
            // Example: with the player at z 3, the turtle at z 10 and a threshold of 8, the
            // distance of 7 triggers the attack.
            distanceFromPlayer = Mathf.Abs(GameManager.PlayerTransform.position.z - MyTransform.position.z);
            // isDead is rechecked because the enemy may have died during the one-second wait.
            if (distanceFromPlayer <= distanceFromPlayerThreshold && isDead == false)
            {
                CanPlayHitAnimation = false;
                canSelfDestruct = true;
                StartCoroutine(BlinkMine());
                MyAnimation.Play("attack");
                exploded = true;
            }
        }
        yield break;
    }

    public void ExplodeMine()
    {
        GameObject temp = GameObjectPools.instance.CreateEffect("MineExplosion");
        MyAudio.PlayOneShot(selfDestructSoundEffect);
        if (temp != null)
        {
            temp.transform.position = explosionLocation.transform.position;

            // Crediting the blast to this turtle lets Mine skip damaging it; achievement progress
            // is added only when the effect actually spawned.
            Mine scriptAccess = temp.GetComponent<Mine>();
            scriptAccess.creatorId = CharacterNumber;
            PlayerManager.Achievements.AddProgressToAchievement(CharacterName, 1);

            temp.SetActiveRecursively(true);
        }
        // Clearing canSelfDestruct keeps OnDefeated from spawning a second explosion after this
        // one.
        canSelfDestruct = false;
        mineTransform.renderer.enabled = false;
        exploded = true;
        mineLight.enabled = false;
    }
    #endregion

    #region Override Methods
    public override void Damage(int amount, int id)
    {

        // Damage counts only while invincibleCount is zero or less and the turtle is not already
        // dead; LastHitID records who landed the hit.
        if (invincibleCount <= 0 && !isDead)
        {
            LastHitID = id;
            currentHealthPoints -= amount; //currentHealthPoints increased by collision
            if (currentHealthPoints <= 0)
            {
                isDead = true;
            }
        }

        #region Animation Logic
        if (isDead == false)
        {
            if (CanPlayHitAnimation)
            {
                MyAnimation.PlayQueued("hit_pose", QueueMode.PlayNow);
            }
        }
        else
        {
            // Dying from damage disarms the self-destruct. The death sequence runs for the
            // hit_death_pose length even when the pose itself is suppressed because an attack is
            // under way.
            canSelfDestruct = false;
            if (CanPlayHitAnimation)
            {
                MyAnimation.CrossFade("hit_death_pose");
            }
            StartCoroutine(DeathAnimation(MyAnimation["hit_death_pose"].length));
        }
        #endregion
    }

    public override void OnDefeated()
    {
        // if it's from a mine
        if (canSelfDestruct)
        {
            // Spawns a blast at the turtle's own position, credited to it, only while
            // canSelfDestruct is still set; the base defeat handling runs either way.
            GameObject explosionParticle = GameObjectPools.instance.CreateEffect("MineExplosion");
            if (explosionParticle != null)
            {
                explosionParticle.transform.position = MyTransform.position;
                Mine scriptReference = explosionParticle.GetComponent<Mine>();
                scriptReference.creatorId = CharacterNumber;
                explosionParticle.SetActiveRecursively(true);
            }
        }
        base.OnDefeated();
    }
    #endregion
}
