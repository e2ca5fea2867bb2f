/*
 * Holds two UISprite references set in the inspector; no behavior.
 */
using UnityEngine;

public class FirstTimeTutorial : MonoBehaviour {

	public UISprite goUpSprite;
	public UISprite torpedoSprite;
}
