using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the up alert when the player has passed the meteors.
/// </summary>
public class UpAlert : MonoBehaviour {
	
	private Transform myTransform;
	public int numberOfFlashes;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void OnEnable()
	{
		StartCoroutine(WarnPlayerOnPass());
	}
	
	private IEnumerator WarnPlayerOnPass()
	{
			
		yield return new WaitForSeconds(3f);
		while (myTransform.position.z > GameManager.PlayerTransform.position.z) {
			yield return new WaitForSeconds(1f);
		}
		
		// Doubled because DisplayUpWarning toggles once per iteration. Each flash is on for 0.75
		// s, then off for 0.5 s.
		TutorialManager.Instance.StartUpArrowWarn(numberOfFlashes*2);
	}
}
