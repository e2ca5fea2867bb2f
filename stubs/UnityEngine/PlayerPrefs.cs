// Stand-in for Unity's PlayerPrefs: keys and values kept in a file in the data folder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				// A new data folder (a test's own) is read afresh.
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int split = line.IndexOf('=');
							if (split > 0)
								values[line.Substring(0, split)] = line.Substring(split + 1);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		/// <summary>
		/// Deleting and each setter write the file at once, unlike Unity, which writes on Save or
		/// on quit.
		/// </summary>
		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static int GetInt(string key)
		{
			int value;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			Save();
		}

		public static string GetString(string key)
		{
			return Values.ContainsKey(key) ? Values[key] : "";
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> entry in Values)
				lines.Add(entry.Key + "=" + entry.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
