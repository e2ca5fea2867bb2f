using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// LoadAchievementProgress must run before any other method, since it creates the dictionary and
/// the pop-up queue.
/// </summary>
public class AchievementManager : MonoBehaviour
{	
	// prefab for pop up when unlocking achievement
	public GameObject achievementDisplayPanel;
	
	// name of achievement unlocked in pop up panel
	public UILabel achievementUnlockedName;
	
	// array of achievements
	public Achievement[] achievements;
	
	// achievement sfx
	public AudioClip achievementUnlockSound;
	
	// dictionary of achievements
	Dictionary<string,Achievement> achievementDictionary;
	
	// Queue of achievements in case player gets multiple achievements at once (sorta needed)
	Queue<string> achievementUnlockNames;
	
	// number of unlocked achievements, used for the progress of the LazyNuke achievement
	int unlockedAchievements = 0;
	
	public Dictionary<string, Achievement> AchievementDictionary
	{
		get{return achievementDictionary;}
	}
	
	// add progress to achievement (used for player killning 10 attack boats for
	// example, player has to kill 10 in one level to get it) if they do get it
	// unlock and display it
	public void AddProgressToAchievement(string key, float amount)
	{
		Achievement achievement;
		// Unknown keys are ignored.
		if(achievementDictionary.TryGetValue(key, out achievement)){
			if(!achievement.unlocked){
				// Example: progress 9 of 10 plus 1 unlocks it, and any overshoot is kept.
				achievement.progress += amount;
				if(achievement.progress >= achievement.progressNeeded){
					Unlock(achievement);	
				}				
			}
		}
	}
	
	// often the case where progress is being continuously updated
	// so we want this instead of add progress for some achievements
	// only difference from add progress is amount is not added to current progress
	// it is set, this func is primarily used for the death of special characters (you can only kill them once pretty much)
	public void SetProgressToAchievement(string key, float amount)
	{
		Achievement achievement;
		if(achievementDictionary.TryGetValue(key, out achievement)){
			if(!achievement.unlocked){
				// Progress never goes down here, so a lower value is ignored.
				if(achievement.progress < amount)
					achievement.progress = amount;
				if(achievement.progress >= achievement.progressNeeded){
					Unlock(achievement);	
				}				
			}
		}
	}
	
	// unlock achievement directly without progress and count it toward the LazyNuke achievement
	public bool UnlockAchievement(string key)
	{
		Achievement achievement;
		if(achievementDictionary.TryGetValue(key, out achievement)){
			if(!achievement.unlocked){
				// Returns true only on the first unlock. An unknown or already unlocked key
				// returns false.
				Unlock(achievement);	
				achievement.progress = achievement.progressNeeded;
				return true;
			}
		}	
		return false;
	}
	
	// unlock then display it, counting it toward the LazyNuke achievement however it was unlocked
	void Unlock(Achievement ach)
	{
		ach.unlocked = true;
		
		// Stored as today's short date string in the current culture's format.
		ach.dateEarned = DateTime.Today.ToShortDateString();

		// outside a run (a save loading in the menu) there is no sub to collect the reward
		if(GameManager.PlayerCharacter != null)
			GameManager.PlayerCharacter.AddShells(ach.rewardPoints);
		else
			PlayerManager.PlayerShells += ach.rewardPoints;
		
		// Every unlock is queued, and the panel shows them one at a time for 4.5 seconds each.
		achievementUnlockNames.Enqueue(ach.name);
		// if a pop up is already showing the queued one is shown after it
		if(!achievementDisplayPanel.active)
		{
			DisplayAchievementUnlock();
		}
		
		audio.PlayOneShot(achievementUnlockSound);
		// Each unlock adds one to LazyNuke. If that unlocks it, Unlock runs once more, and the
		// chain stops there because LazyNuke is already unlocked.
		AddProgressToAchievement("LazyNuke", 1f);
	}
	
	// pop up panel
	public void DisplayAchievementUnlock()
	{
		// Callers must ensure the queue is not empty, because Dequeue throws on an empty queue.
		string achievementName = achievementUnlockNames.Dequeue();
		achievementUnlockedName.text = Localization.instance.Get(achievementName);
		achievementDisplayPanel.collider.enabled = true;
		achievementDisplayPanel.SetActiveRecursively(true);
		
		StartCoroutine(RemoveAchievementDisplay());
	}
	
	// remove it after some time so player can get another achievement and see that one
	IEnumerator RemoveAchievementDisplay()
	{
		yield return new WaitForSeconds(4.5f);
		achievementDisplayPanel.collider.enabled = false;
		achievementDisplayPanel.SetActiveRecursively(false);
		
		// if more achievments recur function
		if(achievementUnlockNames.Count != 0 ){
			DisplayAchievementUnlock();
		}		
	}
	
	// when created by achievement scene
	public void LoadAchievementProgress(List<Achievement> previousAchievements)
	{
		// Rebuilt on every load, so achievement keys must be unique; Add throws on a duplicate.
		achievementDictionary = new Dictionary<string, Achievement>(achievements.Length);
		achievementUnlockNames = new Queue<string>(5); // at most only a few achievements
														// will be gotten at same time
		int length;
		if(previousAchievements == null)
		{
			
			length = 0;
		}
		else
		{
			length = previousAchievements.Count;
		}
		
		for(int index = 0; index <achievements.Length; index++){
			
			// Saved entries are matched by position, so the achievements array order must stay the
			// same between saves. Entries past the end of the save keep their defaults.
			if(previousAchievements != null && index < length)
			{
				achievements[index].unlocked = previousAchievements[index].unlocked;
				achievements[index].dateEarned = previousAchievements[index].dateEarned;
				achievements[index].progress = previousAchievements[index].progress;
				
				if(previousAchievements[index].unlocked)
				{
					unlockedAchievements++;
				}
			}
			
			achievementDictionary.Add(achievements[index].key, achievements[index]); 
		}
		
		// set the progress of the lazy nuke to be the count of number of achievements unlocked
		SetProgressToAchievement("LazyNuke" ,unlockedAchievements);
	}
	
	public Achievement GetAchievement(string achievementKey)
	{
		Achievement achievement;
		if(achievementDictionary.TryGetValue(achievementKey, out achievement)){
			return achievement;
		}
		
		// Returns null for an unknown key.
		return null;
	}
}
