using UnityEngine;
using System.Collections;

//	On the main camera: the colour laid over the screen, clear when nothing is faded
public class CameraFade : MonoBehaviour
{
	public Color screenOverlayColor = Color.clear;
	
	//	Move the overlay colour from the current one to newColor over fadeDuration seconds
	public void StartFade (Color newColor, float fadeDuration)
	{
		StopAllCoroutines();
		StartCoroutine(Fade(newColor, fadeDuration));
	}
	
	private IEnumerator Fade (Color newColor, float fadeDuration)
	{
		Color startColor = screenOverlayColor;
		float startTime = Time.time;
		
		while(Time.time < startTime + fadeDuration)
		{
			screenOverlayColor = Color.Lerp(startColor, newColor, (Time.time - startTime) / fadeDuration);
			yield return null;
		}
		
		screenOverlayColor = newColor;
	}
}
