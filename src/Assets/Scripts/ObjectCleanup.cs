/*
 * Sets up the menu scene on load. It syncs the vibration checkbox with the stored "Vibration"
 * preference, stops PropManager's coroutines and hides its props. It then shows either the
 * first-launch splash screen or a fade back from gameplay. The public methods open and close the
 * quit-confirmation and buy-game popups, and the confirmed flag lets only the first button press
 * on an open quit popup take effect.
 */
using UnityEngine;
using System.Collections;
public class ObjectCleanup : MonoBehaviour
{
	public GameObject splashScreen;
	public GameObject loadingScreenFromGame;
	private CameraFade cameraFade;
	public GameObject confirmQuitPopup;
	public GameObject buyFullGamePopup;
	private bool confirmed;
	public UICheckbox vibrationCheckbox;
	
	private void Awake ()
	{
		// With no stored key, vibration defaults to on (1) and that value is written back.
		if(PlayerPrefs.HasKey("Vibration"))
		{
			if(PlayerPrefs.GetInt("Vibration") == 1)
			{
				vibrationCheckbox.isChecked = true;
			}
			else
			{
				vibrationCheckbox.isChecked = false;
			}
		}
		else
		{
			PlayerPrefs.SetInt("Vibration", 1);
			vibrationCheckbox.isChecked = true;
		}

		cameraFade = Camera.mainCamera.GetComponent<CameraFade>();
		PropManager.instance.StopAllCoroutines();
		
		foreach(GameObject go in PropManager.instance.props)
		{
			go.SetActiveRecursively(false);
		}

		// TapToContinueScreen.wasDisplayed is static, so it survives scene loads; the splash shows
		// once per run and later visits take the fade path.
		if(!TapToContinueScreen.wasDisplayed)
		{
			splashScreen.SetActiveRecursively(true);
			TapToContinueScreen.wasDisplayed = true;
		}
		else
		{
			loadingScreenFromGame.SetActiveRecursively(true);
			StartCoroutine(TransitionFromGame());
		}
	}

	private IEnumerator TransitionFromGame ()
	{
		cameraFade.StartFade(Color.black, 0.5f);
		yield return new WaitForSeconds(0.25f);
		loadingScreenFromGame.SetActiveRecursively(false);	
		yield return new WaitForSeconds(0.25f);
		cameraFade.StartFade(Color.clear, 0.5f);
	}
	
	public void DisplayQuitConfirm ()
	{
		confirmed = false;
		confirmQuitPopup.SetActiveRecursively(true);
	}

	public void DisplayBuyGamePopup ()
	{
		buyFullGamePopup.SetActiveRecursively(true);
	}

	public void OkayBuyGame ()
	{
		buyFullGamePopup.SetActiveRecursively(false);
	}

	public void CancelQuit ()
	{
		if(!confirmed)
		{
			confirmed = true;
			confirmQuitPopup.SetActiveRecursively(false);
		}
	}

	public void ConfirmQuit ()
	{
		if(!confirmed)
		{
			confirmed = true;
			Application.Quit();
		}
	}

	private void OnApplicationQuit ()
	{
		PlayerManager.Settings.SaveSettings();
	}

	private void OnActivate (bool isActive)
	{
		if(isActive)
		{
			PlayerPrefs.SetInt("Vibration", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Vibration", 0);
		}

		PlayerPrefs.Save();
	}
}
