using UnityEngine;

//	The options button of the pause screen: shows the volume sliders until the game is unpaused
public class InGameOptions : MonoBehaviour
{
	private bool displayingOptions;
	
	public bool DisplayingOptions
	{
		get
		{
			return displayingOptions;
		}
		set
		{
			displayingOptions = value;
		}
	}
	
	private void OnClick ()
	{
		if(!DisplayingOptions)
		{
			DisplayingOptions = true;
			DisplayManager.Instance.optionsObject.SetActiveRecursively(true);
		}
	}
}
