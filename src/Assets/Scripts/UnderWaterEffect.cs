/*
 * Tints the camera background blue at startup, stores matching blue fog settings with fog switched
 * off, and replaces the skybox with noSkybox.
 */
using UnityEngine;
	
public class UnderWaterEffect : MonoBehaviour {
	
	private Material noSkybox;
	

	
	void Start () {
		Color fogColor 			= new Color(0.0f, 0.4f, 0.7f, 0.6f);
		Color cameraColor		= new Color(0.0f, 0.4f, 0.7f, 0.6f);
		
		camera.backgroundColor 	= cameraColor;
		RenderSettings.fog 				= false;
		RenderSettings.fogColor 		= fogColor;
		RenderSettings.fogDensity 		= 0;
		
		RenderSettings.skybox			= noSkybox;
	}
	
	void Update () {
		
	}
}
