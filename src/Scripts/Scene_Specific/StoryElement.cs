using UnityEngine;

/// <summary>
/// A part of the story shown in the aquarium, unlocked by its linked badges
/// </summary>
public class StoryElement : MonoBehaviour
{
    // the object shown for this part of the story (the first sub when none is set)
    public GameObject objectToDisplay;
    public string displayName;
    public string displayText;
    // keys of the badges that unlock this part of the story
    public string[] linkedBadgesNames;

    public AquariumObject AquariumDisplay
    {
        get
        {
            if (objectToDisplay == null)
            {
                return PlayerManager.Upgrades.SubAquariumDescriptions[0];
            }

            return objectToDisplay.GetComponent<AquariumObject>();
        }
    }

    /// <summary>
    /// true when every linked badge is unlocked
    /// </summary>
    public bool IsUnlocked()
    {
        foreach (string badgeName in linkedBadgesNames)
        {
            Achievement badge = PlayerManager.Achievements.GetAchievement(badgeName);
            if (badge == null || !badge.unlocked)
            {
                return false;
            }
        }

        return true;
    }
}
