using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
	/// <summary>The player's typed commands over the engine stand-in; tests drive it the same way.</summary>
	public class Host
	{
		/// <summary>
		/// This starts as null, so the first Report after Start always prints the loaded scene.
		/// </summary>
		string lastScene;

		/// <summary>A player's tap takes a tenth of a second, so nothing is clicked before the frames that a click starts have run.</summary>
		const int TapFrames = 6;

		public bool Done { get { return Engine.QuitRequested; } }

		/// <summary>A fresh run: clears the engine, reads PlayerPrefs from their file and loads the scene.</summary>
		public static Host Start(string scene)
		{
			// Both the engine and the network are reset before the settings are applied, and
			// scenes are registered before the first load. One frame then runs so the scene's
			// start-up has happened before Report prints.
			Engine.Reset();
			PunServer.Reset();
			ApplySettings();
			Scenes.Register();
			var host = new Host();
			Engine.LoadScene(scene);
			Engine.Frame();
			host.Report();
			return host;
		}

		/// <summary>
		/// This is read once when the type is set up, before ApplySettings overwrites
		/// deviceUniqueIdentifier. A later Start without UNITY_DEVICE_ID therefore goes back to the
		/// machine's own id, not the last one set.
		/// </summary>
		static readonly string machineId = SystemInfo.deviceUniqueIdentifier;

		/// <summary>
		/// The player's settings (environment variables, see the README) and what the game's start-up sets: the platform,
		/// the device id, the database and network modes, and the game-server stand-in that PhpVersionTest talks to.
		/// </summary>
		static void ApplySettings()
		{
			RuntimePlatform platform;
			// An unset or unknown platform name falls back to Android. The match ignores case.
			Application.platform = Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out platform) ? platform : RuntimePlatform.Android;
			SystemInfo.deviceUniqueIdentifier = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? machineId;
			SocialNetwork.ReadUrlParams(Application.absoluteURL);
			// The social lists are cleared so one run's users and friends don't carry into the
			// next Start.
			SocialNetwork.Users.Clear();
			SocialNetwork.Friends.Clear();
			SocialNetwork.FriendsInGame.Clear();
			GlobalSettings.DatabaseMode = DatabaseMode.PHP;
			GlobalSettings.Mode = GlobalMode.ONLINE;
			// Fuel is used only when the variable is exactly "1".
			FuelSettings._useFuel = Environment.GetEnvironmentVariable("GAME_USE_FUEL") == "1";
			// Without GAMESERVER_DATA, the server's data lives in GameServer.json next to the
			// PlayerPrefs file.
			string data = Environment.GetEnvironmentVariable("GAMESERVER_DATA")
				?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(PlayerPrefs.FilePath), "GameServer.json");
			PhpVersionTest.baseUrl = GameServer.Server.Start(data, Scenes.HashKey);
			PhpVersionTest.Protocol = PhpVersionTest.SecureProtocol = "http://";
		}

		public void Execute(string line)
		{
			// The line splits into at most three parts, so the third keeps its spaces: "type Field
			// hello world" types "hello world". A blank line does nothing.
			var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return;
			string arg = parts.Length > 1 ? parts[1] : null;
			string rest = parts.Length > 2 ? parts[2] : null;
			switch (parts[0].ToLowerInvariant())
			{
				case "help": Help(); break;
				// With no argument, wait runs one second.
				case "wait": Engine.Frames(Frames(arg, 1f)); break;
				case "key": Key(arg, rest); break;
				// An axis value that can't be parsed counts as 0.
				case "axis": Input.SetAxis(arg, Number(rest)); Engine.Frame(); break;
				case "click": Click(arg); break;
				case "mouse": Mouse(arg, rest); break;
				case "drag": Drag(arg, rest); break;
				case "pinch": Pinch(arg, rest); break;
				case "type": Type(arg, rest ?? ""); break;
				case "toggle": SetToggle(arg, rest); break;
				case "select": Select(arg, rest); break;
				case "screen": Screen(); break;
				case "tree": Tree(); break;
				case "scene":
					if (arg == null) Console.WriteLine("scene: " + Application.loadedLevelName);
					else { Application.LoadLevel(arg); Engine.Frame(); }
					break;
				case "join": Join(arg, rest); break;
				case "hit": Hit(arg, rest); break;
				case "leave": Leave(arg); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("unknown command: " + parts[0] + " (try help)"); break;
			}
			// Report runs after every command, including unknown ones, so a scene change is always
			// announced.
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
			Console.WriteLine("click OBJECT          click the button named OBJECT (a name or a path a/b/c), or an OnGUI button by its caption");
			Console.WriteLine("mouse X Y             move the mouse to X Y (pixels; the screen's centre is the default)");
			Console.WriteLine("drag X1 Y1 X2 Y2 [S]  put a finger down at X1 Y1, move it to X2 Y2, hold it S seconds, lift it");
			Console.WriteLine("pinch X Y D1 D2       put two fingers down D1 apart around X Y, move them D2 apart, lift them");
			Console.WriteLine("type OBJECT TEXT      type TEXT into the input field OBJECT");
			Console.WriteLine("toggle OBJECT on|off  set the toggle or checkbox OBJECT");
			Console.WriteLine("select OBJECT ITEM    pick ITEM in the popup list OBJECT");
			Console.WriteLine("screen                the texts, toggles and lists shown now");
			Console.WriteLine("tree                  the objects of the scene and their components");
			Console.WriteLine("scene [NAME]          the loaded scene, or load NAME");
			Console.WriteLine("join NAME [TEAM]      another client named NAME joins the online room and spawns its aircraft");
			Console.WriteLine("hit NAME DAMAGE       the client NAME hits this client's aircraft (and counts the kill)");
			Console.WriteLine("leave NAME            the client NAME leaves the online room, and its aircraft with it");
			Console.WriteLine("quit                  leave");
		}

		static float Number(string s)
		{
			float v;
			// The invariant culture makes "0.5" parse the same on every locale. A null or
			// unreadable value gives 0.
			return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
		}

		static int Frames(string seconds, float fallback)
		{
			float s = seconds == null ? fallback : Number(seconds);
			// This always returns at least one frame, so "wait 0" still advances. At 60 frames a
			// second, 0.5 s rounds to 30 frames.
			return Math.Max(1, (int)Math.Round(s / Time.FrameStep));
		}

		static void Key(string name, string seconds)
		{
			KeyCode key;
			if (name == null || !Enum.TryParse(name, true, out key)) { Console.WriteLine("unknown key: " + name); return; }
			Input.SetKey(key, true);
			// Without SECONDS the key is held for one frame. The extra frame after release lets
			// the game see the key go up.
			Engine.Frames(seconds == null ? 1 : Frames(seconds, 0f));
			Input.SetKey(key, false);
			Engine.Frame();
		}

		static void Mouse(string x, string y)
		{
			Input.mousePosition = new Vector3(Number(x), Number(y), 0f);
			Engine.Frame();
		}

		/// <summary>A finger put down at the first point, moved to the second and held there for SECONDS, then lifted.</summary>
		static void Drag(string from, string rest)
		{
			// The first word and the rest are joined again because Execute splits off only three
			// parts. A word that isn't a number counts as 0.
			var words = (from + " " + rest).Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var p = words.Select(Number).ToArray();
			if (p.Length < 4) { Console.WriteLine("drag X1 Y1 X2 Y2 [SECONDS]"); return; }
			var start = new Vector2(p[0], p[1]);
			var end = new Vector2(p[2], p[3]);
			// Each phase gets its own frame, so the game sees Began, Moved, Stationary and Ended
			// in turn. The final empty set clears the touches.
			Input.SetTouches(new Touch { fingerId = 1, position = start, phase = TouchPhase.Began });
			Engine.Frame();
			Input.SetTouches(new Touch { fingerId = 1, position = end, deltaPosition = end - start, phase = TouchPhase.Moved });
			Engine.Frame();
			// Without SECONDS the finger still stays put for one frame.
			int frames = Frames(words.Length > 4 ? words[4] : null, 0f);
			for (int i = 0; i < frames; i++) { Input.SetTouches(new Touch { fingerId = 1, position = end, phase = TouchPhase.Stationary }); Engine.Frame(); }
			Input.SetTouches(new Touch { fingerId = 1, position = end, phase = TouchPhase.Ended });
			Engine.Frame();
			Input.SetTouches();
			Engine.Frame();
		}

		/// <summary>Two fingers put down on either side of X Y, D1 apart, moved until they are D2 apart, then lifted.</summary>
		static void Pinch(string from, string rest)
		{
			var p = (from + " " + rest).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
			if (p.Length < 4) { Console.WriteLine("pinch X Y D1 D2"); return; }
			var centre = new Vector2(p[0], p[1]);
			// The fingers sit half the distance either side of the centre on x. For X 400 and D1
			// 100 they start at 350 and 450.
			var start = new Vector2(p[2] / 2f, 0f);
			var end = new Vector2(p[3] / 2f, 0f);
			Input.SetTouches(new Touch { fingerId = 1, position = centre - start, phase = TouchPhase.Began }, new Touch { fingerId = 2, position = centre + start, phase = TouchPhase.Began });
			Engine.Frame();
			// The two deltas point in opposite directions, which is what makes the gesture read as
			// a pinch rather than a drag.
			Input.SetTouches(new Touch { fingerId = 1, position = centre - end, deltaPosition = start - end, phase = TouchPhase.Moved }, new Touch { fingerId = 2, position = centre + end, deltaPosition = end - start, phase = TouchPhase.Moved });
			Engine.Frame();
			Input.SetTouches(new Touch { fingerId = 1, position = centre - end, phase = TouchPhase.Ended }, new Touch { fingerId = 2, position = centre + end, phase = TouchPhase.Ended });
			Engine.Frame();
			Input.SetTouches();
			Engine.Frame();
		}

		/// <summary>An active object by name or by path.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			// A name is tried first. Failing that, the first transform whose path equals the name
			// or ends with "/" plus the name wins.
			var go = GameObject.Find(name);
			if (go != null) return go;
			return UnityEngine.Object.FindObjectsOfType<Transform>()
				.Where(t => Path(t) == name || Path(t).EndsWith("/" + name)).Select(t => t.gameObject).FirstOrDefault();
		}

		static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

		static void Click(string name)
		{
			var go = Find(name);
			// An OnGUI caption is pressed only when no object has that name.
			if (go == null && GUI.LastLabels.Contains(name)) { GUI.Pressed = name; Engine.Frames(TapFrames); return; }
			if (go == null) { Console.WriteLine("no active object named " + name); return; }
			Engine.Frame(() =>
			{
				// The handlers are copied into a list first, so a handler that changes the
				// object's components doesn't break the loop.
				foreach (var handler in go.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToList())
					handler.OnPointerClick(new PointerEventData());
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			});
			// The frame that runs the click counts as the first of the tap's TapFrames.
			Engine.Frames(TapFrames - 1);
		}

		static void Type(string name, string text)
		{
			var go = Find(name);
			var field = go == null ? null : go.GetComponent<InputField>();
			var input = go == null ? null : go.GetComponent<UIInput>();
			if (field == null && input == null) { Console.WriteLine("no input field named " + name); return; }
			Engine.Frame(() =>
			{
				// An InputField also fires onEndEdit, as if editing had finished. A UIInput only
				// gets its text.
				if (field != null) { field.text = text; field.onEndEdit.Invoke(field.text); }
				else input.text = text;
			});
		}

		static void SetToggle(string name, string value)
		{
			var go = Find(name);
			// Any value other than "on" turns the toggle off.
			bool on = value == "on";
			var toggle = go == null ? null : go.GetComponent<Toggle>();
			var box = go == null ? null : go.GetComponent<UICheckbox>();
			if (toggle == null && box == null) { Console.WriteLine("no toggle named " + name); return; }
			Engine.Frame(() => { if (toggle != null) toggle.isOn = on; else box.isChecked = on; });
		}

		static void Select(string name, string item)
		{
			var go = Find(name);
			var popup = go == null ? null : go.GetComponent<UIPopupList>();
			if (popup == null) { Console.WriteLine("no list named " + name); return; }
			// The item must match an entry of the list exactly, and the error prints the valid
			// entries.
			if (!popup.items.Contains(item)) { Console.WriteLine(name + " has no item " + item + " (" + string.Join(", ", popup.items) + ")"); return; }
			Engine.Frame(() => popup.selection = item);
		}

		static void Screen()
		{
			foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
				if (t.isActiveAndEnabled && t.text.Length > 0) Console.WriteLine(Path(t.transform) + ": " + t.text);
			foreach (var l in UnityEngine.Object.FindObjectsOfType<UILabel>())
				if (l.isActiveAndEnabled && l.text.Length > 0) Console.WriteLine(Path(l.transform) + ": " + l.text);
			foreach (var t in UnityEngine.Object.FindObjectsOfType<GUIText>())
				if (t.isActiveAndEnabled && t.text.Length > 0) Console.WriteLine(Path(t.transform) + ": " + t.text);
			foreach (var b in UnityEngine.Object.FindObjectsOfType<Button>())
				if (b.isActiveAndEnabled && !b.interactable) Console.WriteLine(Path(b.transform) + ": [disabled]");
			foreach (var t in UnityEngine.Object.FindObjectsOfType<Toggle>())
				if (t.isActiveAndEnabled) Console.WriteLine(Path(t.transform) + ": [" + (t.isOn ? "on" : "off") + "]");
			foreach (var b in UnityEngine.Object.FindObjectsOfType<UICheckbox>())
				if (b.isActiveAndEnabled) Console.WriteLine(Path(b.transform) + ": [" + (b.isChecked ? "on" : "off") + "]");
			foreach (var p in UnityEngine.Object.FindObjectsOfType<UIPopupList>())
				if (p.isActiveAndEnabled) Console.WriteLine(Path(p.transform) + ": <" + p.selection + "> of " + string.Join(", ", p.items));
			foreach (var label in GUI.LastLabels) Console.WriteLine("gui: " + label);
		}

		/// <summary>What another client does on joining: its properties, its aircraft, and the RPCs that fit the aircraft out.</summary>
		static void Join(string name, string team)
		{
			// This needs a room. Without one no player is added.
			var other = PhotonNetwork.room == null ? null : PunServer.AddPlayer(PhotonNetwork.room.name, name);
			if (other == null) { Console.WriteLine("no online room to join"); return; }
			other.SetCustomProperties(new ExitGames.Client.Photon.Hashtable
			{
				{ "team", team == null ? 1 : (int)Number(team) }, { CustomProperties.FRAG_SCORE.ToString(), 0 }, { CustomProperties.DEATH_SCORE.ToString(), 0 },
				{ CustomProperties.POINTS_SCORE.ToString(), 0 }, { CustomProperties.PLAYER_RANK.ToString(), 0 },
			});
			// The spawn point is picked by the number of players in the room, wrapping round the
			// spawn points.
			var point = GameMode.instance.RespawnPoint[PhotonNetwork.playerList.Length % GameMode.instance.RespawnPoint.Length];
			var view = PunServer.Instantiate(other, Catalogue.PlayerAircraft.name, point.position, point.rotation).GetComponent<PhotonView>();
			// The fit-out uses the same ids as Catalogue.StartItems. Each entry is an RPC name, a
			// space, then its single argument.
			foreach (var item in new[] { "Vehicle_SetShip_MP item_c_ch", "Vehicle_WeaponSetPrimary_MP item_h_m201", "Vehicle_WeaponSetSecondary_MP item_h_atw", "Vehicle_ChangeAbility_MP item_a_sr" })
				PunServer.RPC(other, view, item.Split(' ')[0], item.Split(' ')[1]);
			Engine.Frame();
		}

		static void Hit(string name, string damage)
		{
			// The local player is never matched, and the first player with that name wins.
			var other = PhotonNetwork.playerList.FirstOrDefault(p => p.name == name && !p.isLocal);
			var view = other == null ? null : UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.ownerId == other.ID);
			if (view == null) { Console.WriteLine("no client named " + name + " with an aircraft"); return; }
			var mine = GameMode.instance.GlobalPlayer.GetComponent<PhotonView>();
			PunServer.RPC(other, view, "DamageMe", new object[] { Number(damage), mine.viewID, view.viewID, "item_h_m201" }, string.Empty);
			// The kill this client is told of (AddKill) counts on its own side.
			if (GameMode.instance.GlobalPlayer.Vehicle.Vehicle_GetDeathStatus())
				other.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { CustomProperties.FRAG_SCORE.ToString(), (int)other.customProperties[CustomProperties.FRAG_SCORE.ToString()] + 1 } });
			Engine.Frame();
		}

		/// <summary>The client NAME leaves the room; its aircraft goes with it, as Photon cleans up a leaving player's objects.</summary>
		static void Leave(string name)
		{
			var other = PhotonNetwork.playerList.FirstOrDefault(p => p.name == name && !p.isLocal);
			if (other == null) { Console.WriteLine("no client named " + name); return; }
			// The aircraft are matched on the player's ID, so they are destroyed before the player
			// is removed.
			foreach (var view in UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => v.ownerId == other.ID))
				UnityEngine.Object.Destroy(view.gameObject);
			PunServer.RemovePlayer(other);
			Engine.Frame();
		}

		static void Tree()
		{
			// Only the roots are taken here, and the recursion prints their children.
			foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				Tree(t, 0);
		}

		static void Tree(Transform t, int depth)
		{
			var comps = t.GetComponents<Component>().Where(c => !(c is Transform))
				.Select(c => c.GetType().Name + (c is AudioSource a ? (a.isPlaying ? " playing" : " silent") : "")
					+ (c is FireableObjects f ? " health " + Mathf.RoundToInt(f._health) : "")
					+ (c is Renderer r && r.sharedMaterial != null && r.sharedMaterial.GetTexture("_CamoTex") != null ? " camo " + r.sharedMaterial.GetTexture("_CamoTex").name : ""));
			// A pose is printed only for a root that is away from the origin or turned.
			string pose = depth > 0 || (t.position == Vector3.zero && t.rotation == Quaternion.identity) ? ""
				: string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#}, {2:0.#}) angles ({3:0.#}, {4:0.#}, {5:0.#})",
					t.position.x, t.position.y, t.position.z, t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z);
			Console.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)")
				+ " [" + string.Join(", ", comps) + "]" + pose);
			foreach (Transform child in t) Tree(child, depth + 1);
		}
	}
}
