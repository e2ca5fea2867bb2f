using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//	Runs the start as a user would: typed commands in, what it prints out. Each run is a fresh start of
//	the program in this process: the engine and the game's statics are set back, the data folder is kept.
public static class Start
{
	//	From behind the gate into the game level
	public const string IntoTheRun = "load \"Start Menu Paid\"\nwait 2\nload Game\n";
	/// <summary>
	/// Every static of the game's assembly, as it was the first time Fresh ran.
	/// </summary>
	private static Dictionary<FieldInfo, object> initialStatics;

	public static string NewDataFolder ()
	{
		// A new folder per call, so no two runs share saved files.
		string folder = Path.Combine(Path.GetTempPath(), "subgame-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	public static string Run (string dataFolder, string input, params string[] args)
	{
		// Reset first, so nothing from the last run leaks into this one.
		Fresh(dataFolder);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Program.Main reads its commands from here until the input ends or it quits.
		Console.SetIn(new StringReader(input));
		Console.SetOut(output);
		try
		{
			Program.Main(args);
		}
		finally
		{
			// Restored even if Main throws, so later output goes to the real console.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	//	A player who has played before (no first-time intro) with these shells, saved through the game's own Settings
	public static string ReturningPlayer (int shells)
	{
		string dataFolder = NewDataFolder();
		Run(dataFolder, "load \"Start Menu Paid\"\nwait 1\n");
		// 60 s of play time saved; the time asserts build on this base.
		PlayerManager.Stats.TotalPlayTime = 60f;
		PlayerManager.PlayerShells = shells;
		PlayerManager.Settings.SaveSettings();
		return dataFolder;
	}

	//	The game level on its own for a returning player, up to its first frame; beforeStart comes between its Awake and
	//	Start messages
	public static PlayerSub Game (int seed, Action beforeStart = null)
	{
		UnityEngine.Random.seed = seed;
		Fresh(ReturningPlayer(0));
		// Levels must be registered before LoadLevel can find "Game".
		Program.RegisterLevels();
		Engine.LoadLevel("Game");
		//	the level loads at the end of a frame, its Start messages come with the next
		Engine.Step();
		if(beforeStart != null)
		{
			beforeStart();
		}
		Engine.Step();
		return GameManager.PlayerCharacter;
	}

	//	Frames, also once the start has quit (Engine.Run stops then)
	public static void Frames (float seconds)
	{
		// 60 frames a second: 1.5 s gives 90 frames.
		for(int i = 0; i < seconds * 60; i++)
		{
			Engine.Step();
		}
	}

	//	A key held for some seconds, then a frame with it up
	public static void Hold (KeyCode key, float seconds)
	{
		Input.SetKey(key, true);
		Engine.Run(seconds);
		Input.SetKey(key, false);
		// One more frame, so the release is seen as the key going up.
		Engine.Step();
	}

	//	A new process would start with every static at its first value
	public static void Fresh (string dataFolder)
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder);
		// Taken only once, so later calls restore the first values, not what a previous test left.
		if(initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach(Type type in typeof(GameManager).Assembly.GetTypes())
			{
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Constants and readonly fields cannot be set back, and statics of open
					// generic types cannot be read.
					if(!field.IsLiteral && !field.IsInitOnly && !type.ContainsGenericParameters)
					{
						initialStatics[field] = field.GetValue(null);
					}
				}
			}
		}
		foreach(KeyValuePair<FieldInfo, object> entry in initialStatics)
		{
			entry.Key.SetValue(null, entry.Value);
		}
	}
}
