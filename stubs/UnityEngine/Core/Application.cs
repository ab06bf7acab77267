// Stand-in for UnityEngine (Unity 4 API): Application, Screen, Resolution, QualitySettings, Caching — not the real engine; keeps state.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		internal static string s_LevelName = "GameStart";
		internal static int s_Level;

		public static string dataPath { get { return Engine.DataPath.Replace('\\', '/').TrimEnd('/'); } }
		public static string loadedLevelName { get { return s_LevelName; } }
		public static int loadedLevel { get { return s_Level; } }
		/// <summary>
		/// This stub always gives false, unlike Unity, which gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform
		{
			get { return System.OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : System.OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.QueueLoad(levelName, true); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.s_Quit = true; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		static int s_Width = 1280, s_Height = 720;
		static readonly int[] s_Modes = { 800, 600, 1024, 768, 1280, 720, 1280, 1024, 1366, 768, 1600, 900, 1920, 1080 };

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get; set; }
		/// <summary>
		/// Fixed at 1920x1080 and 60 Hz in this stub; Unity reports the display's actual mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
		public static Resolution[] GetResolution
		{
			get
			{
				var r = new Resolution[s_Modes.Length / 2];
				for (int i = 0; i < r.Length; i++) r[i] = new Resolution { width = s_Modes[2 * i], height = s_Modes[2 * i + 1], refreshRate = 60 };
				return r;
			}
		}
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
		internal static void Reset() { s_Width = 1280; s_Height = 720; fullScreen = false; }
	}

	public static class QualitySettings
	{
		static int s_Level = 3;
		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { s_Level = System.Math.Max(0, System.Math.Min(5, index)); }
		public static int masterTextureLimit { get; set; }
		internal static void Reset() { s_Level = 3; masterTextureLimit = 0; }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
