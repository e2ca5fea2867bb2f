using UnityEngine;
using  System;
using System.Runtime.Serialization;

[System.Serializable]
public class Achievement : ISerializable
{
	// name of achievement
	public string name;
	
	// description of locked achievement
	public string lockedDescription;
	
	// description of unlocked achievement
	public string unlockedDescription;
	
	// key used to unlock achievement in the dictionary
	public string key;
	
	// unlocked flag
	public bool unlocked;
	
	// is achievement hidden in the achievement viewer
	public bool secret;
	
	// how many shells you get for unlocking the achievmeent
	public int rewardPoints;
	
	// date when the player unlocked the achievement
	public string dateEarned;
	
	// name of unlocked texture in texturemanager
	public string unlockedSpriteName;
	
	// name of locked texture in texture manager
	public string lockedSpriteName;
	
	// amount unlocked so far
	public float progress;
	
	// how much till achievement is unlocked
	public float progressNeeded;

	/// <summary>
	/// Only unlocked, date and progress are restored. Name, key, rewards and the other fields come
	/// from the inspector-set achievements, onto which LoadAchievementProgress copies these three
	/// by index.
	/// </summary>
	public Achievement(SerializationInfo info, StreamingContext ctxt)
	{
		//Get the values from info and assign them to the appropriate properties
		unlocked = (bool)info.GetValue("Unlocked", typeof(bool));
		dateEarned = (string)info.GetValue("DateEarned",typeof(string));
		progress = (float)info.GetValue("Progress", typeof(float));
		
	}
	
	/// <summary>
	/// These keys must match the ones the constructor reads, or saved progress is not restored.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		// write the values with the same names they are read with
		info.AddValue("Unlocked", unlocked);
		info.AddValue("DateEarned", dateEarned);
		info.AddValue("Progress", progress);
	}
}
