/*
 * Places four cloned enemies in a diamond around the vertical middle of the play area each time
 * the formation is enabled after pool loading. CheckForSwarm prepares the enemies before they are
 * positioned, and EnableChildrenCheck then watches for all of them becoming inactive.
 */
using UnityEngine;

public class ExplodingCircle : Formation {
    public float distanceBetweenCharacters;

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

            // With distanceBetweenCharacters 2, middle 0 and formation z 50, the children sit at
            // (y, z) = (0, 50), (-2, 52), (2, 52) and (0, 54); at least four children are
            // required.
            float middle = SideScrollerController.middle;
            Transform firstChild = transform.GetChild (0);
            firstChild.transform.position = new Vector3 (MyTransform.position.x, middle, MyTransform.position.z);
            Transform secondChild = transform.GetChild (1);
            secondChild.transform.position = new Vector3 (MyTransform.position.x, middle - distanceBetweenCharacters, MyTransform.position.z + distanceBetweenCharacters);
            Transform thirdChild = transform.GetChild (2);
            thirdChild.transform.position = new Vector3 (MyTransform.position.x, middle + distanceBetweenCharacters, MyTransform.position.z + distanceBetweenCharacters);
            Transform fourthChild = transform.GetChild (3);
            fourthChild.transform.position = new Vector3(MyTransform.position.x, middle, MyTransform.position.z + distanceBetweenCharacters * 2);
            EnableChildrenCheck ();
        }
    }
}
