/*
 * Shows a splash logo through a chain of coroutines: a wait, a fade in of the alpha, a hold of
 * splashScreenDuration, a fade out, then loading levelToLoad. Each stage starts the next.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour 
{
    public GUITexture logo; //the texture to display
    
    public float timeBeforeFade;
    
    public float fadeDuration;
    
    public float splashScreenDuration;
    
    public string levelToLoad; //scene to load after
	// Use this for initialization
	void Start () 
	{
        StartCoroutine(FadeInSplash());
	}
    
    IEnumerator FadeInSplash ()
    {
        yield return new WaitForSeconds(timeBeforeFade);
        
        // Alpha is elapsed time over fadeDuration; with fadeDuration 2, 0.5 s in gives alpha 0.25.
        float lerpStartTime = Time.time;
        
        while (Time.time < lerpStartTime + fadeDuration)
        {

            logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, Mathf.Lerp(0f, 1f, (Time.time - lerpStartTime)/(fadeDuration)));

            yield return null;
        }
        
        // The loop can end on a frame just short of full alpha, so the end value is set directly.
        logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, 1f);
        
        StartCoroutine(DisplaySplashScreen());
    }

    IEnumerator DisplaySplashScreen ()
    {
        yield return new WaitForSeconds(splashScreenDuration);
        StartCoroutine(FadeOutSplash());
    }
    
    IEnumerator FadeOutSplash ()
    {
        float lerpStartTime = Time.time;
        
        while (Time.time < lerpStartTime + fadeDuration)
        {

            logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, Mathf.Lerp(1f, 0f, (Time.time - lerpStartTime)/(fadeDuration)));

            yield return null;
        }
        
        
        logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, 0f);        
        // Loads the next scene only after the logo is fully transparent.
        Application.LoadLevel(levelToLoad);
    }
    
}
