/*
 * An area-damage trigger that lives for timeToLive seconds after being enabled, then stops its
 * particles and deactivates itself. Any damage it deals is attributed to creatorId, which Turtle
 * sets before activating it.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Animations used:
/// - none
/// </summary>
public class Mine : MonoBehaviour
{
    public float timeToLive;
    public ParticleSystem myParticleSystem;

    public int creatorId;
    bool ignoreCreator;

	void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.layer == 8)
        {
            // Layer 8 hits always go to GameManager.PlayerCharacter, not to the collider's own
            // object.
            GameManager.PlayerCharacter.Damage(1, creatorId);
        }
        else if (other.gameObject.layer == 9)
        {
            Enemy enemyScript = other.gameObject.GetComponent<Enemy>();
            // Skips the enemy whose CharacterNumber equals creatorId, so the spawner is not hit by
            // its own blast.
            if (enemyScript != null && enemyScript.CharacterNumber != creatorId)
            {
                enemyScript.Damage(1, creatorId);
            }
        }
	}

    void OnEnable()
    {
        if (GameObjectPools.DoneLoading)
        {
            if (myParticleSystem != null)
            {
                myParticleSystem.Play(true);
            }
            StartCoroutine(DisableGameObject());
        }
    }

    IEnumerator DisableGameObject()
    {
        // The particles are stopped before the object is deactivated.
        yield return new WaitForSeconds(timeToLive);
        if (myParticleSystem != null)
        {
            myParticleSystem.Stop(true);
        }
        gameObject.SetActiveRecursively(false);
    }
}
