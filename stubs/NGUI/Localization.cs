// Stand-in for NGUI 2's Localization: the text of a key from the loaded table, else the key itself.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	private static Localization mInstance;

	// Lines of "key = text", as NGUI's language files are.
	public string table = "";
	private Dictionary<string, string> mDictionary;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (Localization)FindObjectOfType(typeof(Localization));
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	public string Get(string key)
	{
		if (mDictionary == null)
		{
			mDictionary = new Dictionary<string, string>();
			foreach (string line in table.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split > 0)
					mDictionary[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
			}
		}
		string text;
		return mDictionary.TryGetValue(key, out text) ? text : key;
	}
}
