using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubSelection : MonoBehaviour 
{    
    public List<GameObject> subs; //the list of subs that the player can choose from, this is intialized in the inspector
    
    private Vector3 subDisplayPosition; //where the submarine is displayed in the shop
    
    private Vector3 rightSubPosition;
    
    private Vector3 leftSubPosition; //positions for the next and previous submarines

    public float timeToMove; //how long we should take moving the submarines between positions

    public UISlider speedProgressBar;
    
    public UISlider fireRateProgressBar;
    
    public UISlider healthProgressBar;
    
    public UISlider dodgeProgressBar;
    
    public UILabel subNameLabel;
    
    bool newSide = false;
    
    public GameObject playButton;
    
    public AquariumManager aquariumManager;
    
	// Use this for initialization
	void Awake () 
    {
        StartCoroutine(RecalculateSliders());
        // The side slots sit at x = 5 and x = -5, at the selected sub's height and depth as of
        // Awake. They are not recomputed later.
        rightSubPosition = new Vector3 (5, subs[PlayerManager.SelectedCharacterIndex].transform.position.y, subs[PlayerManager.SelectedCharacterIndex].transform.position.z);
        leftSubPosition = new Vector3 (-5, subs[PlayerManager.SelectedCharacterIndex].transform.position.y, subs[PlayerManager.SelectedCharacterIndex].transform.position.z);
        subDisplayPosition = subs[PlayerManager.SelectedCharacterIndex].transform.position;
	}
    
    void OnEnable()
    {
        //when showing inventory, be sure the selected sub is in position
        
        ChangeLabels();
        
        //show the play button!
        StartCoroutine(DisplayPlayButton());
        
        if(!aquariumManager.IsSubDisplayed)
        {
            aquariumManager.ActivateCurrentSub();
            aquariumManager.MoveCurrentlySelectedSub(true);
            aquariumManager.IsSubDisplayed = true;
        }   
    }
    
    IEnumerator DisplayPlayButton()
    {
        yield return new WaitForSeconds(0.1f);
        
        EnableDisablePlayButton(PlayerManager.SelectedCharacterIndex);
    }
    
    /// <summary>
    /// Slides the current sub off one side and the next one in from the other, wrapping past either
    /// end of subs. SelectedCharacterIndex changes before the incoming move starts, so the
    /// correction vector and sliders use the new sub.
    /// </summary>
    private void MoveToNextSub(bool movingRight)
    {
        if(movingRight)
        {
            Transform subTransform = subs[PlayerManager.SelectedCharacterIndex].transform; //play animation from this sub to the left, we are moving right
            StartCoroutine(MoveForwardToPosition(subTransform.position, leftSubPosition, subTransform, true));
            
            if(PlayerManager.SelectedCharacterIndex != subs.Count - 1)//still have more to go
            {
                subTransform = subs[PlayerManager.SelectedCharacterIndex + 1].transform;//from right move to the center
                subTransform.position = rightSubPosition;
                
                // Pre-increment: the new index is stored, then passed on.
                EnableDisablePlayButton(++PlayerManager.SelectedCharacterIndex);
            }
            else
            {
                subTransform = subs[0].transform; //this might be the first of the subs
                subTransform.position = rightSubPosition;
                
                // Past the last sub, the selection wraps to index 0.
                EnableDisablePlayButton(PlayerManager.SelectedCharacterIndex = 0);
            }
            
            subTransform.gameObject.SetActiveRecursively(true);//show the sub
            
            //move to final position, take correction vector into account which is read from scriptable object
            StartCoroutine(MoveForwardToPosition(subTransform.position, subDisplayPosition+PlayerManager.Upgrades.SubAquariumDescriptions[PlayerManager.SelectedCharacterIndex].displayCorrectionVector, subTransform, false));
            StartCoroutine(RecalculateSliders());
        }   
        else
        {
            Transform subTransform = subs[PlayerManager.SelectedCharacterIndex].transform; //play animation from this sub to the right, we are moving left
            StartCoroutine(MoveForwardToPosition(subTransform.position, rightSubPosition, subTransform, true));
            
            if(PlayerManager.SelectedCharacterIndex > 0)//still have more to go
            {
                subTransform = subs[PlayerManager.SelectedCharacterIndex - 1].transform;//from left move to the center
                subTransform.position = leftSubPosition;
                
                EnableDisablePlayButton(--PlayerManager.SelectedCharacterIndex);
            }
            else
            {
                subTransform = subs[subs.Count - 1].transform; //this might be the last of the subs
                subTransform.position = leftSubPosition;
 
                // Before the first sub, the selection wraps to the last one.
                EnableDisablePlayButton(PlayerManager.SelectedCharacterIndex = subs.Count - 1);
            }
            
            subTransform.gameObject.SetActiveRecursively(true);//show the sub
            
            //move to final position, take correction vector into account which is read from scriptable object
            StartCoroutine(MoveForwardToPosition(subTransform.position, subDisplayPosition+PlayerManager.Upgrades.SubAquariumDescriptions[PlayerManager.SelectedCharacterIndex].displayCorrectionVector, subTransform, false));
            StartCoroutine(RecalculateSliders());
        }
        
    }
    
    void moveRight()
    {
        MoveToNextSub(true);
    }
    
    void moveLeft()
    {
        MoveToNextSub(false);
    }
    
    void ChangeLabels ()
    {
        StartCoroutine(RecalculateSliders());
    }
    
    /// <summary>
    /// Eases each bar toward the selected sub's stat for 2 * timeToMove seconds. Mathf.Lerp clamps
    /// its factor to 0..1, so with timeToMove 0.25 each frame closes half the gap, and from 0.5 up
    /// the bars jump straight to the target.
    /// </summary>
    IEnumerator RecalculateSliders()
    {
        float lerpStartTime = Time.time;
        
        while (Time.time < lerpStartTime + timeToMove * 2)
        {           
            speedProgressBar.sliderValue = Mathf.Lerp(speedProgressBar.sliderValue, PlayerManager.Upgrades.DisplaySubSpeed(PlayerManager.SelectedCharacterIndex), timeToMove*2);
            fireRateProgressBar.sliderValue = Mathf.Lerp(fireRateProgressBar.sliderValue, PlayerManager.Upgrades.DisplaySubFireRate(PlayerManager.SelectedCharacterIndex), timeToMove*2);
            healthProgressBar.sliderValue = Mathf.Lerp(healthProgressBar.sliderValue, PlayerManager.Upgrades.DisplaySubHealth(PlayerManager.SelectedCharacterIndex), timeToMove*2);
            dodgeProgressBar.sliderValue = Mathf.Lerp(dodgeProgressBar.sliderValue, PlayerManager.Upgrades.DisplaySubDodging(PlayerManager.SelectedCharacterIndex), timeToMove*2);
                        
            // Refreshed every frame, so a selection change mid-ease shows the right name.
            subNameLabel.text = subs[PlayerManager.SelectedCharacterIndex].name;
            
            yield return null;
        }
    }
    
    /// <summary>
    /// Moves a sub linearly over timeToMove seconds. With deactivate set, the sub is hidden
    /// afterwards unless it has become the selected one by then.
    /// </summary>
    public IEnumerator MoveForwardToPosition (Vector3 position, Vector3 target, Transform myTransform, bool deactivate)
    {
		float lerpStartTime = Time.time;
				
        //step forward while the ship hts its desired position
        while (Time.time < lerpStartTime + timeToMove)
        {
            myTransform.position = Vector3.Lerp(position, target, (Time.time - lerpStartTime)/(timeToMove));
            
            yield return null;
        }
        
        // The last frame of the loop stops short of the target, so it is set exactly here. A zero
        // timeToMove skips straight here.
        myTransform.position = target;
        
        //a sub brought back before it went off is the selected one again, so it stays on show
        if (deactivate && myTransform.gameObject != subs[PlayerManager.SelectedCharacterIndex])
        {
            myTransform.gameObject.SetActiveRecursively(false);
        }
    }
    
    /// <summary>
    /// SubCharacters must be indexed like subs. The play button shows only for unlocked subs.
    /// </summary>
    void EnableDisablePlayButton(int newIndex)
    {
        if(PlayerManager.Upgrades.SubCharacters[newIndex].isUnlocked)
        {
            playButton.SetActiveRecursively(true);
        }
        else
        {
            playButton.SetActiveRecursively(false);
        }
    }
    
}
