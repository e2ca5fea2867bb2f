/*
 * Alternates octopi between the top and bottom edges, spaced evenly along z. Awake gives each
 * child its starting goingUp flag before registering the children, and each enable after pool
 * loading positions every child and starts the all-inactive check.
 */
using UnityEngine;

public class OscillatingOctopi : Formation {
    public float octopiDistance;

    void Awake () {
        // Children alternate goingUp false, true, false and so on; OnEnable matches this by
        // putting even indices at the top edge and odd ones at the bottom.
        bool shouldGoUp = false;
        for (int i = 0; i < formationSize; i ++) {
            GameObject child = (GameObject)Object.Instantiate (objectToLoad);
            child.GetComponent <Position> ().goingUp = shouldGoUp;
            shouldGoUp = !shouldGoUp;
            child.transform.parent = transform;
        }
        SetUpFormation ();
    }
    
    void OnEnable () {
        if (GameObjectPools.DoneLoading) {
            CheckForSwarm ();

            float bottomEdge = SideScrollerController.bottomEdge;
            float topEdge = SideScrollerController.topEdge;
            // X is fixed at 2 rather than taken from the formation, and z steps by octopiDistance
            // per child: with distance 4 and formation z 80, child 0 is at the top at z 80, child
            // 1 at the bottom at z 84, and child 2 at the top at z 88.
            for (int i = 0; i < transform.childCount; i ++) {
                if (i % 2 == 0) {
                    transform.GetChild (i).transform.position = new Vector3 (2f, topEdge, MyTransform.position.z + octopiDistance * i);
                } else {
                    transform.GetChild (i).transform.position = new Vector3 (2f, bottomEdge, MyTransform.position.z + octopiDistance * i);
                }
            }
            EnableChildrenCheck ();
        }
    }
}
