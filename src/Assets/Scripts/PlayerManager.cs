/*
 * Holds game-wide player state in statics. The first instance survives scene loads and publishes
 * its sibling manager components. Later copies made by reloaded scenes apply the stored music
 * volume to the main camera's audio and destroy themselves.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	public static float MusicVolume = 1.0f;
	public static float SoundEffectsVolume = 1.0f;
	public static AchievementManager Achievements;
	public static UpgradesManager Upgrades;
	public static FishMarket FishMarket;
	public static Stats Stats;
	public static Settings Settings;
	public static int PlayerShells;
	public static int SelectedCharacterIndex;
	public UILabel shellsLabel;
	private static bool loaded;

	private void Awake ()
	{
		if(!loaded) 
		{
			DontDestroyOnLoad(transform.gameObject);
			
			Achievements = GetComponent<AchievementManager>();
			Upgrades = GetComponent<UpgradesManager>();
			Upgrades.InitializeUpgrades();
			FishMarket = GetComponent<FishMarket>();
			Stats = GetComponent<Stats>();
			Settings = GetComponent<Settings>();

			loaded = true;
		}
		else
		{
			Camera.main.audio.volume = MusicVolume;
			Destroy(gameObject);
		}
	}
}
