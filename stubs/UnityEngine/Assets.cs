// Stand-in for the Unity engine's assets: blank placeholders with a name (and a size or length where the game reads one),
// and Resources, which serves what the host's scene set-ups registered under a path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// Coordinates outside the texture throw here, where Unity clamps or repeats them by the
		/// wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public Color32[] GetPixels32() { var r = new Color32[pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = pixels[i]; return r; }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = colors[i]; }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class Shader : Object
	{
		/// <summary>
		/// This always gives a shader, where Unity gives null for a name it does not know.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; props = new Dictionary<string, object>(source.props); }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public void SetColor(string name, Color value) { props[name] = value; if (name == "_Color") color = value; }
		public Color GetColor(string name) { return name == "_Color" ? color : props.TryGetValue(name, out var v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return props.TryGetValue(name, out var v) ? (float)v : 0f; }
		public void SetTexture(string name, Texture value) { props[name] = value; if (name == "_MainTex") mainTexture = value; }
		public Texture GetTexture(string name) { return name == "_MainTex" ? mainTexture : props.TryGetValue(name, out var v) ? (Texture)v : null; }
		public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex" || props.ContainsKey(name); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public static class Resources
	{
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		/// <summary>Registers an asset under a path of a Resources folder (host side).</summary>
		public static void Add(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path, asset)); }
		internal static void Clear() { assets.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			return assets.Where(a => a.Key == path).Select(a => Pick(a.Value, systemTypeInstance)).FirstOrDefault(o => o != null);
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var prefix = path.TrimEnd('/');
			return assets.Where(a => a.Key == prefix || a.Key.StartsWith(prefix + "/") || prefix == "")
				.Select(a => Pick(a.Value, systemTypeInstance)).Where(o => o != null).ToArray();
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.FindAll(typeof(T)).Cast<T>().ToArray(); }
		public static void UnloadUnusedAssets() { }

		static Object Pick(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}
	}
}
