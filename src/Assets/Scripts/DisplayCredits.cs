/*
 * Rolls the localized credits text up the screen each time the object is enabled. The text is
 * rebuilt from localization keys on every enable, so a language change is picked up the next time
 * the credits are shown.
 */
using UnityEngine;
using System.Collections;

public class DisplayCredits : MonoBehaviour 
{
	public UILabel creditsLabel;
	public UILabel duplicateLabel;
	
	public float scrollSpeed;
	public float maximumYValue;
	
	void OnEnable()
	{
		// The duplicate label marks the start position, and the credits label jumps back to it on
		// every enable so each showing restarts at the bottom.
		creditsLabel.cachedTransform.position = duplicateLabel.cachedTransform.position;
		creditsLabel.text = Localization.instance.Get("CREDITS_MEMBER_A") + ":\n Alex Morgan\n\n"
			+ Localization.instance.Get("CREDITS_LEADPROG") + ":\n Sam Rivers\n\n" 
			+ Localization.instance.Get("CREDITS_PROJMAN") + ":\n Chris Tanner\n\n" 
			+ Localization.instance.Get("CREDITS_TDIRECTOR") + ":\n Jordan Blake\n\n"
			+ Localization.instance.Get("CREDITS_MEMBER_B") + ":\n Taylor Reed\n\n"
			+ Localization.instance.Get("CREDITS_MEMBER_C") + ":\n Casey Lane\n\n"
			+ Localization.instance.Get("CREDITS_MEMBER_D") + "\n\n"
			+ Localization.instance.Get("CREDITS_SFX") + ":\n Robin Hale\n\n"
			+ Localization.instance.Get("CREDITS_MEMBER_E") + ":\n Jamie Frost\n\n"
			+ Localization.instance.Get("CREDITS_BUSINESS") + ":\n Drew Palmer & Chris Tanner\n\n"
			+ Localization.instance.Get("CREDITS_QUALITY ASSURANCE") + "\n\n"
			+ Localization.instance.Get("FOUNDERS") + ":\n Alex Morgan & Chris Tanner\n\n"
			+ Localization.instance.Get("CREDITS_THANKS") +"\n\nMorgan Ellis\nAvery Quinn\nRiley Stone\n\n"
			+ Localization.instance.Get("CREDITS_FAMILY") + "\n\n"
			+ Localization.instance.Get("CREDITS_NUKEOUT") + "\n\nhttp://www.studio.example\n2013";
		StartCoroutine(ScrollCredits());
	}
	
	IEnumerator ScrollCredits()
	{
		yield return new WaitForSeconds(2.5f);
		// The loop ends once the object is deactivated or the label passes maximumYValue.
		// scrollSpeed is in units per second, so at 40 the label rises 40 units each second after
		// the 2.5 second hold.
		while(gameObject.active && creditsLabel.cachedTransform.position.y < maximumYValue)
		{			
			creditsLabel.cachedTransform.position += Vector3.up * (Time.deltaTime * scrollSpeed);
			yield return null;
		}
	}
}
