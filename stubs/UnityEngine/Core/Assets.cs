// Stand-in for UnityEngine (Unity 4 API): Resources, TextAsset, ScriptableObject, WWW, AssetBundle, AsyncOperation, PlayerPrefs —
// not the real engine: files come from the data path (Application.dataPath); missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];
		public string text { get { return Resources.Decode(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
		internal static TextAsset FromFile(string file)
		{
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), m_Bytes = File.ReadAllBytes(file) };
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Async, m_Done;
		internal float m_Progress;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly string[] s_Text = { ".txt", ".bytes", ".xml", ".json", ".csv", ".ini" };
		static readonly string[] s_Image = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };
		static readonly string[] s_Sound = { ".ogg", ".wav", ".mp3" };

		internal static string Decode(byte[] b)
		{
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		// A path under dir matched segment by segment, ignoring case as Unity does; the last segment without extension when file.
		static string Resolve(string dir, string path, bool file)
		{
			var parts = path.Replace('\\', '/').Trim('/').Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(dir)) return null;
				bool last = i == parts.Length - 1;
				string hit = null;
				if (last && file)
				{
					foreach (var f in Directory.GetFiles(dir))
						if (!f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase)) { hit = f; break; }
				}
				else foreach (var d in Directory.GetDirectories(dir)) if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { hit = d; break; }
				if (hit == null) return null;
				dir = hit;
			}
			return dir;
		}
		static Type KindOf(string file)
		{
			string ext = Path.GetExtension(file ?? "").ToLowerInvariant();
			if (Array.IndexOf(s_Text, ext) >= 0) return typeof(TextAsset);
			if (Array.IndexOf(s_Image, ext) >= 0) return typeof(Texture2D);
			if (Array.IndexOf(s_Sound, ext) >= 0) return typeof(AudioClip);
			return typeof(GameObject);
		}

		// A blank stand-in for a missing asset of the given type; a prefab is a placeholder GameObject outside the scene.
		internal static Object MakeAsset(Type type, string name)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, true) { m_Placeholder = true };
			if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, true) { m_Placeholder = true }.GetComponent(type);
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			Object o;
			try { o = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { o = (Object)RuntimeHelpers.GetUninitializedObject(type); }
			o.name = name;
			return o;
		}
		static Object FromFile(string file, Type type)
		{
			var kind = KindOf(file);
			if (!type.IsAssignableFrom(kind)) return null;
			if (file.EndsWith(".prefab")) return Engine.Prefab(file);
			return kind == typeof(TextAsset) ? TextAsset.FromFile(file) : MakeAsset(kind, Path.GetFileNameWithoutExtension(file));
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			if (s_Cache.TryGetValue(key, out var o) && o) return o;
			var file = Resolve(Root, path, true);
			if (file != null) o = FromFile(file, systemTypeInstance);
			// A missing non-text asset gives a blank placeholder in this stub, unlike Unity's
			// Resources.Load, which gives null.
			if (o == null && (file == null || KindOf(file) != typeof(TextAsset)))
				o = MakeAsset(systemTypeInstance == typeof(Object) ? KindOf(file) : systemTypeInstance, Path.GetFileName(path));
			return s_Cache[key] = o;
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var list = new List<Object>();
			var dir = Resolve(Root, path, false);
			if (dir == null) return list.ToArray();
			foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				if (f.EndsWith(".meta")) continue;
				string key = f + "|" + systemTypeInstance.FullName;
				if (!s_Cache.TryGetValue(key, out var o) || !o) s_Cache[key] = o = FromFile(f, systemTypeInstance);
				if (o != null) list.Add(o);
			}
			return list.ToArray();
		}
		/// <summary>
		/// Done at once in this stub; Unity unloads asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true, m_Progress = 1f }; }
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var kv in new List<KeyValuePair<string, Object>>(s_Cache)) if (kv.Value == (object)assetToUnload) s_Cache.Remove(kv.Key);
		}
	}

	// A file read through WWW: done the frame after it was made; a text file is a bundle whose main asset is a TextAsset.
	public sealed class WWW : IDisposable
	{
		readonly string m_Path;
		readonly int m_Frame;
		AssetBundle m_Bundle;
		Texture2D m_Texture;
		AudioClip m_Clip;

		public WWW(string url)
		{
			this.url = url;
			m_Frame = Time.frameCount;
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				var s = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
				m_Path = s.Length > 1 && s[1] == ':' ? s : "/" + s;
			}
			else if (!url.Contains("://")) m_Path = url;
		}

		public string url { get; private set; }
		public bool isDone { get { return Time.frameCount > m_Frame; } }
		bool Exists { get { return m_Path != null && File.Exists(m_Path); } }
		public string error
		{
			// A URL that is not a local file never loads in this stub; Unity's WWW fetches it over
			// the network.
			get { return !isDone || Exists ? null : m_Path == null ? "The stand-in reads local files only: " + url : "Couldn't open file " + m_Path; }
		}
		public byte[] bytes { get { return Exists ? File.ReadAllBytes(m_Path) : new byte[0]; } }
		public string text { get { return Resources.Decode(bytes); } }
		public Texture2D texture { get { return m_Texture ?? (m_Texture = (Texture2D)Resources.MakeAsset(typeof(Texture2D), Path.GetFileNameWithoutExtension(m_Path ?? url))); } }
		public AudioClip audioClip { get { return m_Clip ?? (m_Clip = (AudioClip)Resources.MakeAsset(typeof(AudioClip), Path.GetFileNameWithoutExtension(m_Path ?? url))); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle != null) return m_Bundle;
				string name = Path.GetFileNameWithoutExtension(m_Path ?? url);
				m_Bundle = new AssetBundle { name = name };
				if (Exists) m_Bundle.m_Main = TextAsset.FromFile(m_Path);
				else
				{
					string dir = Path.GetDirectoryName(m_Path ?? url) ?? "";
					m_Bundle.m_Kind = dir.Contains("Sound") ? typeof(AudioClip) : dir.Contains("Anim") ? typeof(AnimationClip) : typeof(GameObject);
				}
				return m_Bundle;
			}
		}
		/// <summary>
		/// Does nothing in this stub; Unity's Dispose aborts an unfinished request.
		/// </summary>
		public void Dispose() { }
	}

	// A missing bundle's main asset is a blank of the kind its folder holds (Sound: AudioClip, Animations: AnimationClip, else a prefab).
	public sealed class AssetBundle : Object
	{
		internal Object m_Main;
		internal Type m_Kind;
		public Object mainAsset { get { return m_Main ?? (m_Main = Resources.MakeAsset(m_Kind, name)); } }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && m_Main != null)
			{
				m_Main.m_Destroyed = true;
				if (m_Main is GameObject g) foreach (var c in g.m_Components) c.m_Destroyed = true;
			}
			m_Destroyed = true;
		}
	}

	// Kept in {dataPath}/PlayerPrefs.txt, one "key<TAB>value" a line, read at first use and written at every change.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Data;
		static string File_ { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (s_Data != null) return s_Data;
				s_Data = new Dictionary<string, string>();
				if (File.Exists(File_))
					foreach (var line in File.ReadAllLines(File_))
					{
						int t = line.IndexOf('\t');
						if (t > 0) s_Data[Unescape(line.Substring(0, t))] = Unescape(line.Substring(t + 1));
					}
				return s_Data;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Every change writes the file in this stub; Unity writes on Save or when the application
		/// quits.
		/// </summary>
		static void Set(string key, string value) { Data[key] = value; Save(); }

		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Data) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			try { Directory.CreateDirectory(Application.dataPath); File.WriteAllText(File_, sb.ToString()); }
			catch (IOException e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
		}
	}
}
