/*
 * Jitters the camera and a HUD object about their local x axis for a set time, then eases both
 * back toward the rotations captured in Awake. A full shake, which may also vibrate the device,
 * and a gentler hit shake each end by starting the return coroutine, and that coroutine runs for
 * the same duration. While the game is paused every rotation step is skipped, but the time window
 * keeps running.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {

	public float shakeIntensity;
	public float shakeDuartion;
	public GameObject hud;
	
	private bool movingCameraBack = false;
	private Quaternion originalRotation,
							originalHUDRotation;
	/// <summary>
	/// Maximum degrees per frame that the return pass turns the camera; the HUD turns at a tenth of
	/// this.
	/// </summary>
	private float rotationFixSpeed = 0.5f;

	void Awake(){
		// The return pass aims at these rotations, so whatever pose the camera and HUD have at
		// load time is their resting pose.
		originalRotation = transform.rotation;
		originalHUDRotation = hud.transform.rotation;
	}
	
	public IEnumerator ShakeCamera(){
		float startTime = Time.time;
		
		// GetInt returns 0 for a missing key, so the device vibrates only once the stored
		// preference is exactly 1.
		if(PlayerPrefs.GetInt("Vibration") == 1){
			Handheld.Vibrate();
		}
		
		while(Time.time < startTime + shakeDuartion){
			if(!GameManager.GamePaused){
				transform.RotateAroundLocal(Vector3.right, Random.Range(-shakeIntensity, shakeIntensity));
				// The HUD range is a thirtieth of the camera's: with intensity 3 the camera
				// jitters up to ±3 degrees per frame and the HUD ±0.1.
				hud.transform.RotateAroundLocal(Vector3.right, Random.Range(-shakeIntensity / 30, shakeIntensity / 30));
			}
			yield return null;
		}
		
		StartCoroutine(FixCameraFromShake());
	}
	
	public IEnumerator ShakeCameraAfterHit(){
		float startTime = Time.time;
		
		
		while(Time.time < startTime + shakeDuartion){
			if(!GameManager.GamePaused){
				// The hit variant halves the camera range and gives the HUD a 45th of the
				// intensity.
				transform.RotateAroundLocal(Vector3.right, Random.Range(-shakeIntensity / 2, shakeIntensity / 2));
				hud.transform.RotateAroundLocal(Vector3.right, Random.Range(-shakeIntensity / 45, shakeIntensity / 45));
			}
			yield return null;
		}
		
		StartCoroutine(FixCameraFromShake());
	}
	
	
	private IEnumerator FixCameraFromShake(){
		float startTime = Time.time;
		while(Time.time < startTime + shakeDuartion){
			if(!GameManager.GamePaused){
				// RotateTowards moves at most rotationFixSpeed degrees per frame, and the loop
				// ends when the duration runs out whether or not the rest pose has been reached.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, originalRotation, rotationFixSpeed);
				hud.transform.rotation = Quaternion.RotateTowards(hud.transform.rotation, originalHUDRotation, rotationFixSpeed / 10);
			}
			yield return null;
		}
	}
	
	public void StartCameraShake(){
		StartCoroutine(ShakeCamera());
	}
	
	public void StartSmallShakeWhenHit(){
		StartCoroutine(ShakeCameraAfterHit());
	}
}
