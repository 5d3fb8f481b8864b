using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Play
{
	/// <summary>The player's typed commands over the engine stand-in; tests drive it the same way.</summary>
	public class Host
	{
		string lastScene;

		public bool Done { get { return Engine.QuitRequested; } }

		/// <summary>A fresh run: clears the engine, reads PlayerPrefs from their file and loads the scene.</summary>
		public static Host Start(string scene)
		{
			Engine.Reset();
			Scenes.Register();
			var host = new Host();
			Engine.LoadScene(scene);
			host.Report();
			return host;
		}

		public void Execute(string line)
		{
			var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return;
			string arg = parts.Length > 1 ? parts[1] : null;
			string rest = parts.Length > 2 ? parts[2] : null;
			switch (parts[0].ToLowerInvariant())
			{
				case "help": Help(); break;
				case "wait": Engine.Frames(Frames(arg, 1f)); break;
				case "key": Key(arg, rest); break;
				case "axis": Input.SetAxis(arg, Number(rest)); Engine.Frame(); break;
				case "click": Click(arg); break;
				case "screen": Screen(); break;
				case "tree": Tree(); break;
				case "scene":
					if (arg == null) Console.WriteLine("scene: " + Application.loadedLevelName);
					else { Application.LoadLevel(arg); Engine.Frame(); }
					break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("unknown command: " + parts[0] + " (try help)"); break;
			}
			Report();
		}

		void Report()
		{
			if (Application.loadedLevelName != lastScene)
			{
				lastScene = Application.loadedLevelName;
				Console.WriteLine("[scene " + lastScene + " loaded]");
			}
		}

		static void Help()
		{
			Console.WriteLine("help                  this list");
			Console.WriteLine("wait SECONDS          run the game for that many seconds of game time (60 frames a second)");
			Console.WriteLine("key KEYCODE [SECONDS] hold a key (Escape, Space, A, Mouse0 ...) for a frame or for SECONDS");
			Console.WriteLine("axis NAME VALUE       set an input axis (Horizontal, Vertical ...)");
			Console.WriteLine("click OBJECT          click the button named OBJECT (a name or a path a/b/c)");
			Console.WriteLine("screen                the texts shown now");
			Console.WriteLine("tree                  the objects of the scene and their components");
			Console.WriteLine("scene [NAME]          the loaded scene, or load NAME");
			Console.WriteLine("quit                  leave");
		}

		static float Number(string s)
		{
			float v;
			return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
		}

		static int Frames(string seconds, float fallback)
		{
			float s = seconds == null ? fallback : Number(seconds);
			return Math.Max(1, (int)Math.Round(s / Time.FrameStep));
		}

		static void Key(string name, string seconds)
		{
			KeyCode key;
			if (name == null || !Enum.TryParse(name, true, out key)) { Console.WriteLine("unknown key: " + name); return; }
			Input.SetKey(key, true);
			Engine.Frames(seconds == null ? 1 : Frames(seconds, 0f));
			Input.SetKey(key, false);
			Engine.Frame();
		}

		/// <summary>An active object by name or by path.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			var go = GameObject.Find(name);
			if (go != null) return go;
			return UnityEngine.Object.FindObjectsOfType<Transform>()
				.Where(t => Path(t) == name || Path(t).EndsWith("/" + name)).Select(t => t.gameObject).FirstOrDefault();
		}

		static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

		static void Click(string name)
		{
			var go = Find(name);
			if (go == null) { Console.WriteLine("no active object named " + name); return; }
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
		}

		static void Screen()
		{
			foreach (var t in UnityEngine.Object.FindObjectsOfType<GUIText>())
				if (t.isActiveAndEnabled && t.text.Length > 0) Console.WriteLine(Path(t.transform) + ": " + t.text);
			foreach (var label in GUI.LastLabels) Console.WriteLine("gui: " + label);
		}

		static void Tree()
		{
			foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				Tree(t, 0);
		}

		static void Tree(Transform t, int depth)
		{
			var comps = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
			Console.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)")
				+ " [" + string.Join(", ", comps) + "]");
			foreach (Transform child in t) Tree(child, depth + 1);
		}
	}
}
