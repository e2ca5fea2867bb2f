using UnityEngine;

//	The object kept from level to level that lays out the ocean: the props of each boss (shown in the aquarium too),
//	the bonus caverns and the ocean floor. The menu and the game level build it; PropManager keeps the first copy.
public static class PropManagerObject
{
	public static GameObject Build ()
	{
		GameObject go = new GameObject("PropManager");
		PropManager manager = go.AddComponent<PropManager>();
		manager.numberOfBosses = 3;
		manager.numberOfPropsPerBoss = 3;
		manager.nextPropDistance = 45f;
		manager.timeBetweenPropSpawn = 10f;
		manager.props = new GameObject[]
		{
			PropPrefab("Coral", Prop.BossNames.HammerHead),
			PropPrefab("Anchor", Prop.BossNames.HammerHead),
			PropPrefab("SharkJaw", Prop.BossNames.HammerHead),
			PropPrefab("Shipwreck", Prop.BossNames.Siren),
			PropPrefab("Statue", Prop.BossNames.Siren),
			PropPrefab("Lyre", Prop.BossNames.Siren),
			PropPrefab("Skeleton", Prop.BossNames.Leviathan),
			PropPrefab("Chest", Prop.BossNames.Leviathan),
			PropPrefab("Vent", Prop.BossNames.Leviathan)
		};
		manager.caverns = new GameObject[] { CavernPrefab() };
		manager.cavernSpawnCorrectionVector = new Vector2(2f, 0f);
		
		GameObject floor = Make.Object("OceanFloor", null);
		floor.transform.position = new Vector3(6f, -12f, 0f);
		floor.AddComponent<HeightmapGenerator>().size = new Vector3(300f, 10f, 40f);
		Art.Mesh<MeshRenderer>(floor);
		manager.oceanFloor = Engine.MarkPrefab(floor);
		return go;
	}
	
	//	A prop stands on the floor behind the play field and goes away some time after it is placed
	private static GameObject PropPrefab (string name, Prop.BossNames boss)
	{
		GameObject go = Art.Object(name, Art.Prop);
		go.transform.position = new Vector3(6f, -9f, 0f);
		Art.Mesh<MeshRenderer>(go);
		
		Prop prop = go.AddComponent<Prop>();
		prop.belongsTo = boss;
		prop.CharacterName = name;
		prop.characterDescription = "PROP_" + name.ToUpper() + "_DESC";
		prop.characterFunFact = "PROP_" + name.ToUpper() + "_FACT";
		go.AddComponent<ObjectDisabler>().timeToLive = 40f;
		return Engine.MarkPrefab(go);
	}
	
	//	The bonus cavern: walls above and below, rocks to break across the way and shells between them
	private static GameObject CavernPrefab ()
	{
		GameObject go = Make.Object("Cavern", null);
		Cavern cavern = go.AddComponent<Cavern>();
		cavern.endOfCavernTransform = Art.Point(go.transform, "EndOfCavern", new Vector3(0f, 0f, 60f));
		cavern.distanceBeforeDeactivate = 30f;
		
		GamePrefabs.Rock(go.transform, "Ceiling", new Vector3(0f, 10.5f, 30f), new Vector3(1f, 2f, 60f)).AddComponent<RockObstacle>();
		//	The floor lies just under the sub resting on the bottom, which sinks no lower than the edge and its cushion
		GamePrefabs.Rock(go.transform, "Floor", new Vector3(0f, -11.5f, 30f), new Vector3(1f, 2f, 60f)).AddComponent<RockObstacle>();
		GamePrefabs.BreakableRocks(go.transform, new Vector3(0f, -1f, 15f), new Vector3(0f, 4f, 25f), new Vector3(0f, -5f, 35f), new Vector3(0f, 1f, 45f));
		GamePrefabs.StaticShells(go.transform, new Vector3(0f, 2f, 20f), new Vector3(0f, -3f, 30f), new Vector3(0f, 5f, 40f), new Vector3(0f, 0f, 50f));
		return Engine.MarkPrefab(go);
	}
}
