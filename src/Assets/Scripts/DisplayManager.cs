/*
 * Drives the in-game HUD through one scene instance that other scripts reach via Instance. Most
 * effects run as coroutines started by small public methods: the swarm warning flash, the floating
 * special-shell number, the multiplier pulse, the dodge cooldown fill, the health circle lerp,
 * tutorial message slides and the boss sprite shake. PauseGame records the visibility of each
 * overlay before hiding it and freezing time, and UnPauseGame restores those recorded states. For
 * that reason an unpause is only meaningful after a pause. Time-based loops here read Time.time or
 * Time.deltaTime, so they stall while timeScale is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisplayManager : MonoBehaviour {	
	
	public UILabel shellsLabel;
	
	public GameObject pauseScreenPanel;
	
	public GameObject optionsObject;
	public InGameOptions optionHandler;
	
	public GameObject gameOverPanel;
	
	public UILabel accuracyLabel;
	public UILabel minutesAliveLabel;
	public UILabel bossesDefeatedLabel;
	public UILabel fishDefeatedLabel;
	public UILabel shellsCollectedLabel;
	public UILabel powerupsCollectedLabel;
	public UILabel finalScoreLabel;
	
	public UILabel swarmLabel;
	/// <summary>
	/// Written by PauseGame and read back by UnPauseGame, like the other previous...State fields.
	/// </summary>
	bool previousSwarmLabelState;	
	
	/// <summary>
	/// Awake replaces this reference with an inactive clone, and every later use goes to the clone.
	/// </summary>
	public GameObject specialShellLabel;
	TextMesh specialShellTextMesh;
	public UILabel multiplierLabel;
	/// <summary>
	/// Last multiplier written to the label. SetPlayerMultiplier compares against it to decide
	/// whether to animate.
	/// </summary>
	int previousMultiplier;
	public float multiplierAnimationLength;
	public int multiplierGrowthAmount;
	/// <summary>
	/// Original scale times multiplierGrowthAmount. For example, scale 1 with growth 2 gives a peak
	/// of 2.
	/// </summary>
	Vector3 multiplierMaxGrowthSize;
	Vector3 multiplierOriginalSize;
	Transform multiplierLabelTransform;
	
	public float timeSpecialLabelVisibile;
	public float specialLabelSpeed;
	
	/// <summary>
	/// True while DisplayNewMultiplier runs, so a second multiplier change cannot start an
	/// overlapping pulse.
	/// </summary>
	bool playingAnimation;
	
	public int numberOfFlashes;
	
	public Camera guiCamera;
	
	public GameObject waterFilter;
	
	public UIFilledSprite dodgeTexture;
	/// <summary>
	/// Seconds elapsed in the current dodge cooldown.
	/// </summary>
	float dodgeProgress;
	
	public UIFilledSprite healthCircleTexture;
	public UIFilledSprite healthCircleBackgroundTexture;
	public float healthChangeAnimationLength;
	
	public AudioClip dodgeChargedSoundEffect;
	
	public GameObject tutorialPanel;
	public UILabel tutorialDescriptionLabel;
	public UILabel duplicatedTutorialDescriptionLabel;
	public float tutorialLabelMoveDistance = 150;
	public UILabel tutorialTapLabel;
	public UITexture checkMarkTexture;
	bool previousCheckMarkState;
	
	public GameObject tutorialEndButtons;
	
	public float timeToMoveTutorialLabel;
	
	/// <summary>
	/// True only after a slide-in finishes. DisplayTutorialMessage clears it when any slide starts.
	/// </summary>
	bool tutorialMessageDisplayed;
	
	bool previousAchievementDisplay;
	
	public GameObject loadingScreen;
	public GameObject[] itemsDeActivatedOnExit;
	
	public UILabel dodgeInfoLabel;
	bool previousDodgeLabelState;
	bool previousControllerState;
	
	public bool TutorialMessageDisplayed 
	{
		get 
		{
			return tutorialMessageDisplayed;
		}
		set 
		{
			tutorialMessageDisplayed = value;
		}
	}

	bool upWarningPreviousState;
	bool torpedoWarningPreviousState;
	
	public UISprite sirenSprite;
	public UISprite hammerheadSprite;
	public UISprite leviathanSprite;
	public UISlider bossHealthBar;
		
	/// <summary>
	/// Prevents a second shake from starting while one is running.
	/// </summary>
	bool shakingBossSprite;
	UISprite spriteToShake;
	/// <summary>
	/// Must be set before BeginShakeBossSprite, because the shake reads this sprite's transform.
	/// </summary>
	public UISprite SpriteToShake
	{
		set
		{
			spriteToShake = value;
		}
	}
	
	/// <summary>
	/// Looks the manager up once and caches it. If none is in the scene, it logs an error and
	/// returns null.
	/// </summary>
	public static DisplayManager Instance 
	{
		get 
		{
			if(instance == null) 
			{			
				instance = (DisplayManager)FindObjectOfType(typeof(DisplayManager));
				if (!instance)
				{
					Debug.LogError ("Could not find an instance of DisplayManager");
				}
			}
			return instance;
		}
	}
	private static DisplayManager instance;
	
	/// <summary>
	/// Starts at 1 (a full circle) and is the starting point of the next health lerp.
	/// </summary>
	float previousHealthFraction = 1;
	
	/// <summary>
	/// The label is tinted red before it is cloned, so the clone used afterwards is red, and the
	/// clone starts hidden. The multiplier base and peak scales are cached here for the pulse
	/// animation.
	/// </summary>
	void Awake()
	{
		specialShellLabel.renderer.material.color = Color.red;
		GameObject tempObject = (GameObject)Instantiate(specialShellLabel.gameObject);
		tempObject.active = false;
		specialShellLabel = tempObject;
		specialShellTextMesh = specialShellLabel.GetComponent<TextMesh>();
		
		multiplierLabelTransform = multiplierLabel.transform;
		multiplierOriginalSize = multiplierLabelTransform.localScale;
		multiplierMaxGrowthSize = multiplierOriginalSize * multiplierGrowthAmount;
	}
	
	public void BeginFlashSwarmLabel()
	{
		StartCoroutine(FlashSwarmLabel());
	} 
	
	/// <summary>
	/// Starts visible, holds 1.5 s while shown and 1 s while hidden, and toggles after each wait.
	/// With 4 flashes it goes shown, hidden, shown, hidden, shown, so an even count ends visible
	/// and an odd count ends hidden. When the player dies, the UILabel component is disabled and
	/// the loop stops.
	/// </summary>
	IEnumerator FlashSwarmLabel()
	{
		swarmLabel.gameObject.active = true;
		float timeOnScreen = 1.5f;
		float timeOffScreen = 1f;
		for(int i = 0; i < numberOfFlashes; ++i)
		{
			if(!swarmLabel.gameObject.active)
			{
				yield return new WaitForSeconds(timeOffScreen);
			}
			else
			{
				yield return new WaitForSeconds(timeOnScreen);
			}
			swarmLabel.gameObject.active = !swarmLabel.gameObject.active;
			if(GameManager.PlayerCharacter.isDead)
			{
				swarmLabel.enabled = false;
				break;
			}
		}
	}
	
	//calls display with this
	public void PlayerCollectedSpecialShell()
	{
		StartCoroutine(DisplaySpecialShellLabel());
	}
	
	//DisplaySpecialShellLabel
	public IEnumerator DisplaySpecialShellLabel()
	{
		// Shows one more than the count held by SpawnPowerups.
		specialShellTextMesh.text = (SpawnPowerups.Instance.SpecialShellsCollected + 1).ToString();
		Vector3 above = Vector3.up * 1f;
		// Starts one unit above the player and rises specialLabelSpeed units per second. With
		// speed 2 and 1.5 s visible, it climbs 3 units before hiding. Overlapping calls move the
		// same cloned label.
		specialShellLabel.transform.position = GameManager.PlayerTransform.position + above;
		specialShellLabel.gameObject.active = true;
		var startTime = Time.time;
		while(Time.time < startTime + timeSpecialLabelVisibile) 
		{
			specialShellLabel.transform.position += Vector3.up * specialLabelSpeed * Time.deltaTime;
			yield return null;
		}
		specialShellLabel.gameObject.active = false;
	}
	
	/// <summary>
	/// Only animates when the value differs and no pulse is running. For example, 2 to 3 while idle
	/// pulses, but 3 to 4 mid-pulse only changes the text. A value of 0 is also written to the
	/// stats' TorpedoMultiplier.
	/// </summary>
	public void SetPlayerMultiplier(int newMultiplier) 
	{
		if(previousMultiplier != newMultiplier && !playingAnimation)
		{
			playingAnimation = true;
			multiplierLabel.text = newMultiplier.ToString();
			StartCoroutine(DisplayNewMultiplier());			
			previousMultiplier = newMultiplier;
			
			if(newMultiplier == 0)
			{
				PlayerManager.Stats.TorpedoMultiplier = newMultiplier;
			}
		}
		else
		{
			multiplierLabel.text = newMultiplier.ToString();
			previousMultiplier = newMultiplier;
		}		
	}
	
	/// <summary>
	/// Grows for half of multiplierAnimationLength and shrinks for the other half. Each half can
	/// end early once the scale passes its bound, and afterwards the scale is snapped to the exact
	/// peak or original.
	/// </summary>
	IEnumerator DisplayNewMultiplier()
	{		
		float multiplierStep;
		//animate label getting bigger over half the time
		var startTime = Time.time;
		while(Time.time < (startTime + (multiplierAnimationLength / 2.0f))) 
		{
			if(multiplierLabelTransform.localScale.x >= multiplierMaxGrowthSize.x)
			{
				break;
			}
			multiplierStep = (float)multiplierGrowthAmount * 
				(Time.time / (startTime + (multiplierAnimationLength / 2.0f)));
			
			multiplierLabelTransform.localScale += 
				Vector3.one * multiplierStep;
			yield return null;
		}
		
		multiplierLabelTransform.localScale = multiplierMaxGrowthSize;		
		startTime = Time.time;
		//animate label shrinking over the second half of the time
		while(Time.time < (startTime + (multiplierAnimationLength / 2.0f))) 
		{
			if(multiplierLabelTransform.localScale.x <= multiplierOriginalSize.x)
			{
				break;
			}
			multiplierStep = (float)multiplierGrowthAmount * 
				(Time.time / (startTime + (multiplierAnimationLength / 2.0f)));
			
			multiplierLabelTransform.localScale -= 
				Vector3.one * multiplierStep;
			yield return null;
		}		
		multiplierLabelTransform.localScale = multiplierOriginalSize;
		playingAnimation = false;
	}
	
	/// <summary>
	/// Each overlay's active state is saved before that overlay is hidden, so UnPauseGame can
	/// restore exactly what was showing. The tutorial check mark and tap label are only touched
	/// when the tutorial is playing.
	/// </summary>
	public void PauseGame()
	{
		TutorialManager tutorialManager = TutorialManager.Instance;
		
		if(PlayerManager.Settings.playTutorial)
		{
			previousCheckMarkState = checkMarkTexture.gameObject.active;
			checkMarkTexture.gameObject.active = false;
			
			tutorialManager.DisplayTutorialInformation(false);
			tutorialTapLabel.gameObject.active = false;
		}
		
		upWarningPreviousState = tutorialManager.upArrowSprite.gameObject.active;
		tutorialManager.upArrowSprite.gameObject.active = false;
		
		torpedoWarningPreviousState = tutorialManager.torpedoSprite.gameObject.active;
		tutorialManager.torpedoSprite.gameObject.active = false;
		
		previousSwarmLabelState = swarmLabel.gameObject.active;
		
		previousDodgeLabelState = dodgeInfoLabel.gameObject.active;
		dodgeInfoLabel.gameObject.active = false;
		
		previousAchievementDisplay = PlayerManager.Achievements.achievementDisplayPanel.active;
		PlayerManager.Achievements.achievementDisplayPanel.SetActiveRecursively(false);
		
		swarmLabel.gameObject.active = false;
		
		previousControllerState = GameManager.PlayerController.ControllerEnabled;
		GameManager.PlayerController.ControllerEnabled = false;		
		
		// A timeScale of 0 halts the HUD coroutines that depend on time.
		Time.timeScale = 0;
		pauseScreenPanel.SetActiveRecursively(true);
		GameManager.GamePaused = true;
		
	}
	
	/// <summary>
	/// Besides restoring the saved states, this also closes the options panel and clears its flag,
	/// so resuming from the options screen leaves it hidden.
	/// </summary>
	public void UnPauseGame()
	{
		TutorialManager tutorialManager = TutorialManager.Instance;
		
		if(PlayerManager.Settings.playTutorial)
		{
			checkMarkTexture.gameObject.active = previousCheckMarkState;
			tutorialManager.DisplayTutorialInformation(true);
		}
		
		tutorialManager.upArrowSprite.gameObject.active = upWarningPreviousState;
		tutorialManager.torpedoSprite.gameObject.active = torpedoWarningPreviousState;
		
		GameManager.PlayerController.ControllerEnabled = previousControllerState;
		
		swarmLabel.gameObject.active = previousSwarmLabelState;
		
		dodgeInfoLabel.gameObject.active = previousDodgeLabelState;
		
		PlayerManager.Achievements.achievementDisplayPanel.SetActiveRecursively(previousAchievementDisplay);
		
		Time.timeScale = 1f;
		pauseScreenPanel.SetActiveRecursively(false);
		
		optionsObject.SetActiveRecursively(false);
		optionHandler.DisplayingOptions = false;
		
		GameManager.GamePaused = false;
	}
	
	public void BeginDodgeCooldown()
	{
		StartCoroutine(CooldownPlayerDodge());
	}
	
	/// <summary>
	/// Fills the dodge icon from 0 to 1 over timeBetweenDodges. For example, with 3 s the fill is
	/// 0.5 after 1.5 s. If the player dies first, the loop exits and CanDodge is left unchanged.
	/// </summary>
	public IEnumerator CooldownPlayerDodge()
	{
		float cooldownMax = GameManager.PlayerCharacter.timeBetweenDodges;
		dodgeProgress = 0f;
		
		while(!GameManager.PlayerCharacter.isDead && dodgeProgress <= cooldownMax)
		{
			dodgeProgress += Time.deltaTime;
			dodgeTexture.fillAmount = dodgeProgress / cooldownMax;
			yield return null;
		}
		if(!GameManager.PlayerCharacter.isDead)
		{
			dodgeTexture.fillAmount = 1;
			GameManager.PlayerCharacter.CanDodge = true;			
			GameManager.PlayerCharacter.MyAudio.PlayOneShot(dodgeChargedSoundEffect);
		}
	}
	
	public void ResetDodgeCooldown()
	{
		dodgeTexture.fillAmount = 1;
		GameManager.PlayerCharacter.CanDodge = true;
	}
	
	public void HealthDisplayChanged()
	{
		StartCoroutine(UpdateHealthDisplay());
	}
	
	IEnumerator UpdateHealthDisplay()
	{
		// Current health as a fraction, for example 30 of 100 gives 0.3.
		float currentHealthFraction = (float)GameManager.PlayerCharacter.currentHealthPoints / (float)GameManager.PlayerCharacter.startingHealthPoints;
		var startTime = Time.time;
		while(Time.time - startTime < healthChangeAnimationLength)
		{
			// Interpolates linearly from the last shown fraction to the new one across
			// healthChangeAnimationLength.
			healthCircleTexture.fillAmount = Mathf.Lerp(previousHealthFraction, currentHealthFraction, (Time.time - startTime) / healthChangeAnimationLength);
			yield return null;			
		}
		healthCircleTexture.fillAmount = currentHealthFraction;
		// Stored so the next change animates from this value.
		previousHealthFraction = currentHealthFraction;
	}
	
	/// <summary>
	/// Sprite names come from the character's healthSpriteName, with _dead for the background and
	/// _alive for the fill.
	/// </summary>
	public void ChangeHealthSprites()
	{
		//change background sprite
		healthCircleBackgroundTexture.spriteName = GameManager.PlayerCharacter.healthSpriteName + "_dead";
		//change display sprite
		healthCircleTexture.spriteName = GameManager.PlayerCharacter.healthSpriteName + "_alive";
		
	}
	
	/// <summary>
	/// When a message is already shown, it slides out and the new text slides in after
	/// timeToMoveTutorialLabel. Otherwise the text is set at once and slides in.
	/// </summary>
	public void ChangeTutorialMessage(string tutorialMessage)
	{	
		if(TutorialMessageDisplayed)
		{
			StartCoroutine(DisplayTutorialMessage(false));
			StartCoroutine(WaitForLabelMove(tutorialMessage));
		}	
		else
		{
			tutorialDescriptionLabel.text = tutorialMessage;
			StartCoroutine(DisplayTutorialMessage(true));
		}
	}
	
	/// <summary>
	/// Each frame lerps from the label's current position, so the motion eases out. A slide-out
	/// goes toward a point below the duplicate label and then places the label the same distance
	/// above it, so the next slide-in comes down from the top.
	/// </summary>
	IEnumerator DisplayTutorialMessage(bool display)
	{
		var startTime = Time.time;
		TutorialMessageDisplayed = false;
		
		if(display)
		{
			while(Time.time - startTime < timeToMoveTutorialLabel)
			{
				tutorialDescriptionLabel.cachedTransform.position = 
					Vector3.Lerp(tutorialDescriptionLabel.cachedTransform.position,
					duplicatedTutorialDescriptionLabel.cachedTransform.position,
					(Time.time - startTime) / timeToMoveTutorialLabel);
				yield return null;
			}
			TutorialMessageDisplayed = true;
		}
		else
		{	
			while(Time.time - startTime < timeToMoveTutorialLabel)
			{
				tutorialDescriptionLabel.cachedTransform.position =
					Vector3.Lerp(tutorialDescriptionLabel.cachedTransform.position,
					duplicatedTutorialDescriptionLabel.cachedTransform.position - (Vector3.up * tutorialLabelMoveDistance),
					(Time.time - startTime) / timeToMoveTutorialLabel);
				yield return null;
			}
			
			tutorialDescriptionLabel.cachedTransform.position =
				duplicatedTutorialDescriptionLabel.cachedTransform.position + (Vector3.up * tutorialLabelMoveDistance);
			TutorialMessageDisplayed = false;
		}
	}
	
	IEnumerator WaitForLabelMove(string newTutorialDescription)
	{
		yield return new WaitForSeconds(timeToMoveTutorialLabel);
		tutorialDescriptionLabel.text = newTutorialDescription;
		StartCoroutine(DisplayTutorialMessage(true));
	}
	
	public void DisplayTapToContinue(bool show)
	{
		tutorialTapLabel.gameObject.active = show;
	}
	
	public void DisplayTutorialEndButtons(bool show)
	{
		tutorialEndButtons.gameObject.SetActiveRecursively(show);
	}
	
	public void DisplayTutorialStepCheck(bool show)
	{
		checkMarkTexture.gameObject.active = show;
	}
	
	public void DisplayStoryUnlock()
	{
		StartCoroutine(StoryUnlock());
	}
	
	/// <summary>
	/// Shows the tutorial panel with the story unlock message for three seconds of scaled time.
	/// </summary>
	IEnumerator StoryUnlock()
	{
		tutorialPanel.SetActiveRecursively(true);
		ChangeTutorialMessage(Localization.instance.Get("STORY_UNLOCK"));
		yield return new WaitForSeconds(3.0f);
		tutorialPanel.SetActiveRecursively(false);
	}	
	
	public void ResetBossBattleSprites()
	{
		hammerheadSprite.gameObject.active = false;
		sirenSprite.gameObject.active = false;
		leviathanSprite.gameObject.active = false;
		bossHealthBar.gameObject.SetActiveRecursively(false);
		
	}
	
	public void BeginShakeBossSprite()
	{
		if(!shakingBossSprite)
		{
			StartCoroutine(ShakeBossSprite());
		}
	}
	
	/// <summary>
	/// For one second it applies a small random local rotation each frame, skipped while the game
	/// is paused, then puts back the rotation it started with.
	/// </summary>
	IEnumerator ShakeBossSprite()
	{
		shakingBossSprite = true;
		var originalRotation = spriteToShake.cachedTransform.rotation;
		var startTime = Time.time;
		while(Time.time < startTime + 1)
		{
			if(!GameManager.GamePaused)
			{
				spriteToShake.cachedTransform.RotateAroundLocal(Vector3.forward, Random.Range(-0.02f, 0.02f));
			}
			yield return null;
		}
		spriteToShake.cachedTransform.rotation = originalRotation;
		shakingBossSprite = false;
	}
}
