using UnityEngine;
using System.Collections.Generic;

//	The player's four subs, in UpgradesManager's order: the first sub, then the Tank, Stealth and Warfare subs
public static class SubPrefabs
{
	public static PlayerSub[] Build ()
	{
		return new PlayerSub[]
		{
			Sub("Bathysphere", "Torpedo", "Torpedo", 3, 6f, 0.4f, 3f),
			Sub("Tank", "Torpedo", "MineShot", 5, 5f, 0.5f, 4f),
			Sub("Stealth", "EnergyShot", "EnergyShot", 3, 7f, 0.35f, 2f),
			Sub("Warfare", "Torpedo", "HomingShot", 4, 6f, 0.3f, 3f)
		};
	}
	
	//	The primary weapon fires at every level, the harpoon from level 2, the tertiary weapon besides it at level 3
	private static PlayerSub Sub (string name, string primaryWeapon, string tertiaryWeapon, int health, float speed, float shotInterval, float dodgeTime)
	{
		GameObject go = Art.Object(name, Art.Player);
		go.tag = "Player";
		Art.Body(go, true);
		Art.Box(go, new Vector3(3f, 1.5f, 1f), false);
		go.AddComponent<AudioSource>();
		Art.Animate(go, Clips());
		
		PlayerSub sub = go.AddComponent<PlayerSub>();
		sub.CharacterName = name;
		sub.explosionName = "CharacterExplosion";
		sub.startingHealthPoints = health;
		sub.currentHealthPoints = health;
		sub.primaryWeaponKey = primaryWeapon;
		sub.tertiaryWeaponKey = tertiaryWeapon;
		sub.primaryShotInterval = shotInterval;
		sub.secondaryShotInterval = shotInterval * 3f;
		sub.torpedoDamage = 1f;
		sub.timeBetweenDodges = dodgeTime;
		sub.distanceFromBottomCushion = 0.5f;
		sub.healthSpriteName = name.ToLower() + "_health";
		sub.skinnedMesh = Art.Mesh<SkinnedMeshRenderer>(Make.Object(name + "Mesh", go.transform));
		sub.entranceLight = Art.Light(go.transform, "EntranceLight").gameObject;
		
		//	The sub faces along +z once it turns to the side view, so its local x points ahead
		sub.primaryShotTransform = Art.Point(go.transform, "PrimaryShot", new Vector3(1.5f, 0f, 0f));
		sub.secondaryShotTransform = Art.Point(go.transform, "SecondaryShot", new Vector3(1f, -0.5f, 0f));
		sub.tertiaryShotTransform = Art.Point(go.transform, "TertiaryShot", new Vector3(1.5f, 0.6f, 0f));
		go.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		
		go.AddComponent<SideScrollerController>().playerMovementSpeed = speed;
		Engine.MarkPrefab(go);
		return sub;
	}
	
	//	Each move at the three weapon levels: plain, with the harpoon, with the dual torpedo
	private static AnimationClip[] Clips ()
	{
		List<AnimationClip> clips = new List<AnimationClip>();
		
		foreach(string level in new string[] { "", "_harpoon", "_dtorpedo" })
		{
			clips.Add(Art.Loop("move_up" + level, 1f));
			clips.Add(Art.Loop("move_straight" + level, 1f));
			clips.Add(Art.Loop("move_down" + level, 1f));
			clips.Add(Art.Clip("water_ring" + level, 1.5f));
			clips.Add(Art.Clip("dodge" + level, 0.5f));
			clips.Add(Art.Clip("hit_pose" + level, 0.8f));
		}
		
		clips.Add(Art.Clip("torpedo", 0.3f));
		clips.Add(Art.Clip("torpedo_harpoon", 0.3f));
		clips.Add(Art.Clip("harpoon_dtorpedo", 0.3f));
		clips.Add(Art.Clip("upgrade_harpoon", 1f));
		clips.Add(Art.Clip("upgrade_dtorpedo", 1f));
		return clips.ToArray();
	}
}
