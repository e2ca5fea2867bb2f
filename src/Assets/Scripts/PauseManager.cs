/*
 * Handles the pause button and one shared confirmation popup, which either returns to the main
 * menu or quits. The two Display methods record the choice in returnToMainMenu, and activatedPopup
 * blocks a second open until CancelQuit resets it. Returning to the menu starts the fade coroutine
 * alongside the cleanup in ReturnToMainMenu. The coroutine loads the menu scene only after that
 * cleanup sets canLoadNextScene.
 */
using UnityEngine;
using System.Collections;

public class PauseManager : MonoBehaviour
{
	private CameraFade cameraFade;
	private bool canLoadNextScene;
	public float timeToFadeOnQuit;
	public GameObject confirmationPopupBox;
	public UILabel popupDescriptionLabel;
	private bool returnToMainMenu;
	private bool activatedPopup;
	
	private void Awake ()
	{
		cameraFade = Camera.mainCamera.GetComponent<CameraFade>();
	}

	private void OnClick ()
	{
		PauseChangeState();
	}

	public void PauseChangeState ()
	{
		// Pause toggling is ignored while the game-over screen is shown.
		if(!GameManager.DisplayGameOver)
		{
			if(!GameManager.GamePaused)
			{
				DisplayManager.Instance.PauseGame();
			}
			else
			{
				DisplayManager.Instance.UnPauseGame();
			}
		}
	}

	private void ReturnToMainMenu ()
	{
		StartCoroutine(FadeOnReturnToMenu());

		//	Save the most recent stats, unless the player is in the tutorial or playing for the first time
		if(!PlayerManager.Settings.playTutorial && !TutorialManager.Instance.FirstTimePlaying)
		{
			PlayerManager.Settings.SaveSettings();
		}

		//	Stop any lingering spawns or enemy attacks that might be happening
		foreach(SpawnableObject so in FindObjectsOfType(typeof(SpawnableObject)))
		{
			so.StopAllCoroutines();
		}

		GameManager.PlayerController.StopAllCoroutines();
		GameManager.PlayerCharacter.StopAllCoroutines();
		GameManager.ReturnToMainMenu();
		// WaitForSeconds in FadeOnReturnToMenu counts scaled time, so its waits only progress with
		// a nonzero timeScale; this resets it to 1.
		Time.timeScale = 1.0f;
		canLoadNextScene = true;
	}

	private IEnumerator FadeOnReturnToMenu ()
	{
		cameraFade.StartFade(Color.black, timeToFadeOnQuit);
	
		// Halfway through the fade to black, the popup, the in-game UI and this button's sprite
		// are hidden behind the loading screen.
		yield return new WaitForSeconds(timeToFadeOnQuit / 2.0f);
		confirmationPopupBox.SetActiveRecursively(false);
		DisplayManager.Instance.loadingScreen.SetActiveRecursively(true);

		foreach(GameObject go in DisplayManager.Instance.itemsDeActivatedOnExit)
		{
			go.SetActiveRecursively(false);
		}

		gameObject.GetComponent<UISprite>().enabled = false;

		yield return new WaitForSeconds(timeToFadeOnQuit / 2.0f);

		cameraFade.StartFade(Color.clear, timeToFadeOnQuit);
		
		yield return new WaitForSeconds(timeToFadeOnQuit);
		
		// Waits until ReturnToMainMenu has finished its cleanup before loading the menu scene.
		while(!canLoadNextScene)
		{
			yield return null;
		}
		
		Application.LoadLevel("Start Menu Paid");
	}
	
	private IEnumerator QuitGame ()
	{
		cameraFade.StartFade(Color.black, timeToFadeOnQuit);
		
		yield return new WaitForSeconds(timeToFadeOnQuit);
	}

	public void DisplayReturnToMainMenuPopup ()
	{
		if(!activatedPopup)
		{
			activatedPopup = true;
			returnToMainMenu = true;
			popupDescriptionLabel.text = Localization.instance.Get("CONFIRM_MAIN");
			confirmationPopupBox.SetActiveRecursively(true);
		}
	}

	public void DisplayQuitGamePopup ()
	{
		if(!activatedPopup)
		{
			activatedPopup = true;
			returnToMainMenu = false;
			popupDescriptionLabel.text = Localization.instance.Get("CONFIRM_QUIT");
			confirmationPopupBox.SetActiveRecursively(true);
		}
	}

	public void CancelQuit ()
	{
		activatedPopup = false;
		returnToMainMenu = false;
		confirmationPopupBox.SetActiveRecursively(false);
	}

	public void ConfirmQuit ()
	{
		if(returnToMainMenu)
		{
			ReturnToMainMenu();
		}
		else
		{
			PlayerManager.Settings.SaveSettings();
			Application.Quit();
		}
	}
}
