// Stand-in for NGUI 2.x Localization with the game's additions LoadUIInfo(TextAsset) and InitAwake().
// UI text format read by LoadUIInfo (StreamingAssets/TaskInfo/UIWindowChinese): one entry per line, `key = value`, split at the
// first '='; key and value are trimmed; blank lines, lines without '=' and lines starting with "//" are skipped; "\n" written in a
// value becomes a line break; a later line with the same key replaces the earlier one. Localize returns the key itself when absent.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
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

	// Called by the UI set-up in place of Awake: the first Localization set up is the one Localize reads.
	public void InitAwake()
	{
		if (mInstance == null) mInstance = this;
	}

	public void LoadUIInfo(TextAsset asset)
	{
		mDictionary.Clear();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("//") || eq <= 0) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	public string Get(string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}

	public static string Localize(string key) { return instance.Get(key); }
}
