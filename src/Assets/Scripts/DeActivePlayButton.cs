/*
 * On each enable, waits a tenth of a second, then hides the play button if the selected character
 * is still locked.
 */
using UnityEngine;
using System.Collections;

public class DeActivePlayButton : MonoBehaviour 
{
	public GameObject playButton;
	
	void OnEnable()
	{
		StartCoroutine(DeActivePlay());
	}
	
	IEnumerator DeActivePlay()
	{
		yield return new WaitForSeconds(.1f);
		if(!PlayerManager.Upgrades.SubCharacters[PlayerManager.SelectedCharacterIndex].isUnlocked)
		{
			playButton.SetActiveRecursively(false);
		}
	}
	
}
