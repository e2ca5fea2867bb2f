/*
 * Plays music on two sources. source carries the background track, while the AudioSource on this
 * object plays boss and defeat themes and the entrance effect. Fades move volume by half of
 * deltaTime per frame, so a full fade at volume 1 takes about two seconds. Leaving background
 * music pauses it and stores its position, and ResumeBackgroundMusic restarts it from that
 * position.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
	public float fadeLength;
	public AudioSource source;
	public AudioClip defeatedTheme;
	AudioSource secondSource;	
	AudioClip nextSong;
	
	/// <summary>
	/// Set by PlayDefeatedSong. FadeInAudio holds the background fade-in for fadeLength if resuming
	/// this soon after a defeat.
	/// </summary>
	float timeOfDefeat;
	
	public AudioClip[] inGameSongs;
	
	public AudioClip entranceSoundEffect;
	
	public static AudioManager Instance 
	{
		get 
		{
			if(instance == null) 
			{			
				instance = (AudioManager)FindObjectOfType(typeof(AudioManager));
				if (!instance)
				{
					Debug.LogError ("Could not find an instance of AudioManager");
				}
			}
			return instance;
		}
	}
	private static AudioManager instance;
	float backgroundMusicTime;
	
	void Awake()
	{
		secondSource = GetComponent<AudioSource>();
		
		if(PlayerManager.MusicVolume > 0)
		{
			StartCoroutine(FadeInAwake());
		}
	}
	
	public void StartEntrance()
	{
		StartCoroutine(PlayEntranceEffect());
	}
	
	IEnumerator PlayEntranceEffect()
	{
		yield return new WaitForSeconds(1f);
		secondSource.PlayOneShot(entranceSoundEffect);		
	}
	
	public void PlayBossBattleSong(AudioClip bossTheme)
	{
		// Does nothing outside a boss fight or when music is muted.
		if(!EnemySpawnManager.Instance.FightingBoss || PlayerManager.MusicVolume <= 0)
		{
			return;
		}
		secondSource.clip = bossTheme;
		StartCoroutine(FadeOutAudio(true));
		secondSource.volume = 0;
		secondSource.Play();
		StartCoroutine(FadeInAudio(false));
	}
	
	public void PlayDefeatedSong()
	{
		if(GameManager.DisplayGameOver)
		{			
			timeOfDefeat = Time.time;
			secondSource.clip = defeatedTheme;
			StartCoroutine(FadeOutAudio(true));
			secondSource.volume = 0;
			secondSource.Play();
			StartCoroutine(FadeInAudio(false));
		}
	}
	
	public void ResumeBackgroundMusic()
	{		
		StartCoroutine(FadeOutAudio(false));
		StartCoroutine(FadeInAudio(true));		
	}
	
	/// <summary>
	/// The background branch pauses and saves its position. The other branch stops the second
	/// source outright.
	/// </summary>
	IEnumerator FadeOutAudio(bool fadeOutBackground)
	{
		float t = PlayerManager.MusicVolume;
		
		if(fadeOutBackground)
		{
			while(t > 0)
			{	
				t -= Time.deltaTime / 2;
				source.volume = t;
				yield return null;
			}
			source.Pause();
			backgroundMusicTime = source.time;
			yield return null;
		}
		else
		{
			while(t > 0)
			{	
				t -= Time.deltaTime / 2;
				secondSource.volume = t;
				yield return null;
			}
			secondSource.Stop();
		}
	}
	IEnumerator FadeInAudio(bool fadeInBackground)
	{
		float t = 0;
		
		if(fadeInBackground)
		{
			if(Time.time - timeOfDefeat < fadeLength)
			{
				yield return new WaitForSeconds(fadeLength);
			}
			source.Play();
			source.time = backgroundMusicTime;
			
			while(t < PlayerManager.MusicVolume)
			{
				t += Time.deltaTime / 2;
				source.volume = t;
				yield return null;
			}
		}
		else
		{
			while(t < PlayerManager.MusicVolume)
			{
				t += Time.deltaTime / 2;
				secondSource.volume = t;
				yield return null;
			}
		}
	}
	/// <summary>
	/// Picks a random in-game song when any exist and raises volume by 0.005 per frame, so volume 1
	/// takes 200 frames.
	/// </summary>
	IEnumerator FadeInAwake()
	{
		float t = 0;
		if(inGameSongs.Length > 0)
		{
			int rand = Random.Range(0, inGameSongs.Length);
			source.clip = inGameSongs[rand];
		}
		source.Play();
		source.time = 0;
		while(t < PlayerManager.MusicVolume)
		{	
			t += .005f;
			source.volume = t;
			yield return null;
		}
	}
	
	/// <summary>
	/// Stops rather than pauses the background track.
	/// </summary>
	IEnumerator FadeOutOnPlay()
	{
		float t = PlayerManager.MusicVolume;
		while(t > 0)
		{	
			t -= Time.deltaTime / 2;
			source.volume = t;
			yield return null;
		}
		source.Stop();
		backgroundMusicTime = source.time;
		yield return null;
	}
	
	public void PressedPlay()
	{
		StartCoroutine(FadeOutOnPlay());
	}
}
