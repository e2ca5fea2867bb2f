// Stand-in for NGUI 2's Localization: the game ships no language file, so a key's text is the key itself, as NGUI
// gives for a key it lacks.
using UnityEngine;

public class Localization : MonoBehaviour
{
	private static Localization mInstance;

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
		return key;
	}
}
