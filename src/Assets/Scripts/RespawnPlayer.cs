/*
 * Click handler: starts play from the tutorial or respawns, per fromTutorial.
 */
using UnityEngine;

public class RespawnPlayer : MonoBehaviour
{
	public GameManager gameManager;
	public bool fromTutorial;

	private void OnClick ()
	{
		if(fromTutorial)
		{
			gameManager.StartGameFromTutorial();
		}
		else
		{
			gameManager.RespawnPlayer();
		}
	}
}
