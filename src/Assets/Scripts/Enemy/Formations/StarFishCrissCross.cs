/*
 * Moves two starfish backwards along z while they swing in opposite vertical sine waves around the
 * middle, crossing each other. Awake turns off their attack and gives them Stable movement. Each
 * enable places both at the middle and sets their wave signs, and UpdateCrossFish moves them every
 * frame until the formation is deactivated.
 */
using UnityEngine;
using System.Collections;

public class StarFishCrissCross : Formation {
    public float amplitude;
    public float angularFrequency;
    private float startTime;
    public float speed;
    private CrissCrossInfo[] crossers;

    void Awake () {
        crossers = new CrissCrossInfo[formationSize];
        StarFish child;
        for (int i = 0; i < formationSize; i++) {
            GameObject go = (GameObject)Object.Instantiate (objectToLoad);
            go.transform.parent = transform;
            child = go.GetComponent <StarFish> ();
            child.attackPlayer = false;
            child.movement = Enemy.MovementBehaviour.Stable;
            crossers[i] = new CrissCrossInfo ();
            crossers[i].MyCharacter = child;
        }
        SetUpFormation ();
    }
    
    void OnEnable () {
        if (GameObjectPools.DoneLoading) {
            float middle = SideScrollerController.middle;
            CheckForSwarm ();

            Transform starfish = transform.GetChild (0);
            starfish.transform.position = new Vector3 (MyTransform.position.x, middle, MyTransform.position.z);
            crossers [0].StartingYPosition = middle;
            // Opposite WaveOffset signs make the two paths mirror images. Entries beyond index 1
            // keep WaveOffset 0 and starting y 0, so their y is held at 0.
            crossers [0].WaveOffset = -1;
            starfish = transform.GetChild (1);
            starfish.transform.position = new Vector3 (MyTransform.position.x, middle, MyTransform.position.z);
            crossers [1].StartingYPosition = middle;
            crossers [1].WaveOffset = 1;
            EnableChildrenCheck ();

            StartCoroutine (UpdateCrossFish ());
        }
    }

    IEnumerator UpdateCrossFish () {
        // Time is measured from the coroutine start, so each enable restarts the wave at phase
        // zero with both starfish at the middle.
        startTime = Time.time;
        while (gameObject.active) {
            foreach (CrissCrossInfo cci in crossers) {
                if (!cci.MyCharacter.isDead) {
                    cci.MyCharacter.MyTransform.position -= new Vector3 (0f, 0f, speed * Time.deltaTime);
                    Vector3 temp = cci.MyCharacter.MyTransform.position;
                    // With amplitude 3 and angularFrequency π/2, one second in the sine is 1,
                    // putting the first starfish at middle - 3 and the second at middle + 3; they
                    // cross at the middle every 2 seconds.
                    float yPosition = cci.StartingYPosition + amplitude * cci.WaveOffset * Mathf.Sin (angularFrequency * (Time.time - startTime));
                    cci.MyCharacter.MyTransform.position = new Vector3 (temp.x, yPosition, temp.z);
                }
            }
            yield return null;
        }
        yield return null;
    }
}

/// <summary>
/// Per-starfish wave data. The foreach copy is only read, and the movement is applied through the
/// referenced character's transform.
/// </summary>
struct CrissCrossInfo {
    private Character myCharacter;
    private float startingYPosition;
    private int waveOffset;

    public Character MyCharacter {
        get { return myCharacter; }
        set { myCharacter = value; }
    }

    public float StartingYPosition {
        get { return startingYPosition; }
        set { startingYPosition = value; }
    }

    public int WaveOffset {
        get { return waveOffset; }
        set { waveOffset = value; }
    }
}
