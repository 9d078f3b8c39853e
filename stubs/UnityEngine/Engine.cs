// Stand-in for the Unity engine: player loop (lifecycle, coroutines, Invoke, SendMessage, levels) + host API Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int kind;          // 0 next frame, 1 end of frame, 2 seconds, 3 another coroutine
		internal int frame;         // earliest frame to resume in
		internal double at;         // scaled time to resume at (kind 2)
		internal Coroutine awaited; // kind 3
	}

	public static class Engine
	{
		public static float FrameStep = 1f / 30f;
		public static bool NetworkReachable = true;
		public static SystemLanguage Language = LanguageFromEnvironment();
		public static event Action OnFrame;
		public static event Action OnReset;
		public static readonly List<string> Events = new List<string>();
		public static TextWriter Output = Console.Out;
		public static bool QuitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int levelIndex = -1;
		internal static string levelName = "";
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly List<string> loaded = new List<string>();
		static readonly Queue<KeyValuePair<string, bool>> loads = new Queue<KeyValuePair<string, bool>>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static int frameCount, building, phase;
		static double clock;        // scaled game time, kept in double so long runs stay exact
		static bool inFrame, loading;
		const int PhaseEndOfFrame = 4;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		class Timer { public MonoBehaviour owner; public string method; public double at; }

		static SystemLanguage LanguageFromEnvironment()
		{
			SystemLanguage lang;
			string env = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
			// Application.systemLanguage comes from this variable, not from the operating system
			// as in Unity.
			return env != null && Enum.TryParse(env, true, out lang) ? lang : SystemLanguage.English;
		}

		// ---- host API ----

		public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = MakePrefab(build); }

		public static GameObject MakePrefab(Func<GameObject> build)
		{
			GameObject handle = new GameObject("Prefab", false);
			handle.prefabBuild = build;
			return handle;
		}

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject g in objects)
					if (!g.destroyed && g.transform.parent == null) list.Add(g);
				return list;
			}
		}

		public static IList<string> LoadedLevels { get { return loaded.AsReadOnly(); } }

		public static void Log(string line)
		{
			Events.Add(line);
			if (Output != null) Output.WriteLine(line);
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		// One frame: Start, Update, OnFrame, coroutines, end-of-frame waits, Invoke timers,
		// then pending level loads; injected input lives for this frame only.
		public static void Frame()
		{
			// An exception from any Start, Update, OnFrame handler, coroutine or Invoke call
			// leaves Frame at once. The rest of that frame and its pending level loads are
			// skipped, and the finally only clears the frame flags and input. Unity instead logs
			// such an exception and carries on with the other scripts.
			try
			{
				frameCount++;
				inFrame = true;
				// Each frame lasts exactly FrameStep of unscaled time, where Unity measures real
				// time between frames. With FrameStep 1/30, deltaTime is about 0.033 s at
				// timeScale 1 and 0 at timeScale 0, so paused time stops both waits and Invoke
				// timers.
				Time.unscaledDeltaTime = FrameStep;
				Time.deltaTime = FrameStep * Time.timeScale;
				clock += Time.deltaTime;
				Time.time = (float)clock;

				phase = 0;
				foreach (Component c in comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || !mb.onEnabled || mb.started) continue;
					mb.started = true;
					MethodInfo start = FindMethod(mb.GetType(), "Start", 0);
					if (start == null) continue;
					object result = Call(mb, start, null);
					if (result is IEnumerator) StartRoutine(mb, (IEnumerator)result, "Start");
				}

				phase = 1;
				foreach (Component c in comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || !mb.onEnabled || !mb.started) continue;
					MethodInfo update = FindMethod(mb.GetType(), "Update", 0);
					if (update != null) Call(mb, update, null);
				}

				phase = 2;
				if (OnFrame != null) OnFrame();

				phase = 3;
				foreach (Coroutine co in routines.ToArray())
				{
					if (co.done || co.kind == 1 || frameCount < co.frame) continue;
					if (co.kind == 2 && clock + 1e-6 < co.at) continue;
					if (co.kind == 3 && !co.awaited.done) continue;
					Step(co);
				}

				phase = PhaseEndOfFrame;
				foreach (Coroutine co in routines.ToArray())
					if (!co.done && co.kind == 1 && frameCount >= co.frame) Step(co);
				routines.RemoveAll(co => co.done);

				phase = 5;
				foreach (Timer t in timers.ToArray())
				{
					if (!timers.Contains(t)) continue;
					if (t.owner.destroyed) { timers.Remove(t); continue; }
					if (clock + 1e-6 < t.at) continue;
					timers.Remove(t);
					MethodInfo m = FindMethod(t.owner.GetType(), t.method, 0);
					if (m != null) Call(t.owner, m, null);
					else Debug.Log("Invoke: no method " + t.method);
				}
			}
			finally
			{
				inFrame = false;
				phase = 0;
				Input.Clear();
			}
			ProcessLoads();
		}

		public static void Reset()
		{
			loads.Clear();
			routines.Clear();
			timers.Clear();
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			comps.Clear();
			levels.Clear();
			prefabs.Clear();
			loaded.Clear();
			levelIndex = -1;
			levelName = "";
			frameCount = 0;
			building = 0;
			inFrame = false;
			loading = false;
			phase = 0;
			Time.timeScale = 1f;
			Time.time = 0f;
			clock = 0;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Input.Clear();
			Camera.fallback = null;
			Events.Clear();
			QuitRequested = false;
			if (OnReset != null) OnReset();
		}

		// ---- scene objects ----

		internal static void Register(GameObject g) { objects.Add(g); }

		// Runs a level builder or prefab build; Awake/OnEnable wait until the outermost build returns.
		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !((MonoBehaviour)c).awoken) Refresh((MonoBehaviour)c);
		}

		internal static Object Instantiate(Object original)
		{
			GameObject handle = original as GameObject;
			if (handle == null || handle.prefabBuild == null)
				throw new NotSupportedException("Instantiate: only prefab handles (Engine.MakePrefab / Resources.Load) can be instantiated");
			GameObject made = null;
			Build(() => made = handle.prefabBuild());
			return made;
		}

		// Brings a component's Awake/OnEnable/OnDisable in line with its object's state.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.dying || !mb.gameObject.inScene) return;
			bool live = mb.gameObject.activeInHierarchy;
			if (live && !mb.awoken)
			{
				if (building > 0) return;
				mb.awoken = true;
				CallNamed(mb, "Awake");
				if (mb.destroyed) return;
				live = mb.gameObject.activeInHierarchy;
			}
			bool want = live && mb.enabled && mb.awoken;
			if (want && !mb.onEnabled)
			{
				mb.onEnabled = true;
				CallNamed(mb, "OnEnable");
			}
			else if (!want && mb.onEnabled)
			{
				mb.onEnabled = false;
				CallNamed(mb, "OnDisable");
			}
			if (!live && !mb.destroyed) StopRoutines(mb, null);
		}

		internal static void RefreshTree(GameObject g)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(g.transform, list);
			foreach (MonoBehaviour mb in list) Refresh(mb);
		}

		static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
		{
			foreach (Component c in t.gameObject.components)
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform child in t.children) CollectBehaviours(child, list);
		}

		static void CollectObjects(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.children) CollectObjects(child, list);
		}

		/// <summary>
		/// Tears the object down at once, as Unity's DestroyImmediate does, while Unity's Destroy
		/// waits until the end of the frame.
		/// </summary>
		internal static void DestroyObject(Object obj)
		{
			if (Object.IsNull(obj) || obj.dying || obj is Transform) return;
			GameObject g = obj as GameObject;
			Component single = obj as Component;
			if (g == null && single == null) { obj.destroyed = true; return; }

			List<Component> dying = new List<Component>();
			List<GameObject> gos = new List<GameObject>();
			if (g != null)
			{
				CollectObjects(g.transform, gos);
				foreach (GameObject o in gos) dying.AddRange(o.components);
				Transform p = g.transform.parent;
				if (p != null) p.children.Remove(g.transform);
				g.transform.parentTf = null;
			}
			else dying.Add(single);
			foreach (GameObject o in gos) o.dying = true;
			foreach (Component c in dying) c.dying = true;

			// OnDisable for all, then OnDestroy for all, then gone.
			foreach (Component c in dying)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.onEnabled && !mb.destroyed) { mb.onEnabled = false; CallNamed(mb, "OnDisable"); }
			}
			foreach (Component c in dying)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) CallNamed(mb, "OnDestroy");
			}
			foreach (Component c in dying)
			{
				c.destroyed = true;
				comps.Remove(c);
				if (c is MonoBehaviour) { StopRoutines((MonoBehaviour)c, null); CancelTimers((MonoBehaviour)c, null); }
			}
			foreach (GameObject o in gos) { o.destroyed = true; objects.Remove(o); }
			if (single != null) single.gameObject.components.Remove(single);
		}

		// ---- levels ----

		internal static void RequestLoad(string name, int index, bool additive)
		{
			if (name == null) name = index >= 0 && index < levels.Count ? levels[index].Key : index.ToString();
			loads.Enqueue(new KeyValuePair<string, bool>(name, additive));
			if (!inFrame && !loading) ProcessLoads();
		}

		static void ProcessLoads()
		{
			if (loading) return;
			loading = true;
			try
			{
				while (loads.Count > 0)
				{
					KeyValuePair<string, bool> l = loads.Dequeue();
					Load(l.Key, l.Value);
				}
			}
			finally { loading = false; }
		}

		static void Load(string name, bool additive)
		{
			int index = levels.FindIndex(l => l.Key == name);
			if (!additive)
			{
				foreach (GameObject root in Roots)
					if (!root.ddol) DestroyObject(root);
				levelIndex = index;
				levelName = name;
				loaded.Clear();
			}
			// An unknown name has already cleared the scene's non-persistent roots and become the
			// loaded level before this log. Unity refuses a level that is not in the build and
			// leaves the scene as it was.
			if (index < 0)
			{
				if (!additive) loaded.Add(name);
				Log("[level] " + name + ": no such level");
				return;
			}
			loaded.Add(name);
			Log(additive ? "[level] " + name + " (additive)" : "[level] " + name);
			Build(levels[index].Value);
		}

		// ---- methods by name ----

		// Declared on the component's own classes (private too), nearest first.
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Members))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		static object Call(object target, MethodInfo m, object[] args)
		{
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void CallNamed(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Call(mb, m, null);
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (g.destroyed || !g.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo one = FindMethod(c.GetType(), name, 1);
				MethodInfo m = FindMethod(c.GetType(), name, 0);
				object[] args = null;
				if (one != null && (hasValue || m == null))
				{
					Type pt = one.GetParameters()[0].ParameterType;
					object arg = value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value;
					if (arg == null || pt.IsInstanceOfType(arg)) { m = one; args = new object[] { arg }; }
				}
				if (m == null) continue;
				Call(c, m, args);
				received = true;
			}
			// A missing receiver goes only to the debugger trace, while Unity logs it as an error
			// in the console.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + name + " has no receiver");
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(owner.GetType(), name, hasValue ? 1 : 0);
			if (m == null && hasValue && value == null) m = FindMethod(owner.GetType(), name, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.Log("Coroutine '" + name + "' couldn't be started");
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine '" + name + "' couldn't be started: object inactive");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			return StartRoutine(owner, (IEnumerator)Call(owner, m, args), name);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null || !owner.gameObject.activeInHierarchy) return null;
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = name };
			routines.Add(co);
			Step(co);
			return co;
		}

		// Runs a coroutine to its next yield and decides when it resumes.
		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch { co.done = true; throw; }
			if (!more)
			{
				co.done = true;
				// Coroutines waiting on this one go on at once.
				foreach (Coroutine waiter in routines.ToArray())
					if (!waiter.done && waiter.kind == 3 && waiter.awaited == co) Step(waiter);
			}
			if (co.done) return;
			object y = co.routine.Current;
			co.frame = frameCount + 1;
			co.awaited = null;
			if (y is WaitForEndOfFrame)
			{
				co.kind = 1;
				if (inFrame && phase < PhaseEndOfFrame) co.frame = frameCount;
			}
			else if (y is WaitForSeconds)
			{
				co.kind = 2;
				co.at = clock + ((WaitForSeconds)y).seconds;
			}
			else if (y is Coroutine)
			{
				co.kind = 3;
				co.awaited = (Coroutine)y;
			}
			else co.kind = 0;
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in routines)
				if (co.owner == (object)owner && (name == null || co.method == name)) co.done = true;
		}

		internal static void AddTimer(MonoBehaviour owner, string method, float delay)
		{
			timers.Add(new Timer { owner = owner, method = method, at = clock + delay });
		}

		internal static void CancelTimers(MonoBehaviour owner, string method)
		{
			timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
		}
	}
}
