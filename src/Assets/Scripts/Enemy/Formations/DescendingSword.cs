/*
 * Builds a staggered four-enemy sword layout. Awake instantiates formationSize children, names
 * them SwordFish0, SwordFish1 and so on, and registers them through SetUpFormation. Each enable
 * after pool loading prepares the children through CheckForSwarm, positions the first four, and
 * starts the check that disables the formation once they are all gone.
 */
using UnityEngine;

public class DescendingSword : Formation {
    public float boundsOffset;
    public float verticalSpaceInBetween;
    public float horizontalSpaceInBetween;

    void Awake () {
        for (int i = 0; i < formationSize; i ++) {
            GameObject child = (GameObject)Object.Instantiate (objectToLoad);
            child.transform.parent = transform;
            child.gameObject.name = "SwordFish" + i;
        }
        SetUpFormation ();
    }

    void OnEnable () {
        if (GameObjectPools.DoneLoading) {
            CheckForSwarm ();

            // Two enemies sit boundsOffset inside the top and bottom edges, and two more sit
            // verticalSpaceInBetween beyond them. With top 10, bottom -10, boundsOffset 2,
            // vertical 1, horizontal 3 and formation z 100, children 0 to 3 land at y 8, -8, 9, -9
            // and z 103, 106, 100, 109; at least four children are needed.
            float yPosition1 = SideScrollerController.topEdge - boundsOffset;
            float yPosition2 = SideScrollerController.bottomEdge + boundsOffset;
            Transform firstChild = transform.GetChild (0);
            firstChild.transform.position = new Vector3 (MyTransform.position.x, yPosition1, MyTransform.position.z + horizontalSpaceInBetween);
            Transform secondChild = transform.GetChild (1);
            secondChild.transform.position = new Vector3 (MyTransform.position.x, yPosition2, MyTransform.position.z + 2 * horizontalSpaceInBetween);
            Transform thirdChild = transform.GetChild (2);
            thirdChild.transform.position = new Vector3 (MyTransform.position.x, yPosition1 + verticalSpaceInBetween, MyTransform.position.z);
            Transform fourthChild = transform.GetChild (3);
            fourthChild.transform.position = new Vector3 (MyTransform.position.x, yPosition2 - verticalSpaceInBetween, MyTransform.position.z + 3 * horizontalSpaceInBetween);
            EnableChildrenCheck ();
        }
    }
}
