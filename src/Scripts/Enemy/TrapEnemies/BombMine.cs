/*
 * A contact mine. On any collision it damages the player or another character, depending on the
 * colliding layer, then plays an explosion effect and sound at the mine's visual centre and hides
 * the mine and its collider. Enabling it after pooling has finished restores both and starts
 * StableBehaviour.
 */
using UnityEngine;
/// <summary>
/// Animations used:
/// - none
/// </summary>
public class BombMine : Enemy
{

    public GameObject mineTransform;
	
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
            // Undoes the hiding done by OnCollisionEnter, so a pooled mine can be hit again.
            mineTransform.renderer.enabled = true;
            rigidbody.collider.enabled = true;
            StartCoroutine(StableBehaviour());

        }
    }
	
	void OnCollisionEnter(Collision other)
	{
        if (other.gameObject.layer == 8)
        {
            GameManager.PlayerCharacter.Damage(1, CharacterNumber);
        }
        else if (other.gameObject.layer == 13 || other.gameObject.layer == 21)
        {
            // the torpedo's hit is counted by Enemy.OnDefeated
        }
        else if (other.gameObject.layer == 9)
        {
            Character otherCharacter = other.gameObject.GetComponent<Character>();

            // Falls back to the root object's Character when the hit collider sits on a child
            // object.
            if (otherCharacter == null)
            {
                otherCharacter = other.gameObject.transform.root.GetComponent<Character>();
            }

            if (otherCharacter != null)
            {
                otherCharacter.Damage(1, CharacterNumber);
            }
        }

        // Runs whatever the colliding layer, including layers that dealt no damage above.
        GameObject temp = GameObjectPools.instance.CreateEffect("CharacterExplosion");
        MyAudio.PlayOneShot(deathSoundEffect);
        if (temp != null)
        {
            temp.transform.position = mineTransform.renderer.bounds.center;
            temp.SetActiveRecursively(true);
        }
        mineTransform.renderer.enabled = false;
        rigidbody.collider.enabled = false;
    }
}
