/*
 * Applies the saved effects volume to this object's audio source on awake and on each enable, and
 * plays it only when that volume is above zero.
 */
using UnityEngine;

public class EffectVolumeHandler : MonoBehaviour 
{
	AudioSource myAudioSource;
	
	void Awake()
	{
		myAudioSource = GetComponent<AudioSource>();
		myAudioSource.volume = PlayerManager.SoundEffectsVolume;
	}
	
	void OnEnable()
	{
		myAudioSource.volume = PlayerManager.SoundEffectsVolume;
		if(PlayerManager.SoundEffectsVolume > 0)
		{
			myAudioSource.Play();
		}
	}
}
