// Stand-in for Unity's Application: level loading through the host's registry, quitting, and the data folder.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The folder comes from UNITY_PERSISTENT_DATA_PATH, else one under the user's home.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".subgame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static int loadedLevel
		{
			get { return Engine.LoadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return Engine.LoadedLevelName; }
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static void Quit()
		{
			Engine.Quit();
		}
	}
}
