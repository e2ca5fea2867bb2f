/*
 * Builds a row of hazard children under this formation. Each time it is enabled after pooling has
 * finished, it lays the first four out along z near the screen's bottom edge, each at a random
 * height. CheckForSwarm runs before the placement and EnableChildrenCheck runs after it.
 */
using UnityEngine;

public class ToxicWaste : Formation
{
    public float bordersOffset;
    public float barrelDistance;
    public float underOffset;
    void Awake()
    {
        // Clones objectToLoad formationSize times before SetUpFormation runs; OnEnable addresses
        // children 0 to 3, so formationSize must be at least 4.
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

            // Example: bottomEdge -10, underOffset 1 and bordersOffset 2 give each child a y
            // between -9 and -7, with z stepping by barrelDistance from one child to the next.
            float positionY = SideScrollerController.bottomEdge + underOffset;
            Transform childObject = transform.GetChild(0);
            childObject.transform.position =
                new Vector3(MyTransform.position.x, positionY + Random.Range(0, bordersOffset), MyTransform.position.z);

            childObject = transform.GetChild(1);
            childObject.transform.position =
                new Vector3(MyTransform.position.x, positionY + Random.Range(0, bordersOffset), MyTransform.position.z + barrelDistance);

            childObject = transform.GetChild(2);
            childObject.transform.position =
                new Vector3(MyTransform.position.x, positionY + Random.Range(0, bordersOffset), MyTransform.position.z + (2 * barrelDistance));

            childObject = transform.GetChild(3);
            childObject.transform.position =
                new Vector3(MyTransform.position.x, positionY + Random.Range(0, bordersOffset), MyTransform.position.z + (3 * barrelDistance));
            EnableChildrenCheck();
        }
    }
}
