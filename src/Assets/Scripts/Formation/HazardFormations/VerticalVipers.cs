/*
 * Spawns formationSize children once. On each enable after pooling has finished, it pins the first
 * four to alternating top and bottom lanes at this formation's x, stepping z back one unit per
 * child so no two share a depth. CheckForSwarm runs before the placement and EnableChildrenCheck
 * runs after it.
 */
using UnityEngine;

public class VerticalVipers : Formation
{
    public float boundsOffset;
    public float spaceInBetween;



    void Awake()
    {
        // OnEnable reads children 0 to 3, so formationSize must be at least 4.
        for (int i = 0; i < formationSize; i++)
        {
            GameObject child = (GameObject)Instantiate(objectToLoad);
            child.transform.parent = transform;
        }

        SetUpFormation();
    }

    void OnEnable()
    {
        if (GameObjectPools.DoneLoading)
        {
            CheckForSwarm();

            // Example: topEdge 10, bottomEdge -10, boundsOffset 2 and spaceInBetween 3 put the
            // children at y 8, -8, 11 and -11, so children 2 and 3 sit further out than 0 and 1 by
            // spaceInBetween.
            float topY = SideScrollerController.topEdge - boundsOffset;
            float bottomY = SideScrollerController.bottomEdge + boundsOffset;

            Transform childObject = transform.GetChild(0);

            childObject.transform.position =
                new Vector3(MyTransform.position.x, topY, MyTransform.position.z);


            childObject = transform.GetChild(1);
            childObject.transform.position =
                            new Vector3(MyTransform.position.x, bottomY, MyTransform.position.z - 1);


            childObject = transform.GetChild(2);
            childObject.transform.position =
                            new Vector3(MyTransform.position.x, topY + spaceInBetween, MyTransform.position.z - 2);


            childObject = transform.GetChild(3);
            childObject.transform.position =
                            new Vector3(MyTransform.position.x, bottomY - spaceInBetween, MyTransform.position.z - 3);


            EnableChildrenCheck();
        }

    }
}
