// Stand-in for Unity's player loop, with the host API that the example program and the tests drive.
//
// Host API (namespace UnityEngine):
//   EngineHost.PersistentDataPath   the save folder, set before the first scene
//   EngineHost.Hosts["server.example"] = the services stand-in's base URL   WWW sends those hosts there
//   EngineHost.RegisterScene(name, build); EngineHost.LoadScene(name)   scenes are builder callbacks;
//       loading destroys the roots not marked DontDestroyOnLoad, then runs the builder
//   EngineHost.Frame()       one frame of 1/60 s: pending WWW finished (waits up to 10 s), scene loads,
//       Start, FixedUpdate, Update, coroutines, Invoke, OnFrame, OnPostRender, OnBecameVisible, Destroy
//   EngineHost.Run(seconds)  frames for that simulated time
//   EngineHost.OnFrame       per-frame hook for other stand-ins (DOTween advances its tweens there)
//   EngineHost.Log           Debug.Log sink (default Console.Out)
//   EngineHost.OpenedURLs, QuitRequested   what Application.OpenURL / Quit asked for
//   EngineHost.Reachability   what Application.internetReachability answers (NotReachable: offline)
//   EngineHost.Reset()       destroys everything, clears the engine's state, clock to 0 (registered
//       scenes, Hosts, paths, Log and OnFrame are kept)
//   EngineHost.AllObjects()  the live GameObjects
//   Input.SetMouseButtonUp(b), SetKeyDown(key): true for the next frame only
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string PersistentDataPath = "save";
		public static Dictionary<string, string> Hosts = new Dictionary<string, string>();
		public static event Action OnFrame;
		public static Action<string> Log = s => Console.Out.WriteLine(s);
		public static List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
		public static void LoadScene(string name) => Engine.LoadScene(name);
		public static void Frame() => Engine.Frame(OnFrame);
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < n; i++) Frame();
		}
		public static IEnumerable<GameObject> AllObjects() => Engine.objects.FindAll(g => !g.destroyed);
		public static void Reset()
		{
			Engine.Reset();
			OpenedURLs.Clear();
			QuitRequested = false;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	internal static class Engine
	{
		internal const double FrameTime = 1.0 / 60;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeItem> invokes = new List<InvokeItem>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<WWW> web = new List<WWW>();
		internal static readonly List<KeyValuePair<string, AsyncOperation>> sceneLoads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int frame;
		static float fixedAcc;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		internal sealed class InvokeItem { internal MonoBehaviour owner; internal string method; internal float due; internal int frame; }

		// ---- messages ----
		static MethodInfo Find(Type t, string name, bool withArg)
		{
			if (methods.TryGetValue((t, name, withArg), out MethodInfo m)) return m;
			for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethod && mi.GetParameters().Length == (withArg ? 1 : 0)) { m = mi; break; }
			return methods[(t, name, withArg)] = m;
		}

		// Calls a method by name; with a value (or allowArg) a one-argument overload is used too.
		internal static bool Call(MonoBehaviour mb, string name, object value, bool allowArg)
		{
			Type t = mb.GetType();
			MethodInfo m = value != null ? Find(t, name, true) ?? Find(t, name, false) : Find(t, name, false) ?? (allowArg ? Find(t, name, true) : null);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			object r = Invoke(mb, m, args);
			// Any message whose method returns an IEnumerator is started as a coroutine here,
			// Awake and Update included, unlike Unity, which does not let Awake or Update be
			// coroutines.
			if (r is IEnumerator e && !mb.destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, null);
			return true;
		}
		internal static object CallForResult(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, false);
			return m == null ? null : Invoke(mb, m, null);
		}
		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return null;
		}
		static void Message(MonoBehaviour mb, string name) => Call(mb, name, null, false);

		// Awake the first time the object is active; OnEnable/OnDisable as "active and enabled" changes.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			GameObject g = mb.gameObject;
			if (g.activeInHierarchy && !mb.awoken)
			{
				mb.awoken = true;
				Message(mb, "Awake");
				if (mb.destroyed) return;
			}
			bool run = g.activeInHierarchy && mb.enabled;
			if (run && !mb.onEnabled) { mb.onEnabled = true; Message(mb, "OnEnable"); }
			else if (!run && mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
			if (!g.activeInHierarchy) StopCoroutines(mb, c => true);
		}
		internal static void RefreshTree(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
			foreach (Transform ch in g.transform.children.ToArray()) RefreshTree(ch.gameObject);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine: " + mb.name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine(mb, routine, name);
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				c.yieldFrame = frame;
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
			// A coroutine waiting on this one goes on at once.
			foreach (Coroutine w in coroutines.ToArray())
				if (w.waitFor == c && !w.done && w.yieldFrame < frame) Advance(w);
		}
		static bool Ready(Coroutine c)
		{
			if (frame <= c.yieldFrame) return false;
			switch (c.waitFor)
			{
				case WaitForSeconds _: return Time.time >= c.waitUntil;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				// Any other yielded value, null included, resumes on the next frame in the
				// coroutine step after Update. A WaitForEndOfFrame or WaitForFixedUpdate is not
				// held for its own point in the frame, as Unity holds it.
				default: return true;
			}
		}
		static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (Ready(c)) Advance(c);
			}
		}
		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)mb && match(c)) { c.done = true; coroutines.Remove(c); }
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time)
		{
			invokes.Add(new InvokeItem { owner = mb, method = method, due = Time.time + time, frame = frame });
		}
		static void RunInvokes()
		{
			foreach (InvokeItem i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.due > Time.time || i.frame >= frame) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				invokes.Remove(i);
				Call(i.owner, i.method, null, false);
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object o, float t)
		{
			if (t <= 0) o.doomed = true;
			destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(g, tree);
				foreach (GameObject x in tree)
					foreach (Component c in x.components.ToArray())
						if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
				foreach (GameObject x in tree)
					foreach (Component c in x.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken) { mb.awoken = false; Message(mb, "OnDestroy"); }
				g.transform.SetParentSilent(null);
				foreach (GameObject x in tree)
				{
					x.destroyed = true;
					objects.Remove(x);
					foreach (Component c in x.components) Forget(c);
				}
			}
			else if (o is Transform) Debug.LogError("Destroy: a Transform goes only with its object");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
					if (mb.awoken) { mb.awoken = false; Message(mb, "OnDestroy"); }
				}
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else o.destroyed = true;
		}
		static void Collect(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform ch in g.transform.children) Collect(ch.gameObject, tree);
		}
		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => i.owner == (object)mb);
			}
		}

		// ---- scenes ----
		internal static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("LoadScene: no scene " + name);
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			build();
		}
		internal static AsyncOperation QueueScene(string name)
		{
			AsyncOperation op = new AsyncOperation();
			sceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		// ---- the frame ----
		internal static void Frame(Action onFrame)
		{
			frame++;
			Time.Advance(FrameTime);
			Input.BeginFrame();

			if (web.Count > 0)
			{
				List<Task> tasks = web.ConvertAll(w => w.task);
				Task.WaitAll(tasks.ToArray(), 10000);
				foreach (WWW w in web.ToArray()) if (w.task.IsCompleted) { w.Complete(); web.Remove(w); }
			}
			foreach (KeyValuePair<string, AsyncOperation> l in sceneLoads.ToArray())
			{
				sceneLoads.Remove(l);
				LoadScene(l.Key);
				l.Value.progress = 1f;
				l.Value.isDone = true;
			}

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && !mb.started && mb.onEnabled && !mb.doomed && !mb.gameObject.doomed) { mb.started = true; Message(mb, "Start"); }
			fixedAcc += Time.deltaTime;
			while (fixedAcc >= Time.fixedDeltaTime)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Each("Update");
			StepCoroutines();
			RunInvokes();
			onFrame?.Invoke();
			// The frame is drawn: OnPostRender for the scripts beside a camera.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.onEnabled && mb.GetComponent<Camera>() && Find(mb.GetType(), "OnPostRender", false) != null) Message(mb, "OnPostRender");
			// Everything active is on screen: OnBecameVisible to the scripts beside a renderer when it shows.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && Find(mb.GetType(), "OnBecameVisible", false) != null)
				{
					bool seen = mb.gameObject.activeInHierarchy && mb.GetComponent<Renderer>() != null;
					if (seen && !mb.visible) Message(mb, "OnBecameVisible");
					// No OnBecameInvisible is sent when a script's object stops showing, unlike
					// Unity. The flag only drops, so showing again sends OnBecameVisible once
					// more.
					mb.visible = seen;
				}

			// Pending destroys run only here, after OnPostRender and OnBecameVisible, so an object
			// destroyed during this frame still receives those messages. Unity finishes
			// destruction before rendering.
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}
		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.onEnabled && Find(mb.GetType(), message, false) != null) Message(mb, message);
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			web.Clear(); sceneLoads.Clear();
			frame = 0; fixedAcc = 0;
			Time.ResetClock();
			Input.Clear();
			PlayerPrefs.Unload();
			Random.Reset();
		}
	}

	public static class Time
	{
		static double t;
		/// <summary>
		/// Reads the frame clock even inside FixedUpdate, where Unity answers with fixedTime
		/// instead.
		/// </summary>
		public static float time => (float)t;
		/// <summary>
		/// Always the frame step of 1/60 s (0 after a reset), inside FixedUpdate too, where Unity
		/// answers with fixedDeltaTime.
		/// </summary>
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup => (float)t;   // no time scale: the same clock
		/// <summary>
		/// Fixed at 0.02 and read-only in this stub, unlike Unity, where 0.02 is only the default
		/// and the property can be set.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static int frameCount => Engine.frame;
		internal static void Advance(double dt) { deltaTime = (float)dt; t += dt; }
		internal static void ResetClock() { t = 0; deltaTime = 0; }
	}

	public static class Input
	{
		static readonly HashSet<int> up = new HashSet<int>(), nextUp = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

		public static void SetMouseButtonUp(int button) => nextUp.Add(button);
		public static void SetKeyDown(KeyCode key) => nextKeys.Add(key);

		public static bool GetMouseButtonUp(int button) => up.Contains(button);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void BeginFrame()
		{
			up.UnionWith(nextUp); keys.UnionWith(nextKeys);
			nextUp.Clear(); nextKeys.Clear();
		}
		internal static void EndFrame() { up.Clear(); keys.Clear(); }
		internal static void Clear() { EndFrame(); nextUp.Clear(); nextKeys.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) => EngineHost.Log?.Invoke(message?.ToString() ?? "Null");
		/// <summary>
		/// Warnings, errors and exceptions go to the same sink as Log and are told apart only by a
		/// text prefix, unlike Unity, which keeps them as separate log types.
		/// </summary>
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogException(Exception exception) => Log("Exception: " + exception);
	}
}
