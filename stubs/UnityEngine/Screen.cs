// Stand-in for the Unity engine's Screen, GUI (immediate-mode drawing) and quality settings.
// Drawing does nothing visible; the labels drawn in the last OnGUI pass are kept for the host's "screen" command.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Resolution { public int width; public int height; public int refreshRate; }
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi { get; set; } = 96f;
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		/// <summary>
		/// The new size is visible at once here, while Unity applies a resolution change only after
		/// the current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class QualitySettings
	{
		public static string[] names { get; set; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;
		internal static void Reset() { level = 3; }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; } }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle(), box = new GUIStyle(), button = new GUIStyle();
	}

	public class Font : Object { }
	public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class GUI
	{
		static readonly List<string> labels = new List<string>();
		/// <summary>The texts drawn by labels, boxes and buttons in the last OnGUI pass.</summary>
		public static IList<string> LastLabels { get; private set; } = new List<string>();

		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static void BeginFrame()
		{
			LastLabels = labels.ToArray();
			labels.Clear();
		}
		internal static void Reset() { Pressed = null; labels.Clear(); LastLabels = new List<string>(); color = Color.white; contentColor = Color.white; depth = 0; }

		static void Take(string text) { if (!string.IsNullOrEmpty(text)) labels.Add(text); }

		/// <summary>The caption of the button the host's player presses in the next OnGUI pass.</summary>
		public static string Pressed { get; set; }
		/// <summary>
		/// A match clears Pressed, so only the first button drawn with that caption in a pass
		/// returns true. Unity instead reports the click for the button under the mouse.
		/// </summary>
		static bool Press(string text) { Take(text); if (text == null || text != Pressed) return false; Pressed = null; return true; }

		public static void Label(Rect position, string text) { Take(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Take(text); }
		public static void Label(Rect position, GUIContent content) { Take(content?.text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Take(content?.text); }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { Take(text); }
		public static void Box(Rect position, string text, GUIStyle style) { Take(text); }
		public static void Box(Rect position, GUIContent content) { Take(content?.text); }
		public static void Box(Rect position, Texture image) { }
		public static bool Button(Rect position, string text) { return Press(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Press(text); }
		/// <summary>
		/// An image button can never be pressed here, since Pressed matches captions only.
		/// </summary>
		public static bool Button(Rect position, Texture image) { return false; }
		public static bool Button(Rect position, GUIContent content) { return Press(content?.text); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	/// <summary>The GUI event being handled; the host runs one OnGUI pass a frame, the repaint.</summary>
	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
	}

	public static class GUIUtility
	{
		/// <summary>
		/// This leaves GUI.matrix unchanged, while Unity rotates it about the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			var x = q * new Vector3(s.x, 0, 0); var y = q * new Vector3(0, s.y, 0); var z = q * new Vector3(0, 0, s.z);
			return new Matrix4x4 { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1 };
		}
		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}
}

namespace UnityEngine
{
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}
}
