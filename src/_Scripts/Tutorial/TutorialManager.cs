using UnityEngine;
using System.Collections;

/// <summary>
/// The tutorial manager.
/// </summary>
public class TutorialManager : MonoBehaviour {
	
	// Holds the tutorial step prefabs.
	public GameObject[] tutorialSteps;
	// The time to wait for displaying a warning to the player to tap the screen in order to continue.
	public float waitTapTime;
	
	// The following are used as flags.
	private bool canDisplayTapWarning;
	private bool tutorialOver;
	private bool previousTapState;
	
	// The tutorial step instances list.
	private TutorialStep[] stepInstances;
	/// <summary>
	/// 1 marks the instruction phase and 2 the completion phase. DisplayTapMessageToPlayer compares
	/// against it so a delayed warning from the other phase never shows.
	/// </summary>
	private int stepDescription;
	private bool readyToProceed;
	
	public UISprite upArrowSprite;
	public UISprite torpedoSprite;
	
	private bool firstTimePlaying = false;
	
	private DisplayManager displayManager;
	private static TutorialManager instance;
	public bool FirstTimePlaying { get { return this.firstTimePlaying; } set { this.firstTimePlaying = value; } }
	
	public static TutorialManager Instance
	{
		get
		{
			if (instance == null)
			{
				// Looked up lazily. If none exists, the error is logged and null is returned.
				instance = (TutorialManager) FindObjectOfType(typeof(TutorialManager));
				
				if (!instance)
				{
					Debug.LogError("Could not find an instance of TutorialManager");
				}
			}
			
			return instance;
		}
	}
	
	void Awake()
	{
		this.readyToProceed = false;
		this.canDisplayTapWarning = false;
		this.tutorialOver = false;
		this.stepDescription = 1;
		
		// All steps are instantiated inactive up front. ProcessSteps activates them one at a time.
		this.stepInstances = new TutorialStep[this.tutorialSteps.Length];
		
		// Generate tutorial step instances.
		for (int i = 0; i < this.tutorialSteps.Length; i++) {
			GameObject goStepInstance = (GameObject) Instantiate(this.tutorialSteps[i].gameObject);
			goStepInstance.active = false;
			this.stepInstances[i] = goStepInstance.GetComponent<TutorialStep>();
		}
		
	}
	
	/// <summary>
	/// Starts the tutorial.
	/// </summary>
	public void StartTutorial()
	{
		this.displayManager = DisplayManager.Instance;
		this.displayManager.tutorialPanel.SetActiveRecursively(true);
		StartCoroutine(this.ProcessSteps());
	}
	
	/// <summary>
	/// Handles the tutorial steps.
	/// </summary>
	private IEnumerator ProcessSteps () 
	{
		yield return new WaitForSeconds(3f);
		
		// Evaluate each step.
		foreach (TutorialStep step in this.stepInstances) {
			 
			// Display a step instance.
			step.gameObject.active = true;
			
			// Reset in case this instance has already completed once.
			step.Completed = false;
			
			// Controls are disabled before every step. Each step's PerformTutorialStep re-enables
			// only what it needs.
			GameManager.PlayerController.ControllerEnabled = false;
			GameManager.PlayerCharacter.CanDodge = false;
			GameManager.PlayerController.CanShoot = false;
			
			// Display the instructions of the step before performing it.
			if (step.instructionKey.Length > 0)
			{
				this.stepDescription = 1;
				step.DisplayTutorialStep();
			
				while (!this.readyToProceed)
				{
					if (!step.customPerformStep)
					{
						this.canDisplayTapWarning = true;
					
						if (this.displayManager.TutorialMessageDisplayed && !this.displayManager.tutorialTapLabel.gameObject.active)
						{
							// This can start a new delayed check every frame until the label
							// appears. Each one re-checks state before showing anything.
							StartCoroutine(this.DisplayTapMessageToPlayer(1));
						}
					}
						
					if (this.displayManager.TutorialMessageDisplayed)
					{
						// A touch, positive Vertical input or Torpedo input all advance, but only
						// once the message has finished displaying.
						if (Input.touchCount > 0 || Input.GetAxis("Vertical") > 0 || Input.GetAxis("Torpedo") > 0)
						{		
							this.canDisplayTapWarning = false;
							this.readyToProceed = true;
							this.displayManager.DisplayTapToContinue(false);
						}
					}
				
					yield return null;
				}
			}
			// Cleared so the completion phase waits for fresh input.
			this.readyToProceed = false;
			step.PerformTutorialStep();
			
			// Wait until the current step has been completed in order to continue.
			while (!step.Completed) {
				yield return null;
			}
			
			// Display a final message to users inside a step.
			if (step.completionKey.Length > 0) {
				this.stepDescription = 2;
				step.ConcludeTutorialStep();
				
				while (!this.readyToProceed)
				{
					if (this.displayManager.TutorialMessageDisplayed && !this.displayManager.tutorialTapLabel.gameObject.active)
					{
						// In this phase the warning is gated only by the message display, not by
						// customPerformStep.
						this.canDisplayTapWarning = true;
						StartCoroutine(this.DisplayTapMessageToPlayer(2));
					}
						
					if (this.displayManager.TutorialMessageDisplayed)
					{
						if (Input.touchCount > 0 || Input.GetAxis("Vertical") > 0 || Input.GetAxis("Torpedo") > 0)
						{		
							this.readyToProceed = true;
							this.canDisplayTapWarning = false;
							this.displayManager.DisplayTapToContinue(false);
						}
					}
				
					yield return null;
				}
			}
			this.readyToProceed = false;
			
			// Deactivating the step triggers OnDisable on it, e.g. PowerupsStep hiding its
			// powerup.
			step.gameObject.active = false;
			
		}
		
		this.tutorialOver = true;
		this.displayManager.DisplayTapToContinue(false);
		
		// A first-time run hands control back to the game already in progress. Otherwise
		// GameManager starts the game.
		if (this.FirstTimePlaying)
		{
			PlayerManager.Settings.playTutorial = false;
			this.displayManager.tutorialPanel.gameObject.SetActiveRecursively(false);
			this.displayManager.tutorialTapLabel.gameObject.active = false;
			this.displayManager.tutorialEndButtons.SetActiveRecursively(false);
			PlayerManager.Stats.ResetInGameStats();
			GameManager.PlayerController.enabled = true;
			GameManager.PlayerController.ControllerEnabled = true;
			GameManager.PlayerCharacter.CanDodge = false;
			GameManager.PlayerController.CanShoot = false;
			GameManager.PlayerController.RestartController();
			GameManager.StopAdvancingCamera = false;
		}
		else
		{
			GameManager.Instance.StartGameFromTutorial();
		}
	}
	
