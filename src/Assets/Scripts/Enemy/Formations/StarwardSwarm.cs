/*
 * Stacks three enemies vertically at the formation's x and z each time it is enabled after pool
 * loading, then starts the check that disables the formation once all of them are inactive.
 */
using UnityEngine;

public class StarwardSwarm : Formation {
    public float bordersOffset;

    void Awake () {
        for (int i = 0; i < formationSize; i ++) {
            GameObject child = (GameObject)Object.Instantiate (objectToLoad);
            child.transform.parent = transform;
        }
        SetUpFormation ();
    }
    
    void OnEnable () {
        if (GameObjectPools.DoneLoading) {
            CheckForSwarm ();
            float topEdge = SideScrollerController.topEdge;
            float bottomEdge = SideScrollerController.bottomEdge;
            float middle = SideScrollerController.middle;

            Transform firstChild = transform.GetChild (0);
            // The top and middle enemies shift up by half of bordersOffset and the bottom one down
            // by the full amount: bordersOffset 2 puts them at top + 1, middle + 1 and bottom - 2.
            firstChild.transform.position = new Vector3 (MyTransform.position.x, topEdge + bordersOffset / 2, MyTransform.position.z);
            Transform secondChild = transform.GetChild (1);
            secondChild.transform.position = new Vector3 (MyTransform.position.x, middle + bordersOffset / 2, MyTransform.position.z);
            Transform thirdChild = transform.GetChild (2);
            thirdChild.transform.position = new Vector3 (MyTransform.position.x, bottomEdge - bordersOffset, MyTransform.position.z);
            EnableChildrenCheck ();
        }
    }
}
