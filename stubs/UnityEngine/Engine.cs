// The host side of the engine stand-in: object registry, life cycle, frame loop, scenes and cloning.
// The player program (play/) registers the scene set-ups and drives the frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class InvokeEntry { public string method; public float at; public float rate; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static int deferDepth;
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		static float fixedAccumulator;
		static readonly Queue<Action> posted = new Queue<Action>();

		/// <summary>Set when the game calls Application.Quit; the host then stops.</summary>
		public static bool QuitRequested { get; internal set; }
		public static string LoadedLevelName { get; private set; } = "";
		public static int LoadedLevel { get; private set; } = -1;
		public static IEnumerable<string> SceneNames { get { return scenes.Select(s => s.Key); } }

		public static void RegisterScene(string name, Action setup)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, setup));
		}

		/// <summary>Clears every object, the clock, input and the GUI, seeds Random as a new run does, and reloads PlayerPrefs from their file.</summary>
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); pendingAwake.Clear();
			deferDepth = 0; pendingLevel = null; pendingOperation = null; fixedAccumulator = 0f; posted.Clear();
			QuitRequested = false; LoadedLevelName = ""; LoadedLevel = -1;
			// Seed 0 makes every run draw the same numbers, where Unity seeds each run
			// differently.
			Random.InitState(0); Time.Reset(); Input.Reset(); GUI.Reset(); Resources.Clear(); Physics.Reset(); QualitySettings.Reset(); PlayerPrefs.Load();
		}

		/// <summary>A prefab: an object that is kept out of the scene and only copied by Instantiate.</summary>
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		/// <summary>Loads a scene now, as the first scene of a run.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = name;
			ProcessLevelLoad();
		}

		/// <summary>Work from outside the game (the browser page's messages), run at the start of the next frame.</summary>
		internal static void Post(Action action) { posted.Enqueue(action); }

		public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }

		public static void Frame() { Frame(null); }

		/// <summary>A frame whose input from the host (a click, typing) reaches the game after the pending Starts, as the event system's does; what it throws is logged.</summary>
		public static void Frame(Action input)
		{
			Time.Advance();
			Input.BeginFrame();
			for (int n = posted.Count; n > 0; n--) posted.Dequeue()();
			foreach (var mb in Snapshot()) if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
			if (input != null)
			{
				try { input(); }
				catch (Exception ex) { Debug.LogException(ex); }
			}

			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - Time.Tolerance / 60f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				foreach (var mb in Snapshot()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(w => w is WaitForFixedUpdate);
			}

			foreach (var mb in Snapshot()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			NavMeshAgent.StepAll(Time.deltaTime);
			RunInvokes();
			Resume(w => !(w is WaitForEndOfFrame) && !(w is WaitForFixedUpdate));
			foreach (var mb in Snapshot()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once per frame here, where Unity calls it again for layout, repaint and
			// each input event.
			foreach (var mb in Snapshot()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "OnGUI");
			Resume(w => w is WaitForEndOfFrame);
			ProcessDestroys();
			ProcessLevelLoad();
		}

		internal static void LoadLevel(string name, AsyncOperation op)
		{
			if (!scenes.Any(s => s.Key == name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
			pendingOperation = op;
		}
		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }

		static void ProcessLevelLoad()
		{
			if (pendingLevel == null) return;
			var name = pendingLevel; var op = pendingOperation;
			pendingLevel = null; pendingOperation = null;
			var scene = scenes.FirstOrDefault(s => s.Key == name);
			if (scene.Key == null) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (var go in objects.Where(g => g.IsLive && g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			LoadedLevelName = name;
			LoadedLevel = scenes.IndexOf(scene);
			Time.LevelLoaded();
			deferDepth++;
			try { scene.Value(); }
			finally { EndDefer(); }
			ProcessDestroys();
			// The whole load is done within this frame, where Unity spreads an asynchronous load
			// over later frames.
			if (op != null) op.isDone = true;
			foreach (var mb in Snapshot()) if (mb.isActiveAndEnabled) Call(mb, "OnLevelWasLoaded", LoadedLevel);
		}

		static void EndDefer()
		{
			if (--deferDepth > 0) return;
			var list = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (var mb in list) Activate(mb);
		}

		static List<MonoBehaviour> Snapshot() { return behaviours.Where(b => !b.destroyed && b.owner.IsLive).ToList(); }

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g.IsLive).ToList(); }

		internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
		{
			foreach (var go in LiveObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		/// <summary>Every object of the type, active or not, scene object or prefab.</summary>
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (var go in objects.Where(g => !g.destroyed).ToList())
			{
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		internal static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null) return null;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
			if (type == typeof(RectTransform) && !(go.transform is RectTransform)) return ReplaceTransform(go, new RectTransform());
			var c = (Component)Activator.CreateInstance(type, true);
			InitSerialized(c);
			Attach(go, c);
			if (c is MonoBehaviour mb)
			{
				if (deferDepth > 0) pendingAwake.Add(mb);
				else Activate(mb);
			}
			return c;
		}

		static Component ReplaceTransform(GameObject go, Transform t)
		{
			var old = go.transform;
			t.owner = go;
			t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
			t.parentT = old.parentT;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
			foreach (var child in old.children) { child.parentT = t; t.children.Add(child); }
			old.destroyed = true;
			go.components[0] = t;
			return t;
		}

		/// <summary>As the engine's serializer does, serialized fields left null become empty strings, lists, arrays and objects.</summary>
		static void InitSerialized(object o, int depth = 0)
		{
			if (depth > 7) return;
			for (var type = o.GetType(); type != null && type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(o) != null) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					var t = f.FieldType;
					if (t == typeof(string)) f.SetValue(o, "");
					else if (t.IsArray && Serializable(t)) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t)) f.SetValue(o, Activator.CreateInstance(t));
					else if (!t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsClass && Serializable(t) && t.GetConstructor(Type.EmptyTypes) != null)
					{
						var value = Activator.CreateInstance(t);
						InitSerialized(value, depth + 1);
						f.SetValue(o, value);
					}
				}
			}
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.owner.IsLive || !mb.owner.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.owner.activeInHierarchy) { mb.enableCalled = true; Call(mb, "OnEnable"); }
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
		}

		internal static Dictionary<GameObject, bool> ActiveStates(GameObject go)
		{
			return go.transform.SelfAndDescendants().ToDictionary(t => t.gameObject, t => t.gameObject.activeInHierarchy);
		}

		internal static void ActivationChanged(Dictionary<GameObject, bool> before)
		{
			foreach (var pair in before)
			{
				var go = pair.Key;
				bool now = go.activeInHierarchy;
				if (now == pair.Value || !go.IsLive) continue;
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (now)
					{
						if (deferDepth > 0) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); }
						else Activate(mb);
					}
					else
					{
						Deactivate(mb);
						foreach (var c in mb.routines.ToArray()) StopRoutine(c);
					}
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.owner.IsLive || !mb.owner.activeInHierarchy) return;
			if (mb.enabled) Activate(mb);
			else Deactivate(mb);
		}

		internal static void QueueDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

		static void ProcessDestroys()
		{
			var due = destroyQueue.Where(p => p.Value <= Time.time + Time.Tolerance).ToList();
			foreach (var p in due) { destroyQueue.Remove(p); if (!p.Key.destroyed) DestroyNow(p.Key); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				var all = go.transform.SelfAndDescendants().Reverse().ToList();
				foreach (var t in all) foreach (var c in t.gameObject.components.ToList()) EndLife(c);
				foreach (var t in all)
				{
					foreach (var c in t.gameObject.components.ToList()) Release(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			}
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
			{
				EndLife(c);
				Release(c);
				c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>OnDisable and OnDestroy, while every component of the objects being destroyed still reaches the others.</summary>
		static void EndLife(Component c)
		{
			if (c is MonoBehaviour mb && !mb.destroyed && mb.owner.IsLive)
			{
				Deactivate(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
		}

		static void Release(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				foreach (var r in mb.routines.ToArray()) StopRoutine(r);
				mb.invokes.Clear();
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- messages and reflection ----

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + (arg == null ? "" : ":" + arg.GetType().FullName);
			if (methodCache.TryGetValue(key, out var cached)) return cached;
			MethodInfo found = null, zero = null;
			for (var t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg) || Convertible(arg, ps[0].ParameterType))) { found = m; break; }
					if (ps.Length == 0 && zero == null) zero = m;
				}
				if (found == null && zero != null) found = zero;
			}
			methodCache[key] = found;
			return found;
		}

		static bool Convertible(object arg, Type to)
		{
			return arg is IConvertible && (to.IsPrimitive || to == typeof(string) || to.IsEnum);
		}

		static object[] Args(MethodInfo m, object arg)
		{
			var ps = m.GetParameters();
			if (ps.Length == 0) return null;
			var pt = ps[0].ParameterType;
			if (arg == null) return new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
			if (pt.IsInstanceOfType(arg)) return new[] { arg };
			return new[] { pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt) };
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = FindMethod(mb.GetType(), name, arg);
			if (m == null) return false;
			Invoke(mb, m, arg);
			return true;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				var r = m.Invoke(mb, Args(m, arg));
				if (r is IEnumerator e) StartRoutine(mb, e, m.Name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.destroyed) continue;
				var m = FindMethod(mb.GetType(), name, value);
				if (m == null) continue;
				any = true;
				Invoke(mb, m, value);
			}
			return any;
		}

		static void RunInvokes()
		{
			foreach (var mb in behaviours.Where(b => b.invokes.Count > 0 && b.owner.IsLive).ToList())
			{
				foreach (var inv in mb.invokes.ToList())
				{
					if (mb.destroyed || !mb.invokes.Contains(inv) || Time.time + Time.Tolerance < inv.at) continue;
					if (inv.rate > 0f) inv.at += inv.rate; else mb.invokes.Remove(inv);
					if (mb.owner.activeInHierarchy) Call(mb, inv.method);
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!mb.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			mb.routines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopRoutine(Coroutine co)
		{
			co.done = true;
			co.owner.routines.Remove(co);
		}

		static void Resume(Func<object, bool> kind)
		{
			foreach (var mb in behaviours.Where(b => b.routines.Count > 0 && !b.destroyed && b.owner.IsLive).ToList())
			{
				foreach (var co in mb.routines.ToList())
				{
					if (co.done || !kind(co.waitFor)) continue;
					if (co.waitFor is WaitForSeconds && Time.time + Time.Tolerance < co.resumeAt) continue;
					if (co.waitFor is Coroutine inner && !inner.done) continue;
					if (co.waitFor is AsyncOperation op && !op.isDone) continue;
					if (co.waitFor is IEnumerator wait && wait.MoveNext()) continue;
					Step(co);
				}
			}
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); StopRoutine(co); return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { StopRoutine(co); return; }
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.waitFor = cur;
				if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component comp)
			{
				var goCopy = (GameObject)Clone(comp.gameObject, position, rotation, parent);
				int index = comp.gameObject.components.IndexOf(comp);
				return goCopy.components[index];
			}
			if (!(original is GameObject src))
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			var made = new List<GameObject>();
			GameObject root = CopyTree(src.transform, null, map, made);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			root.name = src.name + "(Clone)";
			if (parent != null) root.transform.SetParent(parent, false);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;

			deferDepth++;
			try
			{
				foreach (var go in made)
					foreach (var mb in go.components.OfType<MonoBehaviour>()) pendingAwake.Add(mb);
			}
			finally { EndDefer(); }
			return root;
		}

		static GameObject CopyTree(Transform from, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			var src = from.gameObject;
			var go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag; go.isStatic = src.isStatic;
			go.hideFlags = src.hideFlags;
			map[src] = go;
			if (from is RectTransform) ReplaceTransform(go, new RectTransform());
			var t = go.transform;
			if (from is RectTransform rf) ((RectTransform)t).CopyFrom(rf);
			t.localPosition = from.localPosition; t.localRotation = from.localRotation; t.localScale = from.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			map[from] = t;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				InitSerialized(copy);
				Attach(go, copy);
				map[c] = copy;
			}
			made.Add(go);
			foreach (var child in from.children) CopyTree(child, t, map, made);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != null && type != typeof(Component) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Engine).Assembly;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (type == typeof(MonoBehaviour)) continue;
					bool serialized = engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
					if (!serialized || !Serializable(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false))
			{
				var copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}
