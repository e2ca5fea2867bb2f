/*
 * Loads and saves the PlayerSettings snapshot as a BinaryFormatter file in
 * Application.persistentDataPath. Awake reads the file once per run, guarded by the static
 * loadedSettings, and pushes each value into the static managers on PlayerManager, so those must
 * already be assigned. SaveSettings gathers the current values into a new snapshot and overwrites
 * the file. The class also tracks which menu button opened a panel and clears that record after a
 * fixed delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Settings : MonoBehaviour
{
	private const string FILE_NAME = "PlayerSettings.txt";
	private string path;
	private static bool loadedSettings = false;
	public bool playTutorial;
	private GameObject buttonClickParent;
	
	public GameObject ButtonClickParent
	{
		get				{return buttonClickParent;}
		set				{buttonClickParent = value;}
	}
	
	private void Awake ()
	{
		// path is set on every Awake, even when loading is skipped, because SaveSettings needs it.
		path = Application.persistentDataPath + "/" + FILE_NAME;
		
		if(!loadedSettings)
		{
			// With no file, this default snapshot is used: zero stats, null lists and items,
			// volumes at 1.
			PlayerSettings loadedStats = new PlayerSettings();
			
			if(File.Exists(path))
			{
				using(FileStream stream = File.Open(path, FileMode.Open))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					loadedStats = (PlayerSettings)formatter.Deserialize(stream);
				}
			}
			
			PlayerManager.Stats.TotalPlayTime = loadedStats.totalPlayTimeProgress;
			PlayerManager.Stats.LongestTimeAlive = loadedStats.longestTimeAliveProgress;
			PlayerManager.Stats.TotalEnemiesDefeated = loadedStats.totalEnemiesDefeatedProgress;
			PlayerManager.Stats.TotalTimesHit = loadedStats.totalTimesHitProgress;
			PlayerManager.Stats.TotalTimesDefeated = loadedStats.totalTimesDefeatedProgress;
			PlayerManager.Stats.TotalShellsCollected = loadedStats.totalShellsCollectedProgress;
			
			PlayerManager.Stats.LoadEnemyDictionaries(loadedStats.enemyDefeatedProgress, loadedStats.playerDefeatedProgress);
			
			PlayerManager.FishMarket.SerializedItems = loadedStats.itemProgress;
			PlayerManager.PlayerShells = loadedStats.shellsProgress;
			PlayerManager.Achievements.LoadAchievementProgress(loadedStats.achievementProgress);
			
			PlayerManager.MusicVolume = loadedStats.previousMusicVolume;
			PlayerManager.SoundEffectsVolume = loadedStats.previousSoundEffectsVolume;

			loadedSettings = true;
		}
	}
	
	public void SaveSettings ()
	{
		PlayerSettings playerSettings = new PlayerSettings();
		
		playerSettings.totalPlayTimeProgress = PlayerManager.Stats.TotalPlayTime;
		playerSettings.longestTimeAliveProgress = PlayerManager.Stats.LongestTimeAlive;
		// The lifetime enemy count is saved as the stored total plus Stats.EnemiesDefeated, e.g.
		// 40 stored and 5 this run gives 45.
		playerSettings.totalEnemiesDefeatedProgress = PlayerManager.Stats.TotalEnemiesDefeated + PlayerManager.Stats.EnemiesDefeated;
		playerSettings.totalTimesHitProgress = PlayerManager.Stats.TotalTimesHit;
		playerSettings.totalTimesDefeatedProgress = PlayerManager.Stats.TotalTimesDefeated;
		playerSettings.totalShellsCollectedProgress = PlayerManager.Stats.TotalShellsCollected;
		
		// Keys are dropped and only the values are stored, in the dictionary's enumeration order.
		playerSettings.enemyDefeatedProgress = new List<int>(PlayerManager.Stats.EnemyDefeatedDictionary.Values);
		playerSettings.playerDefeatedProgress = new List<int>(PlayerManager.Stats.PlayerDefeatedDictionary.Values);

		//	Add settings for UI options, such as music etc...
		//	The items as they were loaded while the fish market has not taken them yet (the game level started on its own)
		playerSettings.itemProgress = PlayerManager.FishMarket.LoadedProgress ? PlayerManager.FishMarket.Items : PlayerManager.FishMarket.SerializedItems;
		playerSettings.achievementProgress = new List<Achievement>(PlayerManager.Achievements.AchievementDictionary.Values);
		playerSettings.shellsProgress = PlayerManager.PlayerShells;
		
		playerSettings.previousMusicVolume = PlayerManager.MusicVolume;
		playerSettings.previousSoundEffectsVolume = PlayerManager.SoundEffectsVolume;
		
		// FileMode.Create replaces any existing save file in full.
		FileStream stream = File.Open(path, FileMode.Create);
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Serialize(stream, playerSettings);
		stream.Close();
	}

	/// <summary>
	/// Returns true when no button owns the panel, claiming it for newlyClickedParent and releasing
	/// it after 1.1 seconds. It also returns true when the same button clicks again. A different
	/// button gets false until the release.
	/// </summary>
	public bool MenuOptionSelected (ref GameObject newlyClickedParent)
	{
		//	If this is the first time the item has been clicked since the last time it closed, return true
		//	Otherwise, return true if the item is the same that is already clicked
		if(ButtonClickParent == null)
		{
			StartCoroutine(WaitForPanelAnimation(1.1f));
			ButtonClickParent = newlyClickedParent;
			return true;
		}
		else if(ButtonClickParent.Equals(newlyClickedParent))
		{
			return true;
		}

		return false;
	}

	private IEnumerator WaitForPanelAnimation (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		ButtonClickParent = null;
	}
}
