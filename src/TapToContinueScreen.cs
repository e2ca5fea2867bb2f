using UnityEngine;
using System.Collections;

public class TapToContinueScreen : MonoBehaviour 
{
    public GameObject shellsLabel, shellsSprite; //called and accessible from shop on start and on back
    
    public static bool wasDisplayed; //global access to see if sub selection can move
    
    /// <summary>
    /// Static, so it outlives scene loads. It starts true, and only the closing branch of EndSplash
    /// clears it.
    /// </summary>
    private static bool displayingSplashScreen = true;//had to use a second check for this, appeared to make sync issues
    
    public GameObject tapToContinueLabel;   //TAP TO CONTINUE label
    
    public GameObject storyPanel; // display start up story
    
    public float timeBeforeDisplayTapLabel;//amount of time before we should display the tap to continue label
    public float timeBeforeDisplayStory;//amount of time before showing the story
    
    public UILabel storyLabel;//text holder
    public float maximumYValue; //this is the height where we should stop scrolling
    
    public float scrollSpeed;//delta time * scroll speed
    
    public bool startGame;//are we starting the game - need to know for closing panel actions
    
    public bool stopScrolling;  //should we stop scrolling at a certain height
    
    public float heightBeforeStop; //stop scrolling at this height
    
    public AudioManager audioManager;
    
    public string levelToLoad; //for closing the screen and beginning the game

    void OnEnable ()
    {
        // The shell counter is hidden while the story shows and is brought back in EndSplash.
        shellsLabel.active = false;
        shellsSprite.active = false;
        
        StartCoroutine(DisplayTapToContinue());
        
        storyPanel.SetActiveRecursively(true);//display theb story panel
        StartCoroutine(ScrollStory());
    }
    
    IEnumerator DisplayTapToContinue ()
    {
        yield return new WaitForSeconds(timeBeforeDisplayTapLabel);
        
        tapToContinueLabel.SetActiveRecursively(true);
    }
    
    IEnumerator ScrollStory ()
    {
        yield return new WaitForSeconds(timeBeforeDisplayStory);
        
        // Scrolls up until maximumYValue, or until heightBeforeStop when stopScrolling is set.
        // Reaching either end closes the screen the same way a tap does.
        while (gameObject.active && storyLabel.cachedTransform.position.y < maximumYValue)
        {
            // scrollSpeed is in units per second: 0.5 moves the label half a unit each second.
            storyLabel.cachedTransform.position += Vector3.up * (Time.deltaTime * scrollSpeed);
            
            if (stopScrolling && storyLabel.cachedTransform.position.y > heightBeforeStop)
            {
                break;
            }
            
            yield return null;
        }
        
        EndSplash();
    }
    
    void OnClick ()//hookup the UI button onStart to this function!
    {
        EndSplash();
    }
    
    void EndSplash ()
    {
        
        // With startGame, the next scene loads and this screen's objects are left as they are.
        // Otherwise the screen closes and the shell counter returns.
        if(startGame)
        {
            audioManager.PressedPlay();
            Application.LoadLevel(levelToLoad);
        }
        else
        {
            displayingSplashScreen = false;
            shellsLabel.active = true;
            shellsSprite.active = true;
            
            tapToContinueLabel.active = false;
            storyPanel.SetActiveRecursively(false);
            gameObject.SetActiveRecursively(false);
        }

    }
    
    /// <summary>
    /// True only after the story screen has closed and wasDisplayed is set.
    /// </summary>
    public static bool CanMoveDisplaySub()
    {
         return(!displayingSplashScreen && wasDisplayed);//if we have not yet seen the story and screen is not yet displayed we cannot move!

    }

}
