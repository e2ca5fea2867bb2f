/*
 * Shows elapsed play time as minutes, seconds and tenths while the player lives, and raises the
 * Survive achievement as whole minutes pass. Nothing counts until RestartTimeDisplay resets the
 * start time and starts the update loop.
 */
using UnityEngine;
using System.Collections;

public class DisplayTime : MonoBehaviour {
	
	float startTime;
	public float timeCounter;
	int minutes;
	int seconds;
	int milliseconds;
	
	public UILabel myLabel;
	
	public int Minutes 
	{
		get 
		{
			return minutes;
		}
	}
	
	float previousMinuteAmount;
	
	public static DisplayTime Instance 
	{
		get 
		{
			if(instance == null) 
			{			
				instance = (DisplayTime)FindObjectOfType(typeof(DisplayTime));
				if (!instance)
				{
					Debug.LogError ("Could not find an instance of DisplayTime");
				}
			}
			return instance;
		}
	}
	private static DisplayTime instance;
	
	void Awake()
	{
		startTime = Time.time;		
		
		// The saved Survive progress is the baseline, so the achievement only advances once a run
		// outlasts it.
		Achievement achievement = PlayerManager.Achievements.GetAchievement("Survive");
		
		if(achievement != null)
		{
			previousMinuteAmount = achievement.progress;
		}
		else
		{
			previousMinuteAmount = 0;
		}
	}
	
	IEnumerator UpdateTime()
	{
		while(!GameManager.PlayerCharacter.isDead)
		{
			timeCounter = Time.time - startTime;
			minutes = (int)(timeCounter / 60);
			seconds = (int)(timeCounter % 60);
			// Despite the field name, this is the tenths digit. For example, 75.37 s gives minutes
			// 1, seconds 15 and 3, shown as 01:15:03.
			milliseconds = (int)((timeCounter * 10) % 10);	
			myLabel.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, milliseconds);
			
			if(minutes > previousMinuteAmount)
			{
				PlayerManager.Achievements.SetProgressToAchievement("Survive", minutes);
				previousMinuteAmount = minutes;
			}
			
			yield return null;
		}
		// The loop ends when the player dies, and the counter resets afterwards.
		timeCounter = 0;
		yield return null;		
	}
	
	public void RestartTimeDisplay()
	{
		startTime = Time.time;
		StartCoroutine(UpdateTime());
	}
}
