/*
 * Base for enemy groups. Subclasses instantiate children in Awake and then call SetUpFormation,
 * which caches the transform and each child's Enemy. On enable they call CheckForSwarm before
 * positioning the children, since preparing an enemy also places it, and they finish with
 * EnableChildrenCheck.
 */
using UnityEngine;
using System.Collections;

public class Formation : MonoBehaviour {
    public int formationSize;
    private Transform myTransform;
    public Transform MyTransform {
        get { return myTransform; }
    }

    /// <summary>
    /// Filled by SetUpFormation in child order; a child without an Enemy component leaves a null
    /// entry.
    /// </summary>
    private Enemy[] characters;
    public Enemy[] Characters {
        get { return characters; }
        set { characters = value; }
    }

    private bool isSwarm;
    public bool IsSwarm {
        get { return isSwarm; }
        set { isSwarm = value; }
    }

    public GameObject objectToLoad;

    /// <summary>
    /// Sets up the formation.
    /// </summary>
    public void SetUpFormation () {
        // set up transform
        myTransform = transform;

        // set up characters
        characters = new Enemy[myTransform.childCount];
        for (int i = 0; i < myTransform.childCount; i ++) {
            characters[i] = myTransform.GetChild (i).GetComponent <Enemy> ();
        }
    }

    /// <summary>
    /// Every 2 seconds, counts the inactive children; when all of them are inactive (4 of 4, say),
    /// the whole formation is deactivated, which also ends this loop. With no children, 0 of 0
    /// counts as all, so the formation is deactivated at the first check.
    /// </summary>
    IEnumerator CheckChildren () {
        while (gameObject.active) {
            yield return new WaitForSeconds (2f);
            int charactersDead = 0;
            for (int i = 0; i < myTransform.childCount; i ++) {
                if (!myTransform.GetChild (i).gameObject.active) {
                    charactersDead ++;
                }
            }

            if (charactersDead == myTransform.childCount) {
                gameObject.SetActiveRecursively (false);
            }
        }
    }

    /// <summary>
    /// Enables the check of the children to see if they're all disabled. If so, the whole formation will get disabled.
    /// </summary>
    public void EnableChildrenCheck () {
        StartCoroutine (CheckChildren ());
    }

    /// <summary>
    /// Prepares every character first, which resets and places it, then turns on every child's
    /// swarm light when IsSwarm is set, overriding the light choice made during preparation.
    /// </summary>
    public void CheckForSwarm () {
        foreach (Enemy character in characters) {
            character.PrepareEnemyForGame ();
        }
        if (IsSwarm) {
            for (int i = 0; i < MyTransform.childCount; i ++) {
                Enemy child = Characters[i];
                child.swarmLight.enabled = true;
            }
        }
    }
}
