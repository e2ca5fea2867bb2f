/*
 * Plays a short blast effect. Each activation after the object pools finish loading flashes two
 * lights and swaps the material tint. It also hits any Character that enters its trigger for all
 * of its remaining health, and the object switches itself off after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class BigBlast : MonoBehaviour {

		public GameObject lightDisplay;
		public Light blastLight;
		private Renderer whiteLight;
		private Renderer myRenderer;
		private Color flashColor = Color.magenta;
		private Color originalColor;
		
	void Awake ()
		{
			whiteLight = lightDisplay.GetComponent<Renderer>();
			myRenderer = GetComponent<Renderer>();
			
			// The tint is cached here so the flash loop can restore it on alternate ticks.
			originalColor = myRenderer.material.GetColor("_TintColor");
		}
			
	void OnEnable()
		{
			if(GameObjectPools.DoneLoading)
			{
				StartCoroutine(FlashLight());
				StartCoroutine(DisableShot());
			}
		}
	
	IEnumerator FlashLight()
		{		
			yield return new WaitForSeconds(0.1f);
			while(gameObject.active)
			{
				// Both lights flip on every tick, and the tint chosen below follows whiteLight's
				// new state.
				whiteLight.enabled = !whiteLight.enabled;
				blastLight.enabled = !blastLight.enabled; 
			
				if (!whiteLight.enabled)
				{
					myRenderer.material.SetColor("_TintColor", flashColor);
				}
				else
				{
					myRenderer.material.SetColor("_TintColor", originalColor);
				}
				
				yield return new WaitForSeconds(0.035F);
			}
			yield return null;
		
		}
		
	IEnumerator DisableShot()
		{
			yield return new WaitForSeconds(1.5f);
			// Turning the object off ends the FlashLight loop, because that loop's condition
			// checks gameObject.active.
			gameObject.SetActiveRecursively(false);
		}
		
	void OnTriggerEnter (Collider other)
		{
			Character tempChar = other.gameObject.GetComponent<Character>();
			if(tempChar != null)
			{
				// The damage amount is currentHealthPoints, so one hit removes everything left,
				// credited to id 13.
				tempChar.Damage(tempChar.currentHealthPoints,13);
			}
		}
}
