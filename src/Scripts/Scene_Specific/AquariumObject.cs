using UnityEngine;

/// <summary>
/// Used for displaying stuff in the player's aquarium
/// </summary>
public class AquariumObject : SpawnableObject
{
    /// <summary>
    /// this enemy/sub/object's description
    /// </summary>
    public string characterDescription;

    /// <summary>
    /// this enemy/sub/object's secondary description
    /// </summary>
    public string characterFunFact;

    /// <summary>
    /// the sound of the object as it enters the bubble (for the aquarium)
    /// </summary>
    public AudioClip aquariumEntranceSoundEffect;

    /// <summary>
    /// a vector to add to the position of the object that will correct its position in case it doesn't start centered
    /// </summary>
    public Vector3 displayCorrectionVector;

    /// <summary>
    /// how much should the object be rotated by initially?
    /// </summary>
    public float displayCorrectionRotation;

    /// <summary>
    /// doesn't do much - just goes right to SetReferences, which needs to be called for the scene it's in to find its localScale, MyColor, and MyAnimation
    /// </summary>
    void Awake()
    {
        // Runs during Instantiate when the prefab is active, so the references are set before
        // AquariumManager deactivates the instance.
        SetReferences();
    }

    /// <summary>
    /// plays the aquarium entrance sound for this object
    /// </summary>
    public void PlayAquariumEntrance()
    {
        // there can be mistakes where the object doesn't turn off properly. this handles it
        if (this.MyAudio != null && this.gameObject.active)
        {
            // PlayOneShot layers the clip over any sound already playing instead of replacing it.
            MyAudio.PlayOneShot(aquariumEntranceSoundEffect);
        }
    }
}
