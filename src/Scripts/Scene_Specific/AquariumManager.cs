/*
 * Shows one item at a time in the centre of the screen, from five lists: player subs, enemies,
 * props, achievement badges and story elements. It fills the side labels with the localized name,
 * description, fun fact, progress and defeat counts, and slides items on and off the screen.
 * Category and left/right button methods update the index for the current list, wrapping at both
 * ends. They fill the labels through SetObjectForDisplay or DisplayBadgeProgress, then start two
 * MoveToNewPosition coroutines: one slides the old item away and deactivates it, the other brings
 * the new item to the centre. The canMove flag is cleared when a transition starts and set again
 * only when the incoming slide ends, so presses during a slide are ignored. Locked state comes
 * from PlayerManager achievements; locked items are tinted black and show placeholder text.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class is used in the Aquarium scene of the game
/// </summary>
public class AquariumManager : MonoBehaviour
{
    // these variables are used to show the numbers below characters and enemies if that's how this is being used:
    public UILabel timesDefeatedLabel, timesDefeatedByLabel, timesDefeatedDisplayLabel, timesDefeatedByDisplayLabel;
    // these variables are used to show info on the right side of the screen:
    public UILabel fishNameLabel, descriptionLabel, funFactLabel;
    /// <summary>
    /// The two badge sprites that DisplayBadgeProgress fills in turn; one slides out while the
    /// other, already holding the newly selected badge's image, slides in.
    /// </summary>
    public UISprite currentSprite, nextSprite;
    // used for the progress of the badges:
    public UILabel achievementProgressLabel;
    /// <summary>
    /// Shown only while badges are browsed; the label holds the selected achievement's
    /// rewardPoints.
    /// </summary>
    public UILabel shellRewardLabel;
    /// <summary>
    /// Hidden in Awake and by every category button except BadgesButtonPressed.
    /// </summary>
    public UISprite shellRewardSprite;

    /// <summary>
    /// Set to prefabs in the inspector; Awake replaces each entry with its own deactivated
    /// instance, so from then on the array holds scene objects.
    /// </summary>
    public GameObject[] aquariumEnemies;
    /// <summary>
    /// Parallel to aquariumEnemies: entry i is the AquariumObject component of enemy instance i,
    /// used for labels, defeat counts and the centre correction vector.
    /// </summary>
    private AquariumObject[] enemyDescriptions;
    /// <summary>
    /// Each category button and LeaveAquarium set one of these true and the others false; the Move
    /// methods test them in the order players, enemies, props, badges, story.
    /// </summary>
    private bool displayingPlayers, displayingEnemies, displayingBadges, displayingProps, displayingStory;
    /// <summary>
    /// Each list keeps its own index; it is reset to 0 when its category button is pressed and
    /// wraps at both ends when stepping.
    /// </summary>
    private int selectedPlayerIndex, selectedEnemyIndex, selectedBadgeIndex, selectedPropIndex, selectedStoryIndex;

    // these variables store some important stuff for sub movement (the initial position it's in, the currently selected object and its position, and initial/right/left positions):
    public Transform initialSubTransform;
    /// <summary>
    /// The centre slot, copied from initialSubTransform in Awake; incoming items target this plus
    /// their own displayCorrectionVector.
    /// </summary>
    private Vector3 initialSubPosition;
    /// <summary>
    /// The object now at the centre; every transition slides this one out, so it must be set before
    /// any button or move method runs, which Awake does.
    /// </summary>
    private GameObject currentlySelectedObject;
    /// <summary>
    /// Supplies the animation and entrance sound that MoveToNewPosition plays when a slide
    /// finishes.
    /// </summary>
    private AquariumObject currentlySelectedAquariumObject;
    /// <summary>
    /// Off-screen slots at x = 8 and x = -8, one unit lower in z than the centre, filled in by
    /// Awake.
    /// </summary>
    private Vector3 rightObjectPosition, leftObjectPosition;
    private bool evenBadgeIndex = true; // this is used only when displayingBadges = true, to keep track of back and forth motion between the two badge sprites to produce the turning page illusion

    // self explanatory:
    public float timeToMove = 5f;
    /// <summary>
    /// Holds the player sub objects; subs and PlayerManager.Upgrades.SubAquariumDescriptions are
    /// both indexed with selectedPlayerIndex.
    /// </summary>
    public SubSelection subSelection;

    /// <summary>
    /// Tint passed to SetColor for locked items; lockedDescription and lockedName are passed to
    /// Localization.Get as the placeholder keys for locked text.
    /// </summary>
    private Color lockedColor = Color.black;
    private string lockedDescription = "???????????????", lockedName = "?????";
    private Achievement relatedAchievement;
    /// <summary>
    /// canMove gates every category and move method: each clears it, and only the incoming slide's
    /// MoveToNewPosition sets it back to true.
    /// </summary>
    private bool isSubDisplayed = true, canMove = true;
    /// <summary>
    /// Set by SetObjectForDisplay from the lock state; MoveToNewPosition reads them to decide
    /// whether to start the current item's animation and entrance sound.
    /// </summary>
    private bool canCurrentPlayAnimation, canCurrentPlaySound, displayingAquarium;
    /// <summary>
    /// Prefabs carrying a StoryElement; like aquariumEnemies, Awake swaps each one for an inactive
    /// instance and keeps its component in storyComponents.
    /// </summary>
    public GameObject[] storyElements;
    private StoryElement[] storyComponents;

    /// <summary>
    /// Reset each time a new item's text is filled in, so the scrolling text panel starts from its
    /// reset position for every item.
    /// </summary>
    public UIDraggablePanel draggablePanel;

    public bool IsSubDisplayed
    {
        get
        {
            return isSubDisplayed;
        }
        set
        {
            isSubDisplayed = value;
        }
    }

    public bool DisplayingAquarium
    {
        get
        {
            return displayingAquarium;
        }
        set
        {
            this.displayingAquarium = value;
        }
    }

    /// <summary>
    /// do some object instantiation up here. this is used so that the objects will be initialized before the PlayerManager tries to use them to track stats
    /// (Unity's build-in order of script execution only takes script order in scene into account, but "persistent script execution order" settings can change that)
    /// </summary>
    void Awake()
    {
        // Sized from aquariumEnemies so the two arrays always have the same length, which the
        // enemy wrap-around in the Move methods depends on.
        enemyDescriptions = new AquariumObject[aquariumEnemies.Length];

        initialSubPosition = initialSubTransform.position;
        // Example: a centre of (0, -1, 5) gives a right slot of (8, -1, 4) and a left slot of (-8,
        // -1, 4).
        rightObjectPosition = new Vector3(8, initialSubPosition.y, initialSubPosition.z - 1);
        leftObjectPosition = new Vector3(-8, initialSubPosition.y, initialSubPosition.z - 1);

        // Instances start inactive. Only the one being shown is switched on as it slides in, and
        // MoveToNewPosition switches it off again after it slides out.
        for (int i = 0; i < aquariumEnemies.Length; i++)
        {
            GameObject go = (GameObject)Instantiate(aquariumEnemies[i]);
            go.SetActiveRecursively(false);
            enemyDescriptions[i] = go.GetComponent<AquariumObject>();
            // Overwriting the prefab entry means that later lookups move the scene instance, not
            // the asset.
            aquariumEnemies[i] = go;
        }

        storyComponents = new StoryElement[storyElements.Length];
        for (int i = 0; i < storyElements.Length; i++)
        {
            GameObject go = (GameObject)Instantiate(storyElements[i]);
            go.SetActiveRecursively(false);
            storyComponents[i] = go.GetComponent<StoryElement>();
            storyElements[i] = go;
        }

        // Seeds the centre object with the first sub, so the first category press has something to
        // slide out.
        currentlySelectedObject = subSelection.subs[0];

        // The reward widgets belong to the badge view only and stay hidden until
        // BadgesButtonPressed.
        shellRewardLabel.gameObject.active = false;
        shellRewardSprite.gameObject.active = false;

        // Starts the global selection at 0, which matches the sub seeded as
        // currentlySelectedObject.
        PlayerManager.SelectedCharacterIndex = 0;
    }

    // this script is attached to buttons on top of a character's movie or sprite. take that character and display it:

    #region buttonPressed functions

    /// <summary>
    /// we pressed the button to see the player subs
    /// </summary>
    void PlayersButtonPressed()
    {
        // Ignored while this category is already shown or while a slide is running.
        if (!displayingPlayers && canMove)
        {
            DefeatedLabelsActive(true);
            shellRewardLabel.gameObject.active = false;
            shellRewardSprite.gameObject.active = false;

            selectedPlayerIndex = 0;
            GameObject subToShow = subSelection.subs[0];
            // The new item is placed at x = 5 in the centre row and slides in from there, a
            // shorter trip than from the x = 8 slot that the Move methods use.
            subToShow.transform.position = new Vector3(5, initialSubPosition.y, initialSubPosition.z);
            subToShow.gameObject.SetActiveRecursively(true);

            // Cleared before the two slides start; only the second coroutine, which passes
            // displayed = true, sets it back.
            canMove = false;
            // The outgoing slide ends by deactivating the old object.
            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, leftObjectPosition, currentlySelectedObject.transform, false));
            StartCoroutine(MoveToNewPosition(subToShow.transform.position, initialSubPosition + PlayerManager.Upgrades.SubAquariumDescriptions[0].displayCorrectionVector, subToShow.transform, true));
            // Sets currentlySelectedAquariumObject before the slides finish, so the animation and
            // sound at the end of the move belong to sub 0.
            SetObjectForDisplay(PlayerManager.Upgrades.SubAquariumDescriptions[0]);

            currentlySelectedObject = subSelection.subs[0];

            // evenBadgeIndex is reset so a later badge view starts by writing into currentSprite.
            displayingPlayers = true; displayingEnemies = false; displayingProps = false; displayingBadges = false; evenBadgeIndex = true; displayingStory = false;
        }
    }

    /// <summary>
    /// we pressed the button to see the enemies
    /// </summary>
    void EnemiesButtonPressed()
    {
        // Ignored while enemies are already shown or while a slide is running.
        if (!displayingEnemies && canMove)
        {
            canMove = false;
            DefeatedLabelsActive(true);
            
            shellRewardLabel.gameObject.active = false;
            shellRewardSprite.gameObject.active = false;

            selectedEnemyIndex = 0;
            // Always opens the enemy list at its first instance.
            GameObject targetToShow = aquariumEnemies[0];

            targetToShow.transform.position = new Vector3(5, initialSubPosition.y, initialSubPosition.z);
            targetToShow.gameObject.SetActiveRecursively(true);

            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, leftObjectPosition, currentlySelectedObject.transform, false));

            SetObjectForDisplay(enemyDescriptions[0]);
            // Runs after SetObjectForDisplay, so the defeat counters it switches on and fills are
            // what stays on screen, even where SetObjectForDisplay hid them for a locked enemy.
            SetDefeatedLabels(ref enemyDescriptions[0]);

            // The target is the centre slot plus enemy 0's own correction vector.
            StartCoroutine(MoveToNewPosition(targetToShow.transform.position, initialSubPosition + enemyDescriptions[0].displayCorrectionVector, targetToShow.transform, true));

            currentlySelectedObject = targetToShow;

            displayingEnemies = true; displayingPlayers = false; displayingProps = false; displayingBadges = false; evenBadgeIndex = true; displayingStory = false;
        }
    }

    void PropsButtonPressed()
    {
        if (!displayingProps && canMove)
        {
            canMove = false;
            DefeatedLabelsActive(true);

            shellRewardLabel.gameObject.active = false;
            shellRewardSprite.gameObject.active = false;

            selectedPropIndex = 0;
            // Props come from the shared PropManager instance; props[i] is paired with
            // AquariumPropContents[i].
            GameObject targetToShow = PropManager.instance.props[0];

            targetToShow.transform.position = new Vector3(5, initialSubPosition.y, initialSubPosition.z);
            targetToShow.gameObject.SetActiveRecursively(true);

            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, leftObjectPosition, currentlySelectedObject.transform, false));
            SetObjectForDisplay(PropManager.instance.AquariumPropContents[0]);

            // The incoming prop is offset from the centre by its AquariumPropContents entry's
            // correction vector.
            StartCoroutine(MoveToNewPosition(targetToShow.transform.position, initialSubPosition + PropManager.instance.AquariumPropContents[0].displayCorrectionVector, targetToShow.transform, true));
            currentlySelectedObject = targetToShow;

            displayingProps = true;
            displayingEnemies = false;
            displayingPlayers = false;
            displayingBadges = false;
            evenBadgeIndex = true;
            displayingStory = false;
        }
    }

    void BadgesButtonPressed()
    {
        if (!displayingBadges && canMove)
        {
            canMove = false;
            // The badge view is the only one that shows the shell reward, and it hides the defeat
            // counters.
            shellRewardLabel.gameObject.active = true;
            shellRewardSprite.gameObject.active = true;

            DefeatedLabelsActive(false);

            selectedBadgeIndex = 0;

            // badges
            currentSprite.transform.position = new Vector3(5, initialSubPosition.y, initialSubPosition.z);
            // The badge sprite itself is the object that slides in; nextSprite stays off until the
            // first step.
            currentSprite.gameObject.SetActiveRecursively(true);

            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, leftObjectPosition, currentlySelectedObject.transform, false));
            evenBadgeIndex = true;
            // With evenBadgeIndex just set to true, this writes badge 0 into currentSprite and
            // flips the flag to false, so the next step uses nextSprite.
            DisplayBadgeProgress();

            // Badges have no fun fact, so the text left from the previous item is cleared.
            funFactLabel.text = string.Empty;

            // There is no correction vector here, so the sprite goes to the exact centre.
            StartCoroutine(MoveToNewPosition(currentSprite.transform.position, initialSubPosition, currentSprite.transform, true));
            currentlySelectedObject = currentSprite.gameObject;

            displayingBadges = true; displayingProps = false; displayingEnemies = false; displayingPlayers = false; displayingStory = false;
        }
    }

    /// <summary>
    /// Story Button pressed
    /// </summary>
    void StoryButtonPressed()
    {
        if (!displayingStory && canMove)
        {
            DefeatedLabelsActive(true);
            shellRewardLabel.gameObject.active = false;
            shellRewardSprite.gameObject.active = false;

            selectedStoryIndex = 0;

            canMove = false;
            // A story element is shown through its AquariumDisplay object, not its own instance.
            GameObject targetToShow = storyComponents[0].AquariumDisplay.gameObject;
            targetToShow.transform.position = new Vector3(5, initialSubPosition.y, initialSubPosition.z);
            targetToShow.gameObject.SetActiveRecursively(true);

            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, leftObjectPosition, currentlySelectedObject.transform, false));
            
            StartCoroutine(MoveToNewPosition(targetToShow.transform.position, initialSubPosition, targetToShow.transform, true));
            currentlySelectedObject = targetToShow;

            // Fills the labels, resets the display's rotation and schedules its spin.
            SetObjectForDisplay(ref storyComponents[0]);

            displayingProps = false; displayingEnemies = false; displayingPlayers = false; displayingBadges = false; evenBadgeIndex = true; displayingStory = true;
        }
    }

    /// <summary>
    /// Move the object(s) in the Left direction, according to the type of object being displayed.
    /// </summary>
    void MoveLeftObject()
    {
        // The whole step is skipped while a slide is in progress, so rapid presses cannot start
        // overlapping transitions.
        if (canMove)
        {
            GameObject movingTo = null;
            // Stays zero for badges; every other branch overwrites it with the incoming item's own
            // vector.
            Vector3 correctionVector = Vector3.zero;
            
            canMove = false;

            if (displayingPlayers)
            {
                // Wrap-around: with 4 subs, index 0 goes to 3; any other index drops by one.
                if (selectedPlayerIndex == 0)
                {
                    movingTo = subSelection.subs[subSelection.subs.Count - 1].gameObject;
                    correctionVector = PlayerManager.Upgrades.SubAquariumDescriptions[subSelection.subs.Count - 1].displayCorrectionVector;
                    selectedPlayerIndex = subSelection.subs.Count - 1;
                }
                else
                {
                    movingTo = subSelection.subs[selectedPlayerIndex - 1].gameObject;
                    correctionVector = PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex - 1].displayCorrectionVector;
                    selectedPlayerIndex -= 1;
                }

                // Uses the already updated index, so the labels describe movingTo.
                SetObjectForDisplay(PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex]);
            }
            else if (displayingEnemies)
            {
                if (selectedEnemyIndex == 0)
                {
                    // Stepping left from the first enemy goes to the last; both arrays have the
                    // same length because Awake builds them together.
                    movingTo = aquariumEnemies[aquariumEnemies.Length - 1];
                    correctionVector = enemyDescriptions[enemyDescriptions.Length - 1].displayCorrectionVector;
                    selectedEnemyIndex = enemyDescriptions.Length - 1;
                }
                else
                {
                    movingTo = aquariumEnemies[selectedEnemyIndex - 1];
                    correctionVector = enemyDescriptions[selectedEnemyIndex - 1].displayCorrectionVector;
                    selectedEnemyIndex -= 1;
                }

                SetObjectForDisplay(enemyDescriptions[selectedEnemyIndex]);
                SetDefeatedLabels(ref enemyDescriptions[selectedEnemyIndex]);
            }
            else if (displayingProps)
            {
                if (selectedPropIndex == 0)
                {
                    // Wraps over props.Length, with AquariumPropContents indexed the same way.
                    movingTo = PropManager.instance.props[PropManager.instance.props.Length - 1].gameObject;
                    correctionVector = PropManager.instance.AquariumPropContents[PropManager.instance.props.Length - 1].displayCorrectionVector;
                    selectedPropIndex = PropManager.instance.props.Length - 1;
                }
                else
                {
                    movingTo = PropManager.instance.props[selectedPropIndex - 1].gameObject;
                    correctionVector = PropManager.instance.AquariumPropContents[selectedPropIndex - 1].displayCorrectionVector;
                    selectedPropIndex -= 1;
                }

                SetObjectForDisplay(PropManager.instance.AquariumPropContents[selectedPropIndex]);
            }
            else if (displayingBadges)
            {
                correctionVector = Vector2.zero;

                // The sprite is chosen from the flag before DisplayBadgeProgress flips it, so the
                // sprite that slides in is the one that call fills with the new badge. Example:
                // after the badge button the flag is false, so nextSprite is picked and filled,
                // and the flag turns true.
                if (evenBadgeIndex)
                {
                    movingTo = currentSprite.gameObject;
                }
                else
                {
                    movingTo = nextSprite.gameObject;
                }

                // Wraps over every entry of PlayerManager.Achievements.achievements.
                if (selectedBadgeIndex == 0)
                {
                    selectedBadgeIndex = PlayerManager.Achievements.achievements.Length - 1;
                }
                else
                {
                    selectedBadgeIndex -= 1;
                }

                DisplayBadgeProgress();
            }
            else if (displayingStory)
            {
                // Story indexes wrap in the same way, over storyComponents.
                if (selectedStoryIndex == 0)
                {
                    selectedStoryIndex = storyComponents.Length - 1;
                }
                else
                {
                    selectedStoryIndex--;
                }

                // If the element has no objectToDisplay, the first sub slides in as the visual,
                // while the labels still come from the story element.
                if(storyComponents[selectedStoryIndex].objectToDisplay == null)
                {
                    movingTo = subSelection.subs[0].gameObject;
                    correctionVector = PlayerManager.Upgrades.SubAquariumDescriptions[0].displayCorrectionVector;
                }
                else
                {
                    movingTo = storyComponents[selectedStoryIndex].AquariumDisplay.gameObject;
                    correctionVector = storyComponents[selectedStoryIndex].AquariumDisplay.displayCorrectionVector;
                }
                SetObjectForDisplay(ref storyComponents[selectedStoryIndex]);
            }

            // turn on the object we're on
            movingTo.transform.position = leftObjectPosition;
            // The item is moved to the left slot before it is switched on, so it is never shown at
            // its previous position.
            movingTo.SetActiveRecursively(true);

            // Stepping left: the old item leaves to the right and the new one enters from the
            // left, the mirror of MoveRightObject.
            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, rightObjectPosition, currentlySelectedObject.transform, false));
            StartCoroutine(MoveToNewPosition(movingTo.transform.position, initialSubPosition + correctionVector, movingTo.transform, true));

            // Reassigned after both coroutines have taken their transforms, so it does not affect
            // the slides already started.
            currentlySelectedObject = movingTo;
        }
    }

    /// <summary>
    /// Move in the Right direction.
    /// </summary>
    void MoveRightObject()
    {
        if (canMove)
        {
            GameObject movingTo = null;
            Vector3 correctionVector = Vector3.zero;

            canMove = false;

            if (displayingPlayers)
            {
                // Wrap-around: with 4 subs, index 3 goes to 0; any other index rises by one.
                if (selectedPlayerIndex == subSelection.subs.Count - 1)
                {
                    movingTo = subSelection.subs[0].gameObject;
                    correctionVector = PlayerManager.Upgrades.SubAquariumDescriptions[0].displayCorrectionVector;
                    selectedPlayerIndex = 0;
                }
                else
                {
                    movingTo = subSelection.subs[selectedPlayerIndex + 1].gameObject;
                    correctionVector = PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex + 1].displayCorrectionVector;
                    selectedPlayerIndex += 1;
                }

                SetObjectForDisplay(PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex]);
            }
            else if (displayingEnemies)
            {
                // Stepping right from the last enemy goes back to the first.
                if (selectedEnemyIndex == enemyDescriptions.Length - 1)
                {
                    movingTo = aquariumEnemies[0];
                    correctionVector = enemyDescriptions[0].displayCorrectionVector;
                    selectedEnemyIndex = 0;
                }
                else
                {
                    movingTo = aquariumEnemies[selectedEnemyIndex + 1];
                    correctionVector = enemyDescriptions[selectedEnemyIndex + 1].displayCorrectionVector;
                    selectedEnemyIndex += 1;
                }

                SetObjectForDisplay(enemyDescriptions[selectedEnemyIndex]);
                SetDefeatedLabels(ref enemyDescriptions[selectedEnemyIndex]);
            }
            else if (displayingProps)
            {
                // Props wrap at props.Length, as in MoveLeftObject.
                if (selectedPropIndex == PropManager.instance.props.Length - 1)
                {
                    movingTo = PropManager.instance.props[0].gameObject;
                    correctionVector = PropManager.instance.AquariumPropContents[0].displayCorrectionVector;
                    selectedPropIndex = 0;
                }
                else
                {
                    movingTo = PropManager.instance.props[selectedPropIndex + 1].gameObject;
                    correctionVector = PropManager.instance.AquariumPropContents[selectedPropIndex + 1].displayCorrectionVector;
                    selectedPropIndex += 1;
                }

                SetObjectForDisplay(PropManager.instance.AquariumPropContents[selectedPropIndex]);
            }
            else if (displayingBadges)
            {
                correctionVector = Vector2.zero;

                // Same alternation as MoveLeftObject: the sprite named by the flag is the one
                // DisplayBadgeProgress fills next.
                if (evenBadgeIndex)
                {
                    movingTo = currentSprite.gameObject;
                }
                else
                {
                    movingTo = nextSprite.gameObject;
                }

                // Going past the last achievement returns to index 0.
                if (selectedBadgeIndex == PlayerManager.Achievements.achievements.Length - 1)
                {
                    selectedBadgeIndex = 0;
                }
                else
                {
                    selectedBadgeIndex += 1;
                }

                DisplayBadgeProgress();
            }
            else if (displayingStory)
            {
                if (selectedStoryIndex == storyComponents.Length - 1)
                {
                    selectedStoryIndex = 0;
                }
                else
                {
                    selectedStoryIndex++;
                }

                // Falls back to the first sub when the element has nothing to display.
                if (storyComponents[selectedStoryIndex].objectToDisplay == null)
                {
                    movingTo = subSelection.subs[0].gameObject;
                    correctionVector = PlayerManager.Upgrades.SubAquariumDescriptions[0].displayCorrectionVector;
                }
                else
                {
                    movingTo = storyComponents[selectedStoryIndex].AquariumDisplay.gameObject;
                    correctionVector = storyComponents[selectedStoryIndex].AquariumDisplay.displayCorrectionVector;
                }
                SetObjectForDisplay(ref storyComponents[selectedStoryIndex]);
            }

            // Stepping right: the new item enters from the right slot.
            movingTo.transform.position = rightObjectPosition;
            movingTo.SetActiveRecursively(true);

            // The old item leaves to the left slot and is deactivated there.
            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, leftObjectPosition, currentlySelectedObject.transform, false));
            StartCoroutine(MoveToNewPosition(movingTo.transform.position, initialSubPosition + correctionVector, movingTo.transform, true));

            currentlySelectedObject = movingTo;
        }
    }

    /// <summary>
    /// "DisplayAquariumClicked" - taken out of the Start() function and put here due to instantiation problems with the PlayerManager: since this button is in the
    /// second scene displaying, and the PlayerManager.Start() had already executed, these singleton objects did exist. now they do from scratch.
    /// </summary>
    void DisplayAquarium()
    {
        // Resumes at the sub chosen elsewhere through PlayerManager, not at a local index.
        selectedPlayerIndex = PlayerManager.SelectedCharacterIndex;
        PlayerSub characterFishAssignedTo = PlayerManager.Upgrades.SubCharacters[PlayerManager.SelectedCharacterIndex];
        fishNameLabel.text = Localization.instance.Get(characterFishAssignedTo.CharacterName);
        // Subs have no defeat counts, so the counters and their captions are hidden and cleared.
        timesDefeatedDisplayLabel.gameObject.active = false;
        timesDefeatedByDisplayLabel.gameObject.active = false;

        timesDefeatedLabel.text = string.Empty;
        timesDefeatedByLabel.text = string.Empty;

        // Fills the labels directly instead of through SetObjectForDisplay, so no achievement
        // lookup or lock tint applies to this first view.
        descriptionLabel.text = Localization.instance.Get(PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex].characterDescription);
        funFactLabel.text = Localization.instance.Get(PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex].characterFunFact);
        // No achievement progress is shown for the opening sub.
        achievementProgressLabel.text = "N/A";

        displayingPlayers = true;

        currentlySelectedObject = subSelection.subs[selectedPlayerIndex];
        currentlySelectedAquariumObject = PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex];
        // The slide starts from initialSubTransform's position rather than the sub's current one;
        // when it ends, displayed = true sets canMove back to true.
        StartCoroutine(MoveToNewPosition(initialSubTransform.position, initialSubPosition + PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex].displayCorrectionVector, characterFishAssignedTo.transform, true));
    }

    /// <summary>
    /// "LeaveAquariumButtonClicked" - also taken out of Start() for the same reasons as DisplayAquarium()
    /// </summary>
    void LeaveAquarium()
    {
        // Animates only when another category is shown; if subs are already shown, only the state
        // is reset.
        if (!displayingPlayers)
        {
            // Halts any unfinished slide or spin where it is, so it cannot fight the return slide.
            StopAllCoroutines();
            StartCoroutine(MoveToNewPosition(currentlySelectedObject.transform.position, leftObjectPosition, currentlySelectedObject.transform, false));
            // Brings back the sub that was last browsed in the player list.
            subSelection.subs[selectedPlayerIndex].SetActiveRecursively(true);

            StartCoroutine(MoveToNewPosition(initialSubTransform.position, initialSubPosition + PlayerManager.Upgrades.SubAquariumDescriptions[selectedPlayerIndex].displayCorrectionVector,
                subSelection.subs[selectedPlayerIndex].transform, true));
        }
        displayingPlayers = true;
        displayingEnemies = false; displayingProps = false; displayingBadges = false; displayingStory = false;

        // Stores the browsed sub as the global selection; the enemy and prop lists will reopen at
        // their first item.
        PlayerManager.SelectedCharacterIndex = selectedPlayerIndex;
        selectedEnemyIndex = 0;
        selectedPropIndex = 0;
    }
    #endregion

    /// <summary>
    /// Moves an object from a certain position to another position, using Lerp over <see cref="AquariumManager.timeToMove"/> seconds.
    /// </summary>
    /// <param name="position">The current position of the object</param>
    /// <param name="target">The target position of the object</param>
    /// <param name="go">The object's transform</param>
    /// <param name="displayed">A flag for if the object needs to be displayed or not</param>
    /// <returns></returns>
    public IEnumerator MoveToNewPosition(Vector3 position, Vector3 target, Transform go, bool displayed)
    {
        // Example with timeToMove = 5: after 2.5 seconds the fraction is 0.5, so the object sits
        // halfway between position and target.
        float startTime = Time.time;
        while (Time.time < startTime + timeToMove)
        {
            go.transform.position = Vector3.Lerp(position, target, (Time.time - startTime) / timeToMove);
            yield return null;
        }
        // Snaps to the exact target, since the last loop frame ends short of fraction 1.
        go.transform.position = target;

        // Outgoing objects are switched off; only an incoming slide restores canMove.
        if (!displayed)
        {
            // if it's a character, stop moving
            if (go.gameObject.layer == 24 && go.animation != null)
            {
                // Objects on layer 24 that have an Animation component stop animating before they
                // are deactivated.
                go.animation.Stop();
            }
            go.gameObject.SetActiveRecursively(false);
        }
        else
        {
            canMove = true;
        }

        // Runs at the end of both slides of a transition and reads whichever item is current at
        // that moment; the animation starts only if it is not already playing and the lock state
        // allows it.
        if (currentlySelectedAquariumObject.MyAnimation != null && !currentlySelectedAquariumObject.MyAnimation.isPlaying && canCurrentPlayAnimation)
        {
            currentlySelectedAquariumObject.MyAnimation.Play();
        }

        // Gated by the lock state; PlayAquariumEntrance also needs an audio source and an active
        // object.
        if (canCurrentPlaySound)
        {
            currentlySelectedAquariumObject.PlayAquariumEntrance();
        }
    }

    /// <summary>
    /// A quick way to activate the current sub.
    /// </summary>
    public void ActivateCurrentSub()
    {
        // Uses the global selection index, not selectedPlayerIndex.
        subSelection.subs[PlayerManager.SelectedCharacterIndex].SetActiveRecursively(true);
    }

    /// <summary>
    /// A quick way to move the current sub, used in the Tutorial.
    /// </summary>
    /// <param name="onScreen"></param>
    public void MoveCurrentlySelectedSub(bool onScreen)
    {
        // On screen slides the sub to the centre and leaves it active; off screen slides it to the
        // left slot and deactivates it.
        if (onScreen)
        {
            // Uses MoveSubFromTutorial, so canMove, animation and sound are left untouched.
            StartCoroutine(MoveSubFromTutorial(subSelection.subs[PlayerManager.SelectedCharacterIndex].transform.position, initialSubPosition,
                subSelection.subs[PlayerManager.SelectedCharacterIndex].transform, false));
        }
        else
        {
            StartCoroutine(MoveSubFromTutorial(subSelection.subs[PlayerManager.SelectedCharacterIndex].transform.position, leftObjectPosition,
                subSelection.subs[PlayerManager.SelectedCharacterIndex].transform, true));
        }
    }

    /// <summary>
    /// A method to make the movement of the sub from the Tutorial page slower, so it is easier for the player to see.
    /// </summary>
    /// <param name="position">The current position of the sub</param>
    /// <param name="target">The target position to move to</param>
    /// <param name="go">The transform of the sub to move</param>
    /// <param name="disable">Whether to disable the object afterwards</param>
    /// <returns></returns>
    public IEnumerator MoveSubFromTutorial(Vector3 position, Vector3 target, Transform go, bool disable)
    {
        // Same timing as MoveToNewPosition, driven by timeToMove, but with no canMove, animation
        // or sound handling.
        float startTime = Time.time;
        while (Time.time < startTime + timeToMove)
        {
            go.transform.position = Vector3.Lerp(position, target, (Time.time - startTime) / timeToMove);
            yield return null;
        }
        go.transform.position = target;

        if (disable)
        {
            go.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// A quick routine to set the labels for a character or gameobject that appears on the left to what they are, so the player can see how many times he/she has defeated an object
    /// </summary>
    /// <param name="characterInformation">The character/gameobject to set the labels for</param>
    private void SetDefeatedLabels(ref AquariumObject characterInformation)
    {
        // The ref parameter is only read. The captions are switched on because other views may
        // have hidden them.
        this.timesDefeatedDisplayLabel.gameObject.active = true;
        this.timesDefeatedByDisplayLabel.gameObject.active = true;

        // Both counters are looked up by the item's CharacterNumber in PlayerManager.Stats.
        timesDefeatedLabel.text = PlayerManager.Stats.EnemyDefeatedDictionary[characterInformation.CharacterNumber].ToString();
        timesDefeatedByLabel.text = PlayerManager.Stats.PlayerDefeatedDictionary[characterInformation.CharacterNumber].ToString();
    }

    /// <summary>
    /// A quick routine to display what's needed to fulfill the currently selected achievement.
    /// Also displays the achievement or the locked achievement's information. Will always check for the next achievement so as to allow for turning-page animation illusion
    /// </summary>
    private void DisplayBadgeProgress()
    {
        // Reads selectedBadgeIndex, which callers must update before calling.
        Achievement originalAchieve = PlayerManager.Achievements.achievements[selectedBadgeIndex];

        this.timesDefeatedDisplayLabel.gameObject.active = false;
        this.timesDefeatedByDisplayLabel.gameObject.active = false;

        if (originalAchieve.unlocked)
        {
            // Unlocked badges show their description, a blank line and the UNLOCKED_ON label
            // followed by dateEarned.
            descriptionLabel.text = Localization.instance.Get(originalAchieve.unlockedDescription) + "\n";
            descriptionLabel.text += "\n" + Localization.instance.Get("UNLOCKED_ON") + ": " + originalAchieve.dateEarned;

            // Progress reads as progress over progressNeeded, for example "3 / 5".
            achievementProgressLabel.text = originalAchieve.progress + " / " + originalAchieve.progressNeeded;
        }
        else
        {
            descriptionLabel.text = Localization.instance.Get("TO_UNLOCK") + ": " + Localization.instance.Get(originalAchieve.lockedDescription);
            achievementProgressLabel.text = originalAchieve.progress + " / " + originalAchieve.progressNeeded;
        }

        fishNameLabel.text = Localization.instance.Get(originalAchieve.name);
        shellRewardLabel.text = originalAchieve.rewardPoints.ToString();

        // Writes into the sprite the flag names and flips the flag at the end, so consecutive
        // calls fill currentSprite, nextSprite, currentSprite in turn.
        if (evenBadgeIndex)
        {
            if (originalAchieve.unlocked)
            {
                currentSprite.spriteName = originalAchieve.unlockedSpriteName;
            }
            else
            {
                currentSprite.spriteName = originalAchieve.lockedSpriteName;
            }
            // Every badge is given the same fixed scale of 300, whatever the sprite's size.
            currentSprite.transform.localScale = Vector2.one * 300f;
        }
        else
        {
            if (originalAchieve.unlocked)
            {
                nextSprite.spriteName = originalAchieve.unlockedSpriteName;
            }
            else
            {
                nextSprite.spriteName = originalAchieve.lockedSpriteName;
            }
            nextSprite.transform.localScale = Vector2.one * 300f;
        }

        // The Move methods rely on this flip to pick the sprite for the next step.
        evenBadgeIndex = !evenBadgeIndex;
    }

    /// <summary>
    /// A method to set the current object being selected based off of the object given.
    /// </summary>
    /// <param name="characterInformation">The character to set.</param>
    private void SetObjectForDisplay(AquariumObject characterInformation)
    {
        draggablePanel.ResetPosition();

        currentlySelectedAquariumObject = characterInformation;
        // Looked up by CharacterName; a null result means no linked achievement, and the item is
        // then shown fully unlocked.
        Achievement correspondingAchievement = PlayerManager.Achievements.GetAchievement(characterInformation.CharacterName);

        // A scale factor of 0 keeps the object's current scale; 1.5 gives a uniform (1.5, 1.5,
        // 1.5).
        if (characterInformation.AquariumScaleFactor != 0)
        {
            characterInformation.gameObject.transform.localScale = characterInformation.AquariumScaleFactor * (Vector3.one);
        }
        
        if (correspondingAchievement != null)
        {
            if (correspondingAchievement.unlocked)
            {
                canCurrentPlayAnimation = true;
                characterInformation.SetColor(characterInformation.MyOriginalColor);

                descriptionLabel.text = Localization.instance.Get(characterInformation.characterDescription);
                fishNameLabel.text = Localization.instance.Get(characterInformation.CharacterName);

                // Layer 24 items never get a fun fact, locked or not.
                if (characterInformation.gameObject.layer != 24)
                {
                    funFactLabel.text = Localization.instance.Get(characterInformation.characterFunFact);
                }
                else
                {
                    funFactLabel.text = string.Empty;
                }
                canCurrentPlaySound = true;
            }
            else
            {
                canCurrentPlayAnimation = false;
                characterInformation.SetColor(lockedColor);
                // The unlock hint is the linked achievement's locked description.
                descriptionLabel.text = Localization.instance.Get("TO_UNLOCK") + ": \n" + Localization.instance.Get(correspondingAchievement.lockedDescription);
                if (characterInformation.gameObject.layer != 24)
                {
                    // The placeholder string is passed through Localization like any other key.
                    funFactLabel.text = Localization.instance.Get(lockedDescription);
                }
                else
                {
                    funFactLabel.text = string.Empty;
                }
                fishNameLabel.text = Localization.instance.Get(lockedName);

                // Layer 9 items keep their defeat counters while locked; on other layers the
                // counters are hidden and cleared.
                if (characterInformation.gameObject.layer != 9)
                {
                    timesDefeatedDisplayLabel.gameObject.active = false;
                    timesDefeatedByDisplayLabel.gameObject.active = false;

                    timesDefeatedLabel.text = string.Empty;
                    timesDefeatedByLabel.text = string.Empty;
                }
                canCurrentPlaySound = false;
            }
            // Shown for locked and unlocked items alike, for example "2 / 10".
            achievementProgressLabel.text = correspondingAchievement.progress + " / " + correspondingAchievement.progressNeeded;
        }
        else
        {
            // No achievement: the progress reads N/A and the full name, description and fun fact
            // are shown.
            achievementProgressLabel.text = "N/A";
            canCurrentPlayAnimation = true;

            fishNameLabel.text = Localization.instance.Get(characterInformation.CharacterName);
            descriptionLabel.text = Localization.instance.Get(characterInformation.characterDescription);
            if (characterInformation.gameObject.layer != 24)
            {
                funFactLabel.text = Localization.instance.Get(characterInformation.characterFunFact);
            }
            else
            {
                funFactLabel.text = string.Empty;
            }

            timesDefeatedLabel.text = string.Empty;
            timesDefeatedByLabel.text = string.Empty;
            timesDefeatedDisplayLabel.gameObject.active = false;
            timesDefeatedByDisplayLabel.gameObject.active = false;
            canCurrentPlaySound = true;
        }
    }

    /// <summary>
    /// A method to set the labels for the aquarium for the current Story Element being viewed.
    /// </summary>
    /// <param name="storyElement">The StoryElement to set.</param>
    private void SetObjectForDisplay(ref StoryElement storyElement)
    {
        draggablePanel.ResetPosition();

        fishNameLabel.text = Localization.instance.Get(storyElement.displayName);
        funFactLabel.text = string.Empty;
        timesDefeatedLabel.text = string.Empty;
        timesDefeatedByLabel.text = string.Empty;
        timesDefeatedDisplayLabel.gameObject.active = false;
        timesDefeatedByDisplayLabel.gameObject.active = false;

        int unlockedAchievements;
        string lockedText;
        // The rotation is reset first, so each spin starts from the original pose.
        storyElement.AquariumDisplay.MyTransform.rotation = storyElement.AquariumDisplay.MyOriginalRotation;

        Achievement currentAchieve;

        if (storyElement.IsUnlocked())
        {
            // Unlocked elements show a full count: 3 linked badges give "3 / 3", and none gives "1
            // / 1" because of Mathf.Max.
            string correspondingAchievementsCount = Mathf.Max(storyElement.linkedBadgesNames.Length, 1).ToString();
            descriptionLabel.text = Localization.instance.Get(storyElement.displayText);
            storyElement.AquariumDisplay.SetColor(storyElement.AquariumDisplay.MyOriginalColor);
            achievementProgressLabel.text = correspondingAchievementsCount + " / " + correspondingAchievementsCount;
        }
        else
        {
            unlockedAchievements = 0;
            currentAchieve = null;
            lockedText = Localization.instance.Get("TO_UNLOCK") + ": \n";
            // Builds a comma-separated hint list: two linked badges give the TO_UNLOCK text, a
            // line break, the first locked description, ", " and the second. A name with no
            // achievement still adds the separator but no text.
            for (int i = 0; i < storyElement.linkedBadgesNames.Length; i++)
            {
                if (i != 0)
                {
                    lockedText += ", ";
                }
                currentAchieve = PlayerManager.Achievements.GetAchievement(storyElement.linkedBadgesNames[i]);
                if (currentAchieve != null)
                {
                    lockedText += Localization.instance.Get(currentAchieve.lockedDescription);
                }
                if (currentAchieve != null && currentAchieve.unlocked)
                {
                    unlockedAchievements++;
                }
            }

            // Every period in the hint becomes a space.
            lockedText = lockedText.Replace(".", " ");
            descriptionLabel.text = lockedText;
            storyElement.AquariumDisplay.SetColor(lockedColor);
            // Counts the linked badges already unlocked, for example "1 / 3".
            achievementProgressLabel.text = unlockedAchievements.ToString() + " / " + storyElement.linkedBadgesNames.Length;
        }

        // Makes the end-of-slide animation and sound use the display object.
        currentlySelectedAquariumObject = storyElement.AquariumDisplay;

        // A new spin coroutine is started on every call.
        StartCoroutine(SpinDisplayObject(storyElement.AquariumDisplay.MyTransform));
    }

    /// <summary>
    /// Switches the caption labels and the number labels together.
    /// </summary>
    private void DefeatedLabelsActive(bool active)
    {
        timesDefeatedByDisplayLabel.gameObject.active = active;
        timesDefeatedByLabel.gameObject.active = active;
        timesDefeatedDisplayLabel.gameObject.active = active;
        timesDefeatedLabel.gameObject.active = active;
    }

    /// <summary>
    /// a quick call to spin the center display object, or in other words, act as a store data card. This action takes place after 3 seconds.
    /// </summary>
    /// <param name="go">The transform of the object to spin.</param>
    /// <returns></returns>
    private IEnumerator SpinDisplayObject(Transform go)
    {
        // The spin begins only after a 3-second delay.
        yield return new WaitForSeconds(3f);
        // Rotates while the object is active; the loop ends once MoveToNewPosition deactivates it
        // after it slides out.
        if (go.gameObject.active)
        {
            while (go.gameObject.active)
            {
                // Turns about the local up axis, scaled by deltaTime so the speed does not depend
                // on the frame rate.
                go.RotateAroundLocal(Vector3.up, (1f * Time.deltaTime));
                yield return null;
            }
        }
        else
        {
            yield return null;
        }
    }
}
