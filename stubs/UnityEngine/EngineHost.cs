// Stand-in for the Unity engine: the host's side of it (not part of Unity). Whoever plays the host (the example, the
// tests) registers scenes and prefabs, sets the input, delivers contacts and steps the frame loop here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly List<Action> sceneBuilders = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int pendingLoad = -1, frame;
		static string prefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		internal static readonly List<string> sceneNames = new List<string>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string sceneName = "";
		internal static int sceneIndex = -1;

		public static readonly List<Exception> Errors = new List<Exception>();
		public static string openedURL;
		public static bool quitRequested;

		public static string PrefsPath
		{
			get => prefsPath;
			set { prefsPath = value; PlayerPrefs.Clear(true); }
		}

		public static Vector3 mousePosition { get => Input.mousePosition; set => Input.mousePosition = value; }
		public static void SetKey(KeyCode key, bool held) { if (held) Input.keys.Add(key); else Input.keys.Remove(key); }
		public static void SetMouseButton(int button, bool held) => Input.buttons[button] = held;
		public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

		public static void RegisterScene(string name, Action build)
		{
			sceneNames.Add(name);
			sceneBuilders.Add(build);
		}

		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go)
				foreach (GameObject g in GameObject.Tree(go))
				{
					g.isAsset = true;
					objects.Remove(g);
				}
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) Kill(g);
			destroys.Clear();
			loads.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			resources.Clear();
			Errors.Clear();
			Input.keys.Clear();
			Input.lastKeys.Clear();
			Input.axes.Clear();
			Input.buttons = new bool[3];
			Input.lastButtons = new bool[3];
			Input.mousePosition = default;
			Time.time = Time.deltaTime = 0f;
			Time.timeScale = 1f;
			PlayerPrefs.Clear(false);
			ResetDisplay();
			pendingLoad = sceneIndex = -1;
			sceneName = "";
			openedURL = null;
			quitRequested = false;
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = 0, n = (int)Math.Round(seconds / dt); i < n; i++) Step(dt);
		}

		public static void Step(float dt = 0.02f)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			GameObject[] live = Live();
			foreach (GameObject g in live) if (!g.destroyed) WakeOne(g, false);
			foreach (MonoBehaviour mb in Behaviours(live))
				if (!mb.started && mb.enabled && mb.awake)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			// FixedUpdate runs once per Step with the frame's dt, while Unity runs it on its own
			// fixed timestep, zero or more times per frame.
			foreach (MonoBehaviour mb in Behaviours(live)) if (mb.started && mb.enabled) Call(mb, "FixedUpdate", null);
			foreach (GameObject g in live)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Rigidbody rb in g.GetComponents<Rigidbody>()) rb.Integrate(Time.deltaTime);
			foreach (MonoBehaviour mb in Behaviours(live)) if (mb.started && mb.enabled) Call(mb, "Update", null);
			foreach (MonoBehaviour mb in Behaviours(live))
			{
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (!co.done && Time.time >= co.resumeAt && frame > co.resumeFrame && mb.gameObject.activeInHierarchy) Advance(co);
				mb.coroutines.RemoveAll(c => c.done);
			}
			foreach (GameObject g in live)
				if (!g.destroyed && g.activeInHierarchy && g.GetComponent<Camera>() is Camera cam && cam.enabled)
					foreach (string message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" }) Send(g, message, null);
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time)
				{
					destroys.Remove(d);
					Kill(d.obj);
				}
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.progress = Math.Min(0.9f, op.progress + dt);
				if (op.progress < 0.9f || !op.allowSceneActivation) continue;
				loads.Remove(op);
				op.progress = 1f;
				op.isDone = true;
				pendingLoad = op.sceneIndex;
			}
			if (pendingLoad >= 0) LoadNow();
			Input.lastKeys = new HashSet<KeyCode>(Input.keys);
			Input.lastButtons = (bool[])Input.buttons.Clone();
		}

		static void LoadNow()
		{
			int index = pendingLoad;
			pendingLoad = -1;
			foreach (GameObject g in objects.ToArray()) Kill(g);
			destroys.Clear();
			sceneIndex = index;
			sceneName = sceneNames[index];
			sceneBuilders[index]();
		}

		internal static void RequestLoad(int index)
		{
			if (index >= 0 && index < sceneNames.Count) pendingLoad = index;
		}

		internal static AsyncOperation LoadAsync(int index)
		{
			var op = new AsyncOperation { sceneIndex = index };
			loads.Add(op);
			return op;
		}

		internal static GameObject[] Live() => objects.Where(g => !g.destroyed).ToArray();

		static IEnumerable<MonoBehaviour> Behaviours(GameObject[] live) =>
			live.SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
				.Where(mb => !mb.destroyed && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy);

		internal static void AddTree(GameObject go)
		{
			foreach (GameObject g in GameObject.Tree(go)) if (!objects.Contains(g)) objects.Add(g);
		}

		internal static void ScheduleDestroy(Object obj, float at) => destroys.Add((obj, at));

		/// <summary>
		/// No OnDisable or OnDestroy is sent to the destroyed behaviours, unlike Unity, which calls
		/// them for behaviours that were awake.
		/// </summary>
		static void Kill(Object obj)
		{
			if (!obj) return;
			if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)obj;
			go.transform.parentInternal?.children.Remove(go.transform);
			foreach (GameObject g in GameObject.Tree(go).ToArray())
			{
				g.destroyed = true;
				g.components.ForEach(k => k.destroyed = true);
				objects.Remove(g);
			}
		}

		// Awake then OnEnable for behaviours not yet awake; with reenable, OnEnable for the awake ones too.
		internal static void Wake(GameObject go, bool reenable = true)
		{
			foreach (GameObject g in GameObject.Tree(go).ToArray()) WakeOne(g, reenable);
		}

		static void WakeOne(GameObject g, bool reenable)
		{
			if (!g.activeInHierarchy || g.isAsset) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
			{
				if (mb.awake && !reenable) continue;
				if (!mb.awake)
				{
					mb.awake = true;
					Call(mb, "Awake", null);
				}
				if (mb.enabled && !g.destroyed) Call(mb, "OnEnable", null);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in GameObject.Tree(go).ToArray())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					mb.StopAllCoroutines();
					if (mb.awake && mb.enabled) Call(mb, "OnDisable", null);
				}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static void Call(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = Method(mb.GetType(), message);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Send(GameObject go, string message, object arg)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (mb.enabled && !mb.destroyed) Call(mb, message, arg);
		}

		internal static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				co.done = true;
				Errors.Add(e);
				Console.Error.WriteLine(e);
				return;
			}
			co.resumeFrame = frame;
			// Any yield other than WaitForSeconds resumes on the next frame, including a yielded
			// Coroutine. Unity instead waits for a yielded Coroutine to finish.
			co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}
	}
}
