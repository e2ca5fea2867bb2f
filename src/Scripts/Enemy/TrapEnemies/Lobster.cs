using UnityEngine;
using System.Collections;

/// <summary>
/// Animations used :
///  - Shoot
///  - All from Enemy.cs
/// </summary>
public class Lobster : ProjectileEnemy
{
    public SkinnedMeshRenderer lobsterMesh; //Set in inspector; necessary to remove model before clientside death cancels OnDefeated

    /// <summary>
    /// Hits during invincibility or after death are ignored entirely, and non-lethal hits play no
    /// animation.
    /// </summary>
    public override void Damage(int amount, int id)
    {
        if (invincibleCount <= 0 && !isDead)
        {
            LastHitID = id;
            currentHealthPoints -= amount; //currentHealthPoints increased by collision
            if (currentHealthPoints <= 0)
            {
                isDead = true;
            }

            #region Animation Logic
            if (isDead)
            {
                MyAnimation.PlayQueued("hit_death_pose", QueueMode.PlayNow);
                // This death path leaves lobsterMesh hidden after OnDefeated; OnDisable re-enables
                // it for pooled reuse.
                StartCoroutine(DeathAnimationWithoutReset(MyAnimation["hit_death_pose"].length));
            }
            #endregion
        }
    }

    public override void OnDefeated()
    {
        CreateShellReward();
        PlayerManager.Stats.EnemiesDefeated++;
        // Stats credit the defeat only when LastHitID is 0.
        if (LastHitID == 0) //On a multiplayer game, the killing id would be 0 by default
        {
            PlayerManager.Stats.DefeatedEnemy(CharacterNumber, CharacterName);
        }
        lobsterMesh.enabled = false;
    }
    //Editing the rest method to not reset the meshRenderer since it may cause troubles in multiplayer
    public IEnumerator DeathAnimationWithoutReset(float waitPeriod)
    {
        // The collider is disabled first so nothing collides during the death pose.
        MyCollider.enabled = false;
        yield return new WaitForSeconds(waitPeriod);
        DisplayExplosion();
        OnDefeated();
    }

    void OnDisable()
    {
        StopAllCoroutines();
        if (lobsterMesh != null)
        {
            lobsterMesh.enabled = true;
        }
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == 8 || other.gameObject.layer == 9)
        {
            // Requires a Character on the colliding object itself.
            other.gameObject.GetComponent<Character>().Damage(1, CharacterNumber);
        }
    }
}
