// Stand-in for UnityEngine (Unity 4 API): Input and KeyCode — no devices; the host sets keys, buttons, axes and the mouse
// (Input.SetKey, SetMouseButton, SetButton, SetAxis, SetInputString, mousePosition), taking effect from the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Prev = new HashSet<KeyCode>(), s_Next = new HashSet<KeyCode>(), s_Blocked = new HashSet<KeyCode>();
		static readonly HashSet<string> s_Buttons = new HashSet<string>(), s_PrevButtons = new HashSet<string>(), s_NextButtons = new HashSet<string>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>(), s_NextAxes = new Dictionary<string, float>();
		static string s_String = "", s_NextString = "";
		static Vector3 s_Mouse, s_NextMouse;

		// host side
		public static void SetKey(KeyCode key, bool down) { if (down) s_Next.Add(key); else s_Next.Remove(key); }
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetButton(string name, bool down) { if (down) s_NextButtons.Add(name); else s_NextButtons.Remove(name); }
		public static void SetAxis(string name, float value) { s_NextAxes[name] = value; }
		public static void SetInputString(string typed) { s_NextString = typed ?? ""; }

		internal static void NextFrame()
		{
			s_Prev.Clear(); s_Prev.UnionWith(s_Held); s_Held.Clear(); s_Blocked.IntersectWith(s_Next); s_Held.UnionWith(s_Next); s_Held.ExceptWith(s_Blocked);
			s_PrevButtons.Clear(); s_PrevButtons.UnionWith(s_Buttons); s_Buttons.Clear(); s_Buttons.UnionWith(s_NextButtons);
			s_Axes.Clear(); foreach (var kv in s_NextAxes) s_Axes[kv.Key] = kv.Value;
			s_String = s_NextString; s_NextString = "";
			s_Mouse = s_NextMouse;
		}
		internal static void Reset()
		{
			s_Held.Clear(); s_Prev.Clear(); s_Next.Clear(); s_Blocked.Clear(); s_Buttons.Clear(); s_PrevButtons.Clear(); s_NextButtons.Clear();
			s_Axes.Clear(); s_NextAxes.Clear(); s_String = s_NextString = ""; s_Mouse = s_NextMouse = Vector3.zero;
		}

		public static Vector3 mousePosition { get { return s_Mouse; } set { s_NextMouse = value; } }
		public static string inputString { get { return s_String; } }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Prev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Prev.Contains(key); }
		public static bool anyKeyDown
		{
			get { foreach (var k in s_Held) if (!s_Prev.Contains(k)) return true; foreach (var b in s_Buttons) if (!s_PrevButtons.Contains(b)) return true; return false; }
		}
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// A button name the host never set reads false here, unlike Unity, which throws for a
		/// button that is not set up in the Input Manager.
		/// </summary>
		public static bool GetButtonDown(string name) { return s_Buttons.Contains(name) && !s_PrevButtons.Contains(name); }
		/// <summary>
		/// An axis the host never set reads 0 here, while Unity throws an ArgumentException for an
		/// axis that is not set up in the Input Manager; a value from SetAxis comes back as it was
		/// set, with none of Unity's sensitivity or gravity smoothing.
		/// </summary>
		public static float GetAxis(string name) { return s_Axes.TryGetValue(name, out var v) ? v : 0f; }
		public static void ResetInputAxes() { s_Axes.Clear(); s_Blocked.UnionWith(s_Held); s_Held.Clear(); s_Buttons.Clear(); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Quote = 39,
		Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
		Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
