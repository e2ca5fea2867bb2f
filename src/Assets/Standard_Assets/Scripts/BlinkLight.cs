/*
 * Toggles the attached light forever, keeping it off for timeOff and on for timeOn, with on
 * tracking whether the light is lit. Each enable starts another blink loop.
 */
using UnityEngine;
using System.Collections;

public class BlinkLight : MonoBehaviour 
{
	bool on = false;
	public float timeOn;
	public float timeOff;
	Light flashLight;
	
	void Awake()
	{
		flashLight = GetComponent<Light>();
	}
	
	void OnEnable()
	{
		StartCoroutine(Blink());
	}
	
	IEnumerator Blink()
	{
		while(true)
		{
			if(on )
			{				
				yield return new WaitForSeconds(timeOn);
			}
			else
			{
				yield return new WaitForSeconds(timeOff);
			}
			
			flashLight.enabled = !on;
			on = !on;
		}	
	}
}
