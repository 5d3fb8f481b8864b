// Stand-in for the Unity engine's Application: scene loading through the scenes the host registered, quitting,
// and the platform the game runs on (set by the host).
using System;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// This is only ever 0 or 1, where Unity also reports the progress of a load that is under
		/// way.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// This is ignored and the load completes even when it is false, where Unity holds the new
		/// scene back until it is set true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
		public static int loadedLevel { get { return Engine.LoadedLevel; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isLoadingLevel { get; internal set; }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string version { get; set; } = "1.0";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath { get { return System.IO.Path.GetDirectoryName(PlayerPrefs.FilePath); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static string absoluteURL { get { return Browser.Page.Url; } }
		public static void OpenURL(string url) { Browser.Page.OpenURL(url); }
		public static void ExternalCall(string functionName, params object[] args) { Browser.Page.Call(functionName, args); }
		public static void ExternalEval(string script) { Browser.Page.Eval(script); }

		public static void LoadLevel(string name) { Engine.LoadLevel(name, null); }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index) ?? ("#" + index)); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.LoadLevel(name, op); return op; }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneName(index) ?? ("#" + index)); }

		public static void Quit()
		{
			if (Engine.QuitRequested) return;
			foreach (var o in Object.FindObjectsOfType<MonoBehaviour>()) Engine.Call(o, "OnApplicationQuit");
			foreach (var go in Engine.LiveObjects().Where(g => g.transform.parent == null)) if (!go.destroyed) Engine.DestroyNow(go);
			Engine.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		/// <summary>The device's id: the host may set it; by default one made from the machine and the user.</summary>
		public static string deviceUniqueIdentifier { get; set; } = MachineId();

		static string MachineId()
		{
			using (var sha = System.Security.Cryptography.SHA1.Create())
			{
				var hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
			}
		}
	}

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19,
		Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28,
		Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
		Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}
}
