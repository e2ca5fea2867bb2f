/*
 * Keeps the option sliders and the stored volumes in step. On enable the sliders load the saved
 * volumes, and music changes reach the main camera's audio at once. Sound effect changes are only
 * pushed to every AquariumObject audio source when the panel is disabled.
 */
using UnityEngine;

public class ControlVolume : MonoBehaviour {
	
	public UISlider musicSlider;
	
	public UISlider soundEffectsSlider;
	
	/// <summary>
	/// Cleared on each enable and set by any effects-slider change, so OnDisable only scans the
	/// scene when an effect volume was actually moved.
	/// </summary>
	bool volumeChanged;
	
	void OnEnable () 
	{
		musicSlider.sliderValue = PlayerManager.MusicVolume;
		soundEffectsSlider.sliderValue = PlayerManager.SoundEffectsVolume;
		volumeChanged = false;
	}
	
	void ChangeMusicVolume(float volume)
	{
		Camera.main.audio.volume = volume;
		PlayerManager.MusicVolume = volume;
	}
	
	void ChangeSoundEffectsVolume(float volume)
	{
		PlayerManager.SoundEffectsVolume = volume;
		volumeChanged = true;
	}
	
	void OnDisable()
	{
		// Skipped when no player character exists.
		if(GameManager.PlayerCharacter != null && volumeChanged)
		{
			foreach(AquariumObject ao in FindObjectsOfType(typeof(AquariumObject)))
			{
				if(ao.MyAudio != null)
				{
					ao.MyAudio.volume = PlayerManager.SoundEffectsVolume;
				}
			}
		}
	}
}
