/*
 * Lines up three mines at the top edge, shifted by bordersOffset and spaced mineDistance apart
 * along z from the formation's position, each time the formation is enabled after pool loading.
 */
using UnityEngine;

public class HighMineField : Formation {
    public float bordersOffset;
    public float mineDistance;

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

            // Top edge 10, bordersOffset 1, mineDistance 4 and formation z 60 give mines at y 11
            // and z 60, 64 and 68; at least three children are needed.
            float topEdge = SideScrollerController.topEdge;
            Transform mine = transform.GetChild (0);
            mine.transform.position = new Vector3 (MyTransform.position.x, topEdge + bordersOffset, transform.position.z);
            mine = transform.GetChild (1);
            mine.transform.position = new Vector3 (MyTransform.position.x, topEdge + bordersOffset, transform.position.z + mineDistance);
            mine = transform.GetChild (2);
            mine.transform.position = new Vector3 (MyTransform.position.x, topEdge + bordersOffset, transform.position.z + mineDistance * 2);
            EnableChildrenCheck ();
        }
    }
}
