// Stand-in for the Unity engine's Input. Keys, axes, the mouse and touches are set by the host (Play's commands);
// a key or button pressed for a frame is "down" in that frame and "up" in the frame it is released.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33,
		Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Equals = 61, Return2 = 62, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly HashSet<string> heldButtons = new HashSet<string>(), wasButtons = new HashSet<string>();
		static readonly HashSet<string> pressedButtons = new HashSet<string>(), releasedButtons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] _touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static string[] joystickNames { get; set; } = new string[0];
		public static string inputString { get; set; } = "";

		// ---- set by the host ----
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetButton(string name, bool down) { if (down) heldButtons.Add(name); else heldButtons.Remove(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetTouches(params Touch[] touches) { _touches = touches ?? new Touch[0]; }

		internal static void BeginFrame()
		{
			pressed.Clear(); released.Clear(); pressedButtons.Clear(); releasedButtons.Clear();
			foreach (var k in held) if (!wasHeld.Contains(k)) pressed.Add(k);
			foreach (var k in wasHeld) if (!held.Contains(k)) released.Add(k);
			foreach (var b in heldButtons) if (!wasButtons.Contains(b)) pressedButtons.Add(b);
			foreach (var b in wasButtons) if (!heldButtons.Contains(b)) releasedButtons.Add(b);
			wasHeld.Clear(); wasHeld.UnionWith(held);
			wasButtons.Clear(); wasButtons.UnionWith(heldButtons);
		}

		internal static void Reset()
		{
			held.Clear(); wasHeld.Clear(); pressed.Clear(); released.Clear();
			heldButtons.Clear(); wasButtons.Clear(); pressedButtons.Clear(); releasedButtons.Clear();
			axes.Clear(); _touches = new Touch[0]; mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); inputString = "";
		}

		static KeyCode Parse(string name)
		{
			name = name.Replace(" ", "");
			if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
			if (name == "escape") return KeyCode.Escape;
			if (name == "enter") return KeyCode.Return;
			KeyCode k;
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		/// <summary>
		/// An unknown key name gives KeyCode.None and so false, where Unity throws.
		/// </summary>
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool anyKey { get { return held.Count > 0 || heldButtons.Count > 0; } }
		public static bool anyKeyDown { get { return pressed.Count > 0 || pressedButtons.Count > 0; } }

		/// <summary>
		/// A button the host never set reads false here, where Unity throws for a name not defined
		/// in its input settings.
		/// </summary>
		public static bool GetButton(string name) { return heldButtons.Contains(name); }
		public static bool GetButtonDown(string name) { return pressedButtons.Contains(name); }
		public static bool GetButtonUp(string name) { return releasedButtons.Contains(name); }
		/// <summary>An axis the host set, or the engine's default Horizontal and Vertical keys (A/D, W/S and the arrows).</summary>
		public static float GetAxis(string name)
		{
			float v;
			if (axes.TryGetValue(name, out v)) return v;
			// Keys give -1, 0 or 1 at once, unlike Unity, which smooths GetAxis toward these
			// values. An axis that is neither set nor Horizontal or Vertical gives 0 here, where
			// Unity throws.
			if (name == "Horizontal") return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			if (name == "Vertical") return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return _touches.ToArray(); } }
		public static Touch GetTouch(int index) { return _touches[index]; }
		public static string[] GetJoystickNames() { return joystickNames; }
	}
}
