// Stand-in for the Unity engine's player loop: the scene's objects, the messages Unity sends by name
// (Awake, OnEnable, Start, Update, OnGUI, ...), coroutines, Time, Debug, and the frame loop that the
// host (example/ and tests/) drives. The engine is not rebuilt: this is a plain stand-in that lets
// the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Runs the scripts' frames for the host. Step advances Time, turns queued host input into this
	/// frame's input, starts new behaviours and sends Update, resumes coroutines and moves physics.
	/// It then sends OnGUI and records the GUI, destroys queued objects, and last runs any level
	/// load asked for during the frame. Sync brings each behaviour's Awake, OnEnable and OnDisable
	/// up to date; while a scene is built it queues behaviours instead, and they are replayed in id
	/// order afterwards. Message methods are found by reflection once per type and name, and the
	/// result is cached.
	/// </summary>
	public class GUIEntry {
		public string Kind;
		public Rect ScreenRect;
		public string Text;
		public MonoBehaviour Owner;
	}

	public static class Engine {
		public static float FrameTime = 1f / 30f;
		public static bool Quiet;
		public static List<Exception> Exceptions = new List<Exception>();
		public static List<string> OpenedURLs = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<GameObject> assets = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static int assetDepth;
		internal static int deferDepth;
		static List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string levelToLoad;
		static bool inFrame;

		public static void Reset() {
			foreach (GameObject go in objects.Concat(assets)) {
				go.destroyed = true;
				foreach (Component c in go.componentList) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			components.Clear();
			assets.Clear();
			destroyQueue.Clear();
			deferred.Clear();
			assetDepth = 0;
			deferDepth = 0;
			scenes.Clear();
			prefabBuilders.Clear();
			prefabs.Clear();
			levelToLoad = null;
			inFrame = false;
			Coroutine.all.Clear();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			Screen.width = 1920;
			Screen.height = 1080;
			PlayerPrefs.Reset();
			WWW.Reset();
			Application.loadedLevelName = string.Empty;
			Random.seed = 1;
			Exceptions.Clear();
			OpenedURLs.Clear();
		}

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build) {
			prefabBuilders[path] = build;
			prefabs.Remove(path);
		}

		public static GameObject Prefab(Func<GameObject> build) {
			assetDepth++;
			try {
				return build();
			} finally {
				assetDepth--;
			}
		}

		internal static GameObject LoadPrefab(string path) {
			GameObject go;
			if (!prefabs.TryGetValue(path, out go)) {
				Func<GameObject> build;
				if (!prefabBuilders.TryGetValue(path, out build)) {
					return null;
				}
				go = Prefab(build);
				prefabs[path] = go;
			}
			return go;
		}

		// Called by Application.LoadLevel: inside a frame the load happens at the frame's end.
		internal static void RequestLoad(string name) {
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			if (inFrame) {
				levelToLoad = name;
			} else {
				DoLoad(name);
			}
		}

		static void DoLoad(string name) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keepOnLoad) {
					DestroyGameObject(go);
				}
			}
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			deferDepth++;
			try {
				scenes[name]();
			} catch (Exception e) {
				LogException(e);
			} finally {
				deferDepth--;
			}
			FlushDeferred();
		}

		public static void Step() {
			inFrame = true;
			try {
				Time.Advance(FrameTime);
				Input.BeginFrame();
				if (Input.GetMouseButtonDown(0)) {
					Physics.SendMouseDown();
				}
				MonoBehaviour[] list = Behaviours();
				StartNew(list);
				foreach (MonoBehaviour m in list) {
					if (m.live && m.started) {
						Send(m, "Update");
					}
				}
				Coroutine.ResumeAll();
				// Unity steps physics in FixedUpdate at fixed intervals before Update; here it
				// runs once a frame after coroutines, and neither FixedUpdate nor LateUpdate is
				// ever sent.
				Physics.Simulate(Time.deltaTime);
				// Components that became active during this frame start before their first OnGUI.
				list = Behaviours();
				StartNew(list);
				GUI.BeginFrame();
				foreach (MonoBehaviour m in list) {
					if (m.live && m.started && HasMethod(m.GetType(), "OnGUI")) {
						GUI.BeginOwner(m);
						Send(m, "OnGUI");
					}
				}
				GUI.EndFrame();
				while (destroyQueue.Count > 0) {
					Object[] doomed = destroyQueue.ToArray();
					destroyQueue.Clear();
					foreach (Object o in doomed) {
						Object.DestroyImmediate(o);
					}
				}
				Input.EndFrame();
			} finally {
				inFrame = false;
			}
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				DoLoad(name);
			}
		}

		static void StartNew(MonoBehaviour[] list) {
			foreach (MonoBehaviour m in list) {
				if (m.live && !m.started) {
					m.started = true;
					Send(m, "Start");
				}
			}
		}

		public static void StepSeconds(float seconds) {
			float end = Time.realtimeSinceStartup + seconds - FrameTime / 2;
			while (Time.realtimeSinceStartup < end) {
				Step();
			}
		}

		// Frames until nothing waits on the network (nor on a wait that ends within the next frame,
		// such as the short pauses the scripts take between a response and the next screen).
		public static void StepUntilIdle(float maxSeconds = 30f) {
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (Time.realtimeSinceStartup < end) {
				WWW.WaitForAll();
				if (WWW.InFlight == 0 && !Coroutine.Busy(FrameTime * Time.timeScale)) {
					return;
				}
				Step();
			}
		}

		public static void MouseDown(Vector2 screenPos) {
			Input.pending.Add(new Input.HostEvent { kind = 0, position = screenPos });
		}

		public static void MouseUp() {
			Input.pending.Add(new Input.HostEvent { kind = 1 });
		}

		public static void Click(Vector2 screenPos) {
			MouseDown(screenPos);
			Step();
			MouseUp();
			Step();
		}

		// A one-finger drag from a screen point by a delta: Began, Moved, Ended, a frame each.
		public static void Drag(Vector2 screenPos, Vector2 delta) {
			Input.current = new[] { new Touch { position = screenPos, phase = TouchPhase.Began } };
			Step();
			Input.current = new[] { new Touch { position = screenPos + delta, deltaPosition = delta, deltaTime = FrameTime, phase = TouchPhase.Moved } };
			Step();
			Input.current = new[] { new Touch { position = screenPos + delta, phase = TouchPhase.Ended } };
			Step();
			Input.current = new Touch[0];
		}

		public static void KeyDown(KeyCode key) {
			Input.pending.Add(new Input.HostEvent { kind = 2, key = key });
		}

		public static void Type(string text) {
			Input.pending.Add(new Input.HostEvent { kind = 3, text = text });
		}

		public static Vector2 WorldToScreen(GameObject go) {
			Vector3 p = go.transform.position;
			Camera main = Camera.main;
			if (main != null && main.Sees(p)) {
				return main.WorldToScreenPoint(p);
			}
			foreach (Component c in components) {
				Camera cam = c as Camera;
				if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy && cam.Sees(p)) {
					return cam.WorldToScreenPoint(p);
				}
			}
			return main != null ? (Vector2)main.WorldToScreenPoint(p) : Vector2.zero;
		}

		public static List<GUIEntry> LastFrameGUI {
			get { return GUI.lastFrame; }
		}

		public static IEnumerable<GameObject> SceneObjects {
			get { return objects.ToArray(); }
		}

		// --- scene bookkeeping ---

		internal static void AddObject(GameObject go) {
			(go.isAsset ? assets : objects).Add(go);
		}

		internal static void AddComponent(Component c) {
			if (c.gameObject.isAsset) {
				return;
			}
			components.Add(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) {
				Sync(m);
			}
		}

		static MonoBehaviour[] Behaviours() {
			return components.OfType<MonoBehaviour>().ToArray();
		}

		// Re-checks every behaviour under go after an activity change.
		internal static void Refresh(GameObject go) {
			if (go.isAsset) {
				return;
			}
			foreach (Component c in go.componentList.ToArray()) {
				if (c is MonoBehaviour) {
					Sync((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Refresh(child.gameObject);
			}
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's activity. While a
		// scene is built or a copy made, this waits until the whole hierarchy exists.
		internal static void Sync(MonoBehaviour m) {
			if (m.destroyed || m.gameObject.isAsset) {
				return;
			}
			if (deferDepth > 0) {
				if (!deferred.Contains(m)) {
					deferred.Add(m);
				}
				return;
			}
			bool active = m.gameObject.activeInHierarchy;
			if (active && !m.awoken) {
				m.awoken = true;
				Send(m, "Awake");
				if (m.destroyed) {
					return;
				}
				active = m.gameObject.activeInHierarchy;
			}
			bool want = active && m.enabled;
			if (want && !m.live) {
				m.live = true;
				Send(m, "OnEnable");
			} else if (!want && m.live) {
				m.live = false;
				Send(m, "OnDisable");
			}
			if (!m.gameObject.activeInHierarchy) {
				Coroutine.StopAll(m);
			}
		}

		internal static void FlushDeferred() {
			if (deferDepth > 0) {
				return;
			}
			MonoBehaviour[] list = deferred.OrderBy(m => m.id).ToArray();
			deferred.Clear();
			foreach (MonoBehaviour m in list) {
				Sync(m);
			}
		}

		internal static void DestroyGameObject(GameObject go) {
			if (go.destroyed) {
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				DestroyGameObject(child.gameObject);
			}
			foreach (Component c in go.componentList.ToArray()) {
				if (!(c is Transform)) {
					DestroyComponent(c);
				}
			}
			go.destroyed = true;
			go.transform.destroyed = true;
			Transform parent = go.transform.parent;
			if (parent != null) {
				parent.children.Remove(go.transform);
			}
			components.Remove(go.transform);
			objects.Remove(go);
			assets.Remove(go);
		}

		internal static void DestroyComponent(Component c) {
			if (c.destroyed) {
				return;
			}
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) {
				if (m.live) {
					m.live = false;
					Send(m, "OnDisable");
				}
				Coroutine.StopAll(m);
			}
			c.destroyed = true;
			c.gameObject.componentList.Remove(c);
			components.Remove(c);
		}

		// --- messages by name, public or private, anywhere in the class chain ---

		static MethodInfo FindMethod(Type type, string name) {
			MethodInfo found;
			if (!methods.TryGetValue((type, name), out found)) {
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
				}
				methods[(type, name)] = found;
			}
			return found;
		}

		internal static bool HasMethod(Type type, string name) {
			return FindMethod(type, name) != null;
		}

		internal static void Send(MonoBehaviour m, string name, object arg = null) {
			MethodInfo mi = FindMethod(m.GetType(), name);
			if (mi == null) {
				return;
			}
			try {
				// A message method that returns IEnumerator, such as a coroutine Start, only has
				// its enumerator built and dropped here, so its body never runs; Unity would run
				// it as a coroutine.
				mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (Exception e) {
				LogException(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		internal static void LogException(Exception e) {
			Exceptions.Add(e);
			Console.Error.WriteLine("[Exception] " + e);
		}
	}

	public sealed class Coroutine : YieldInstruction {
		internal static List<Coroutine> all = new List<Coroutine>();
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object wait;
		float resumeTime;
		int yieldFrame;
		internal bool done;

		Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine(owner, routine);
			co.Run();
			if (!co.done) {
				all.Add(co);
			}
			return co;
		}

		internal static void StopAll(MonoBehaviour owner) {
			foreach (Coroutine co in all) {
				if (co.owner == (object)owner) {
					co.done = true;
				}
			}
			all.RemoveAll(co => co.done);
		}

		internal static void ResumeAll() {
			foreach (Coroutine co in all.ToArray()) {
				if (!co.done && co.owner.destroyed) {
					co.done = true;
				}
				if (!co.done && co.Ready()) {
					co.Run();
				}
			}
			all.RemoveAll(co => co.done);
		}

		// True while a coroutine waits on the network, on a finished coroutine, or on a wait ending within
		// `within` seconds.
		internal static bool Busy(float within) {
			foreach (Coroutine co in all) {
				if (co.done) {
					continue;
				}
				if (co.wait is WWW || (co.wait is Coroutine && ((Coroutine)co.wait).done) || (co.wait is WaitForSeconds && co.resumeTime <= Time.time + within)) {
					return true;
				}
			}
			return false;
		}

		bool Ready() {
			if (wait == null) {
				return Time.frameCount > yieldFrame;
			}
			if (wait is WaitForSeconds) {
				return Time.time >= resumeTime;
			}
			if (wait is WWW) {
				// As in Unity, not in the frame it yielded, however fast the answer came.
				return ((WWW)wait).isDone && Time.frameCount > yieldFrame;
			}
			if (wait is Coroutine) {
				return ((Coroutine)wait).done;
			}
			return true;
		}

		void Run() {
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Engine.LogException(e);
				more = false;
			}
			if (!more) {
				done = true;
				return;
			}
			wait = routine.Current;
			yieldFrame = Time.frameCount;
			if (wait is WaitForSeconds) {
				resumeTime = Time.time + ((WaitForSeconds)wait).seconds;
			} else if (wait is IEnumerator) {
				wait = Start(owner, (IEnumerator)wait);
			}
		}
	}

	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		static Time() {
			Reset();
		}

		internal static void Reset() {
			time = 0;
			deltaTime = 0;
			timeScale = 1;
			timeSinceLevelLoad = 0;
			realtimeSinceStartup = 0;
			frameCount = 0;
		}

		/// <summary>
		/// Every frame lasts exactly FrameTime, and realtimeSinceStartup counts these fixed steps,
		/// not the wall clock as in Unity. With the default 1/30 and a timeScale of 0.5, deltaTime
		/// is about 0.0167 while realtimeSinceStartup still grows by about 0.0333.
		/// </summary>
		internal static void Advance(float unscaled) {
			frameCount++;
			deltaTime = unscaled * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += unscaled;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			// Unity always logs; here Engine.Quiet silences Log but never LogError.
			if (!Engine.Quiet) {
				Console.Out.WriteLine("[Log] " + message);
			}
		}

		public static void LogError(object message) {
			Console.Out.WriteLine("[Error] " + message);
		}
	}
}