	/// <summary>
	/// Displays a message to player indicating to him to touch the screen in order to continue.
	/// </summary>
	private IEnumerator DisplayTapMessageToPlayer (int currentDescription)
	{
		yield return new WaitForSeconds(this.waitTapTime);
		
		// State is re-read after the delay, so a tap, a phase change or a pause in the meantime
		// suppresses the warning.
		if (!this.readyToProceed && this.canDisplayTapWarning && currentDescription == this.stepDescription && !GameManager.GamePaused)
		{		
			this.displayManager.DisplayTapToContinue(true);
		}
	}
	
	/// <summary>
	/// Displays or not the tutorial Information.
	/// </summary>
	/// <param name='show'>
	/// Show.
	/// </param>
	public void DisplayTutorialInformation (bool show)
	{		
		this.displayManager.tutorialPanel.SetActiveRecursively(show);
		
		if (show)
		{
			// Restores the tap label state saved when the panel was hidden.
			this.displayManager.DisplayTapToContinue(this.previousTapState);
			
			if (this.tutorialOver)
			{
				this.displayManager.DisplayTutorialEndButtons(true);
			}
		}
		else
		{
			// Saved before DisplayTapToContinue(false) clears the label.
			this.previousTapState = this.displayManager.tutorialTapLabel.gameObject.active;
			this.displayManager.DisplayTapToContinue(false);
			this.displayManager.DisplayTutorialEndButtons(false);
		}
	}
	
	/// <summary>
	/// Starts the up arrow warn.
	/// </summary>
	/// <param name='numberOfFlashes'>
	/// Number of flashes.
	/// </param>
	public void StartUpArrowWarn (int numberOfFlashes)
	{
		StartCoroutine(DisplayUpWarning(numberOfFlashes));
	}
	
	/// <summary>
	/// Starts the torpedo warn.
	/// </summary>
	public void TorpedoWarn ()
	{
		StartCoroutine(DisplayTorpedoWarning());		
	}
	
	private IEnumerator DisplayUpWarning (int loopCount)
	{
		bool displayed = false;
		
		// Each iteration toggles once, so on and off each count as one step. An odd loopCount
		// leaves the arrow visible. Example: loopCount 6 gives 3 flashes in 3.75 s.
		for(int i = 0; i < loopCount; i++)
		{
			displayed = !displayed;
			upArrowSprite.gameObject.active = displayed;
			
			if (displayed)
			{
				yield return new WaitForSeconds(0.75f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	private IEnumerator DisplayTorpedoWarning ()
	{
		bool displayed = false;
		
		// Flashing continues until StopAdvancingCamera is cleared elsewhere.
		while (GameManager.StopAdvancingCamera)
		{
			displayed = !displayed;
			torpedoSprite.gameObject.active = displayed;
			
			if (displayed)
			{
				yield return new WaitForSeconds(0.75f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	public void TutorialSpriteStatus (bool status)
	{
		this.upArrowSprite.gameObject.active = status;
		this.torpedoSprite.gameObject.active = status;
	}
}
