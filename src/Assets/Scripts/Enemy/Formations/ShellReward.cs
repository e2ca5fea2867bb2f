/*
 * Lays out a grid of shells plus some moving powerups as fixed offsets from the formation. The
 * offsets are computed once in Awake and applied to the objects on each enable. ResetShells sends
 * every shell and powerup through its own reset method.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShellReward : Formation {
    public int numberOfRows;
    public int numberOfColumns;
    public float spaceBetweenShells = 1f;
    public float topOffset;
    public int numberOfShellPowerups;
    public GameObject shellPowerup;

    /// <summary>
    /// Each entry pairs a component with its offset; foreach copies the structs, but they hold
    /// references, so calls through them act on the shared components.
    /// </summary>
    List<ShellRewardObject> shellRewards;
    List<ShellRewardPowerupObject> shellPowerups;

    void Awake () {
        float yPos = 0f;
        shellRewards = new List<ShellRewardObject> (numberOfRows * numberOfColumns);
        shellPowerups = new List<ShellRewardPowerupObject> (numberOfShellPowerups);

        Vector3 offset;
        for (int i = 0; i < numberOfRows; i++) {
            for (int j = 0; j < numberOfColumns; j ++) {
                GameObject go = (GameObject)Object.Instantiate (objectToLoad);
                go.transform.parent = transform;
                // The offset uses the current spacing before the spacing is re-rolled between 1
                // and 2, so the first shell uses the inspector value and each later one uses the
                // previous roll. Starting at 1 with rolls of 1.4 and 1.8, row 0 shells get z 0,
                // 1.4 and 3.6.
                offset = new Vector3 (0f, yPos + i * spaceBetweenShells, j * spaceBetweenShells);
                spaceBetweenShells = Random.Range (1f, 2f);

                shellRewards.Add (new ShellRewardObject (go.GetComponent <SingleShell> (), offset));
            }
        }
        for (int i = 0; i < numberOfShellPowerups; i ++) {
            GameObject go = (GameObject)Object.Instantiate (shellPowerup);
            Powerup powerup = go.GetComponent <Powerup> ();
            powerup.velocity = 0.5f;
            powerup.canMove = true;
            go.transform.parent = transform;
            // The y offset equals the play area's middle and is added to the formation's y in
            // OnEnable. The z offset is random up to the last rolled spacing times the column
            // count plus 1, so spacing 1.5 with 4 columns gives 0 to 7.
            offset = new Vector3 (0f, SideScrollerController.middle, Random.Range (0f, spaceBetweenShells * numberOfColumns + 1));
            shellPowerups.Add (new ShellRewardPowerupObject (go.GetComponent <Powerup> (), offset));
        }
    }

    void OnEnable () {
        if (GameObjectPools.DoneLoading) {
            // Adds the powerup count to the alive total on every enable, so each activation counts
            // its powerups again.
            GameManager.PowerupsAlive += numberOfShellPowerups;
            foreach (ShellRewardObject sro in shellRewards) {
                sro.RewardObject.MyTransform.position = gameObject.transform.position + sro.PositionOffset;
            }
            foreach (ShellRewardPowerupObject sro in shellPowerups) {
                sro.RewardObject.MyTransform.position = gameObject.transform.position + sro.PositionOffset;
            }
        }
    }

    public void ResetShells () {
        foreach (ShellRewardObject sro in shellRewards) {
            sro.RewardObject.ResetShell ();
        }
        foreach (ShellRewardPowerupObject sro in shellPowerups) {
            sro.RewardObject.ResetPowerup ();
        }
    }
}

/// <summary>
/// Pairs a shell with its offset from the formation position.
/// </summary>
public struct ShellRewardObject {
    private SingleShell rewardObject;
    private Vector3 positionOffset;

    public ShellRewardObject (SingleShell shell, Vector3 offset) { 
        rewardObject = shell;
        positionOffset = offset;
    }

    public SingleShell RewardObject {
        get { return rewardObject; }
        set { rewardObject = value; }
    }

    public Vector3 PositionOffset {
        get { return positionOffset; }
        set { positionOffset = value; }
    }
}

/// <summary>
/// Pairs a powerup with its offset from the formation position.
/// </summary>
public struct ShellRewardPowerupObject {
    private Powerup rewardObject;
    private Vector3 positionOffset;

    public ShellRewardPowerupObject (Powerup powerup, Vector3 offset) { 
        rewardObject = powerup;
        positionOffset = offset;
    }

    public Powerup RewardObject {
        get { return rewardObject; }
        set { rewardObject = value; }
    }

    public Vector3 PositionOffset {
        get { return positionOffset; }
        set { positionOffset = value; }
    }
}
