/*
 * Holds two sea horses near the top and bottom edges and, once the player has come close enough,
 * pushes them forward along z every frame. Awake instantiates the children as ProjectileEnemy with
 * Stable movement. Each enable positions the first two and restarts PositionSeaHorses, and the
 * formationArrived flag switches that coroutine from waiting to pushing.
 */
using UnityEngine;
using System.Collections;

public class SeaHorseEdges : Formation {
    private ProjectileEnemy[] seaHorses;
    public float distanceFromTop;
    public float distanceFromBottom;
    public float distanceFromEdge;
    private float cameraMoveSpeed;

    private float zEdge;
    private bool formationArrived;
    private SmoothCameraAdvance sca;

    void Awake () {
        seaHorses = new ProjectileEnemy[formationSize];
        ProjectileEnemy child;
        for (int i = 0; i < formationSize; i ++) {
            GameObject go = (GameObject)Object.Instantiate (objectToLoad);
            go.transform.parent = transform;
            child = go.GetComponent <ProjectileEnemy> ();
            child.movement = Enemy.MovementBehaviour.Stable;
            seaHorses[i] = child;
        }
        SetUpFormation ();
    }
    
    void OnEnable () {
        if (GameObjectPools.DoneLoading) {
            // The camera component and its pushAmount are read once, on the first enable after
            // pool loading, and reused afterwards.
            if (sca == null) {
                sca = Camera.main.GetComponent <SmoothCameraAdvance> ();
                cameraMoveSpeed = sca.pushAmount;
            }
            CheckForSwarm ();

            float topEdge = SideScrollerController.topEdge - distanceFromTop;
            float bottomEdge = SideScrollerController.bottomEdge + distanceFromBottom;
            Transform seaHorse = transform.GetChild (0);
            seaHorse.transform.position = new Vector3 (MyTransform.position.x, topEdge, MyTransform.position.z);
            seaHorse = transform.GetChild (1);
            seaHorse.transform.position = new Vector3 (MyTransform.position.x, bottomEdge, MyTransform.position.z);

            formationArrived = false;
            StartCoroutine (PositionSeaHorses ());
            EnableChildrenCheck ();
        }
    }

    IEnumerator PositionSeaHorses () {
        while (gameObject.active) {
            if (!formationArrived) {
                zEdge = GameManager.PlayerTransform.position.z + SideScrollerController.rightEdge;
                // Only the first sea horse is measured. With the player at z 100 and rightEdge 20,
                // zEdge is 120, so a sea horse at z 112 with distanceFromEdge 5 gives 8 > 5 and
                // pushing starts.
                if ((zEdge - seaHorses[0].MyTransform.position.z) > distanceFromEdge) {
                    formationArrived = true;
                }
            } else {
                for (int i = 0; i < seaHorses.Length; i ++) {
                    if (!seaHorses[i].isDead) {
                        // Each living sea horse moves forward by cameraMoveSpeed units per second;
                        // dead ones stay where they are.
                        seaHorses[i].MyTransform.position += Vector3.forward * cameraMoveSpeed * Time.deltaTime;
                    }
                }
            }
            yield return null;
        }
        yield return null;
    }
}
