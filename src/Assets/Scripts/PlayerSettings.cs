/*
 * Serializable snapshot of what is saved between sessions: lifetime stats, per-enemy counters,
 * item and achievement progress, shells and the two volume levels. It implements ISerializable, so
 * the formatter writes and reads it through GetObjectData and the SerializationInfo constructor,
 * with each field under a fixed string key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class PlayerSettings : System.Runtime.Serialization.ISerializable
{
	//Stats
	public float totalPlayTimeProgress;
	public float longestTimeAliveProgress;
	public int totalEnemiesDefeatedProgress;
	public int totalTimesHitProgress;
	public int totalTimesDefeatedProgress;
	public int totalShellsCollectedProgress;
	public List<int> enemyDefeatedProgress;
	public List<int> playerDefeatedProgress;
	
	//Items
	public Item[] itemProgress;
	
	//Achievements
	public List<Achievement> achievementProgress;
	
	//Shells
	public int shellsProgress;
	
	//Settings
	public float previousMusicVolume = 1.0f;
	public float previousSoundEffectsVolume = 1.0f;

	/// <summary>
	/// Used for a fresh snapshot, as when no save file exists; volumes then start at 1, and the
	/// lists and item array stay null.
	/// </summary>
	public PlayerSettings () { }

	/// <summary>
	/// Called by the formatter when reading. GetValue throws if a key is absent, so a file missing
	/// any one of these keys fails to load.
	/// </summary>
	public PlayerSettings (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
	{
		totalPlayTimeProgress = (float)info.GetValue("TotalPlayTime", typeof(float));
		longestTimeAliveProgress = (float)info.GetValue("LongestTimeAlive", typeof(float));
		totalEnemiesDefeatedProgress = (int)info.GetValue("TotalEnemiesDefeated", typeof(int));
		totalTimesHitProgress = (int)info.GetValue("TotalTimesHit", typeof(int));
		totalTimesDefeatedProgress = (int)info.GetValue("TotalTimesDefeated", typeof(int));
		totalShellsCollectedProgress = (int)info.GetValue("TotalShellsCollected", typeof(int));
		enemyDefeatedProgress = (List<int>)info.GetValue("EnemiesDefeated", typeof(List<int>));
		playerDefeatedProgress = (List<int>)info.GetValue("PlayerDefeated", typeof(List<int>));
		itemProgress = (Item[])info.GetValue("Items", typeof(Item[]));
		achievementProgress = (List<Achievement>)info.GetValue("Achievements", typeof(List<Achievement>));
		shellsProgress = (int)info.GetValue("Shells", typeof(int));
		previousMusicVolume = (float)info.GetValue("MusicVolume", typeof(float));
		previousSoundEffectsVolume = (float)info.GetValue("SoundEffectsVolume", typeof(float));
	}

	/// <summary>
	/// Key names here must match those read in the constructor above; renaming either side breaks
	/// loading of existing saves.
	/// </summary>
	public void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
	{
		info.AddValue("TotalPlayTime", totalPlayTimeProgress);
		info.AddValue("LongestTimeAlive", longestTimeAliveProgress);
		info.AddValue("TotalEnemiesDefeated", totalEnemiesDefeatedProgress);
		info.AddValue("TotalTimesHit", totalTimesHitProgress);
		info.AddValue("TotalTimesDefeated", totalTimesDefeatedProgress);
		info.AddValue("TotalShellsCollected", totalShellsCollectedProgress);
		info.AddValue("EnemiesDefeated", enemyDefeatedProgress);
		info.AddValue("PlayerDefeated", playerDefeatedProgress);
		info.AddValue("Items", itemProgress);
		info.AddValue("Achievements", achievementProgress);
		info.AddValue("Shells", shellsProgress);
		info.AddValue("MusicVolume", previousMusicVolume);
		info.AddValue("SoundEffectsVolume", previousSoundEffectsVolume);
	}
}
