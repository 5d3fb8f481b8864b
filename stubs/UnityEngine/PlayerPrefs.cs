// Stand-in for the Unity engine's PlayerPrefs, kept in a JSON file so that a restart of the player sees them.
// The file is named by the environment variable UNITY_PLAYERPREFS (default: PlayerPrefs.json in the user's data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;

		public static string FilePath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				if (!string.IsNullOrEmpty(path)) return Path.GetFullPath(path);
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game", "PlayerPrefs.json");
			}
		}

		internal static void Load()
		{
			var path = FilePath;
			loadedFrom = path;
			store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
		}

		static Store S { get { if (store == null || loadedFrom != FilePath) Load(); return store; } }

		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

		/// <summary>
		/// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the player quits.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return S.ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return S.floats.TryGetValue(key, out var v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return S.strings.TryGetValue(key, out var v) ? v : defaultValue; }
		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { store = new Store(); Save(); }

		public static void Save()
		{
			var path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(S));
		}
	}
}
