// Stand-in for the Unity engine's player loop: the scene's objects, lifecycle messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines,
// Invoke, SendMessage, Destroy and scene loading. EngineHost is the host-facing part (not Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool creatingAssets, suspended, unloading;
		internal static int? pendingScene;
		internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		internal static int activeScene = -1;

		internal static void Register(GameObject go) { roots.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return roots.ToArray().Where(r => !r.destroyed).SelectMany(r => r.Subtree(true));
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = found;
		}

		internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object r = m.Invoke(c, ps.Length == 0 ? null : new[] { withArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (r is IEnumerator e && c is MonoBehaviour mb && !c.destroyed) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		internal static bool Send(GameObject go, string method, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), method) != null) { Call(c, method, value, true); any = true; }
			return any;
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || c.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Activation(GameObject go, bool active)
		{
			if (suspended) return;
			foreach (GameObject g in SelfActiveTree(go).ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (active) Wake(c);
					else if (c is Behaviour b && b.awoken && b.enabled) Call(b, "OnDisable");
				}
				if (!active) coroutines.RemoveAll(co => co.owner.gameObject == g);
			}
		}

		static IEnumerable<GameObject> SelfActiveTree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				if (c.gameObject.activeSelfFlag) foreach (GameObject g in SelfActiveTree(c.gameObject)) yield return g;
		}

		internal static void WakeAll(IEnumerable<GameObject> objects)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.InScene && g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Wake(c);
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.InScene && go.activeInHierarchy && !unloading) Activation(go, false);
				foreach (GameObject g in go.Subtree(true).Reverse().ToArray())
				{
					foreach (Component c in g.components.ToArray()) DestroyComponent(c, false);
					g.destroyed = true;
				}
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component comp && !(obj is Transform)) DestroyComponent(comp, true);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool alone)
		{
			if (c.destroyed) return;
			if (alone && c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
			if (c is Behaviour b2 && b2.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.owner == c);
			if (alone) c.gameObject.components.Remove(c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, methodName = name };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); co.done = true; return co; }
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) c.done = true;
		}

		static void Step(Coroutine co)
		{
			co.endOfFrame = false; co.waitFor = null; co.resumeAt = 0;
			while (!co.done && co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine other) co.waitFor = other;
				return;
			}
			co.done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.endOfFrame != endOfFrame || co.owner.destroyed) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (co.resumeAt > Time.time) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add((owner, method, Time.time + time, repeat));
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == owner && i.method == method);
		}

		static void ForEachBehaviour(MonoBehaviour[] all, string method)
		{
			foreach (MonoBehaviour b in all)
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, method);
		}

		internal static void Frame()
		{
			Time.Advance();
			// One walk of the scene a frame: what is created during the frame is not started, so it
			// would get no FixedUpdate, Update or LateUpdate before the next frame anyway.
			MonoBehaviour[] all = SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in all)
				if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			// Unity runs FixedUpdate and its physics step on a fixed timestep, zero or several
			// times a frame. This stub calls FixedUpdate and the physics calls exactly once per
			// Frame, right after Start, however far Time advanced.
			ForEachBehaviour(all, "FixedUpdate");
			List<Component> components = SceneObjects().SelectMany(g => g.components).ToList();
			Physics.Fall(components.OfType<Rigidbody>());
			Physics.Contacts(components.OfType<Collider>().ToList());
			ForEachBehaviour(all, "Update");
			RunCoroutines(false);
			foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (inv.repeat >= 0) invokes.Add((inv.owner, inv.method, inv.at + Math.Max(inv.repeat, 0.0001f), inv.repeat));
				if (!inv.owner.destroyed) Call(inv.owner, inv.method);
			}
			EngineHost.RaiseFrameTick();
			ForEachBehaviour(all, "LateUpdate");
			RunCoroutines(true);
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			if (pendingScene.HasValue) LoadNow(pendingScene.Value);
		}

		internal static void LoadNow(int index)
		{
			pendingScene = null;
			GameObject[] unload = roots.Where(r => !r.keepOnLoad).ToArray();
			foreach (GameObject r in unload) if (r.activeInHierarchy) Activation(r, false);
			unloading = true;
			try { foreach (GameObject r in unload) DestroyNow(r); }
			finally { unloading = false; }
			activeScene = index;
			suspended = true;
			try { scenes[index].build(); }
			finally { suspended = false; }
			WakeAll(SceneObjects());
			foreach (GameObject g in SceneObjects().ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && c.gameObject.activeInHierarchy) Call(c, "OnLevelWasLoaded", index, true);
		}
	}

	public static class EngineHost
	{
		public static event Action FrameTick;
		internal static void RaiseFrameTick() { FrameTick?.Invoke(); }
		public static void SetPaths(string dataPath, string persistentDataPath)
		{
			Application.dataPath = dataPath;
			Application.persistentDataPath = persistentDataPath;
		}
		public static void RegisterScene(int index, string name, Action build) { Engine.scenes[index] = (name, build); }
		public static void RunFrame() { Engine.Frame(); }
		public static void SetMousePosition(Vector3 p) { Input.mousePosition = p; }
		public static void SetMouseButton(int button, bool down) { Input.SetButton(button, down); }
		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void Quit()
		{
			foreach (GameObject g in Engine.SceneObjects().ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && g.activeInHierarchy) Engine.Call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
		/// <summary>
		/// Unity keeps DontDestroyOnLoad objects in a separate scene, so the active scene's roots
		/// leave them out. This stub returns every undestroyed entry of roots, keepOnLoad ones
		/// included, whichever Scene value it is called on.
		/// </summary>
		public GameObject[] GetRootGameObjects() { return Engine.roots.Where(r => !r.destroyed).ToArray(); }
	}

	public static class SceneManager
	{
		public static void LoadScene(int index) { Engine.pendingScene = index; }
		/// <summary>
		/// Unity logs an error for a scene name that is not in the build. Here First throws
		/// InvalidOperationException when no registered scene has the name.
		/// </summary>
		public static void LoadScene(string name) { LoadScene(Engine.scenes.First(s => s.Value.name == name).Key); }
		public static Scene GetActiveScene()
		{
			int i = Engine.activeScene;
			return new Scene { buildIndex = i, name = Engine.scenes.TryGetValue(i, out var s) ? s.name : "" };
		}
	}
}
