using UnityEngine;
using System.Collections;

/// <summary>
/// A flashing hazard. While CanHarmPlayer stays true, it toggles its lights and tint every 0.035 s
/// and deals 1 damage to Characters entering its trigger. When another script sets CanHarmPlayer to
/// false, the loop ends and the beam turns itself off.
/// </summary>
public class LaserBeam : MonoBehaviour  
{
		bool canHarmPlayer = true;
		public GameObject lightDisplay;
		public Light blastLight;
		private Renderer whiteLight;
		private Renderer myRenderer;
		private Color flashColor = Color.magenta;
		private Color originalColor;
		
	public bool CanHarmPlayer
		{
			get
			{
				return canHarmPlayer;
			}
			set
			{
				canHarmPlayer = value;
			}
		}	
		
	void Awake ()
		{
			whiteLight = lightDisplay.GetComponent<Renderer>();
			myRenderer = GetComponent<Renderer>();
			originalColor = myRenderer.material.GetColor("_TintColor");
		}
			
	void OnEnable()
		{	if(GameObjectPools.DoneLoading)
			{
				// The flag is re-armed on each activation, since an earlier run may have cleared
				// it.
				canHarmPlayer = true;
				StartCoroutine(FlashLight());
			}
		}
	
	IEnumerator FlashLight()
		{		
			yield return new WaitForSeconds(0.1f);
			while(gameObject.active && CanHarmPlayer)
			{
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
			// This runs one frame after the loop exits because CanHarmPlayer went false.
			gameObject.SetActiveRecursively(false);
		}
		
		void OnTriggerEnter (Collider other)
		{
			Character tempChar = other.gameObject.GetComponent<Character>();
			// The same flag gates damage, so a disarmed beam that is still active harms no one.
			if(tempChar != null && canHarmPlayer)
			{
				tempChar.Damage(1,13); //13 is the enemy id
			}
		}
}
