// Stand-in for the Unity engine's player loop and services: Time, Input, PlayerPrefs, Application,
// Debug and SceneManager. A plain replacement, not the engine. What only the host calls is this
// stand-in's addition: the class Engine (run frames, reset), SceneManager.Register, and the
// setters of Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	/// <summary>
	/// The host's side of the engine: one frame is 0.02 s of game time.
	/// </summary>
	public static class Engine {
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static int frameCount;
		internal static double time;
		/// <summary>
		/// While a scene is being built, fields are set and no message is sent.
		/// </summary>
		internal static bool building;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// The live objects in creation order.
		/// </summary>
		public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

		/// <summary>
		/// The live components of a type on active objects, in creation order.
		/// </summary>
		public static IEnumerable<T> Active<T>() where T : Component {
			return components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
		}

		/// <summary>
		/// Per frame: Start for new behaviours; while timeScale > 0, FixedUpdate and the physics
		/// step; Update; coroutines; destroys; a scene load that was asked for.
		/// </summary>
		public static void RunFrame() {
			frameCount++;
			time += FrameTime * Time.timeScale;
			StartNew();
			if(Time.timeScale > 0) {
				Send("FixedUpdate");
				Physics.Step();
			}
			StartNew();
			Send("Update");
			foreach(Coroutine coroutine in coroutines.ToList()) {
				if(!coroutine.stopped && !coroutine.owner.destroyed && coroutine.owner.gameObject.activeInHierarchy && coroutine.Due) {
					coroutine.Step();
				}
			}
			coroutines.RemoveAll(c => c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
			DestroyQueued();
			SceneManager.LoadPending();
		}

		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds / FrameTime);
			for(int i = 0; i < frames && !QuitRequested; i++) {
				RunFrame();
			}
		}

		/// <summary>
		/// Forgets every object, scene, input, saved key read and sound state, as at a new start.
		/// </summary>
		public static void Reset() {
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			frameCount = 0;
			time = 0;
			building = false;
			QuitRequested = false;
			Time.timeScale = 1;
			Physics.contacts.Clear();
			SceneManager.Clear();
			Input.Clear();
			PlayerPrefs.Forget();
			FMODUnity.RuntimeManager.buses.Clear();
			TouchControlsKit.TCKInput.axes.Clear();
		}

		static void StartNew() {
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				if(behaviour.enabledSent && !behaviour.started && !behaviour.destroyed) {
					behaviour.started = true;
					Invoke(behaviour, "Start");
				}
			}
		}

		static void Send(string message) {
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				if(behaviour.enabledSent && behaviour.started && !behaviour.destroyed) {
					Invoke(behaviour, message);
				}
			}
		}

		/// <summary>
		/// Sends a message to every enabled behaviour of an object.
		/// </summary>
		internal static void SendTo(GameObject gameObject, string message, object argument) {
			foreach(MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) {
				if(behaviour.enabledSent && !behaviour.destroyed) {
					Invoke(behaviour, message, argument);
				}
			}
		}

		/// <summary>
		/// Calls the most derived method of that name, a base class's private one too.
		/// </summary>
		static void Invoke(MonoBehaviour behaviour, string message, params object[] arguments) {
			Type type = behaviour.GetType();
			if(!messages.TryGetValue((type, message), out MethodInfo method)) {
				for(Type t = type; t != typeof(MonoBehaviour) && method == null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arguments.Length);
				}
				messages[(type, message)] = method;
			}
			if(method == null) {
				return;
			}
			try {
				method.Invoke(behaviour, arguments);
			}catch(TargetInvocationException e) {
				// Like the engine, a failing script is reported and the frame goes on.
				Console.Error.WriteLine(type.Name + "." + message + ": " + e.InnerException);
			}
		}

		/// <summary>
		/// Sends Awake, OnEnable or OnDisable to each behaviour of the object and its children whose
		/// active state has changed.
		/// </summary>
		internal static void SyncTree(GameObject root) {
			if(building) {
				return;
			}
			foreach(GameObject gameObject in root.Tree().ToList()) {
				foreach(MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) {
					Sync(behaviour);
				}
			}
		}

		static void Sync(MonoBehaviour behaviour) {
			bool active = !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
			if(active && !behaviour.enabledSent) {
				if(!behaviour.awoken) {
					behaviour.awoken = true;
					Invoke(behaviour, "Awake");
					if(behaviour.destroyed || !behaviour.gameObject.activeInHierarchy) {
						return;
					}
				}
				behaviour.enabledSent = true;
				Invoke(behaviour, "OnEnable");
			}else if(!active && behaviour.enabledSent) {
				behaviour.enabledSent = false;
				coroutines.ForEach(c => c.stopped |= c.owner == behaviour);
				Invoke(behaviour, "OnDisable");
			}
		}

		/// <summary>
		/// Builds a scene: fields are set first, then Awake and OnEnable go to every active
		/// behaviour in creation order.
		/// </summary>
		internal static void Build(Action builder) {
			int first = components.Count;
			building = true;
			try {
				builder();
			}finally {
				building = false;
			}
			foreach(MonoBehaviour behaviour in components.Skip(first).OfType<MonoBehaviour>().ToList()) {
				Sync(behaviour);
			}
		}

		static void DestroyQueued() {
			List<GameObject> queue = destroyQueue.ToList();
			destroyQueue.Clear();
			DestroyNow(queue.SelectMany(o => o.Tree()).Distinct().ToList());
		}

		/// <summary>
		/// Disables, then destroys the objects with their components.
		/// </summary>
		internal static void DestroyNow(List<GameObject> gameObjects) {
			List<Component> doomed = gameObjects.SelectMany(o => o.components).ToList();
			foreach(MonoBehaviour behaviour in doomed.OfType<MonoBehaviour>()) {
				if(behaviour.enabledSent) {
					behaviour.enabledSent = false;
					Invoke(behaviour, "OnDisable");
				}
			}
			foreach(Component component in doomed) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				components.Remove(component);
			}
			foreach(GameObject gameObject in gameObjects) {
				gameObject.destroyed = true;
				gameObject.transform.parent?.children.Remove(gameObject.transform);
				objects.Remove(gameObject);
			}
			coroutines.RemoveAll(c => c.owner.destroyed);
		}
	}

	public static class Time {
		public static float time => (float)Engine.time;
		public static float deltaTime => Engine.FrameTime * timeScale;
		public static float timeScale = 1;
	}

	public enum KeyCode {
		Space,
		R
	}

	/// <summary>
	/// The host sets the state; a key is down in the frame of its press.
	/// </summary>
	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount { get; set; }
		public static bool mouseButton { get; set; }

		public static float GetAxis(string axisName) {
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseButton;
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static void SetKeyDown(KeyCode key, bool down) {
			if(down) {
				keysDown.Add(key);
			}else {
				keysDown.Remove(key);
			}
		}

		internal static void Clear() {
			axes.Clear();
			keysDown.Clear();
			touchCount = 0;
			mouseButton = false;
		}
	}

	/// <summary>
	/// Kept in memory; read from PlayerPrefs.txt in the working folder at first use, written there
	/// on Save and when the program ends.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string path;

		static PlayerPrefs() {
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
		}

		static Dictionary<string, object> Values {
			get {
				if(values == null) {
					path = Path.GetFullPath("PlayerPrefs.txt");
					values = new Dictionary<string, object>();
					if(File.Exists(path)) {
						foreach(string[] parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3)) {
							values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static int GetInt(string key) => Values.TryGetValue(key, out object value) && value is int i ? i : 0;
		public static float GetFloat(string key) => Values.TryGetValue(key, out object value) && value is float f ? f : 0;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();

		public static void Save() {
			if(values != null) {
				File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + ((IFormattable)p.Value).ToString("R", CultureInfo.InvariantCulture)));
			}
		}

		/// <summary>
		/// The next use reads the file again.
		/// </summary>
		internal static void Forget() {
			values = null;
		}
	}

	public static class Application {
		/// <summary>
		/// Ends the host's loop.
		/// </summary>
		public static void Quit() {
			Engine.QuitRequested = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) {
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	/// <summary>
	/// The host registers the scenes by build index and name, a builder each. A load takes effect
	/// at the end of the frame, an asynchronous one at the end of the next: every object not kept
	/// by DontDestroyOnLoad is disabled and destroyed, then the builder runs.
	/// </summary>
	public static class SceneManager {
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static Scene active;
		static int pending = -1, due;

		public static void Register(string name, Action build) {
			scenes.Add((name, build));
		}

		public static Scene GetActiveScene() => active;

		public static void LoadScene(int sceneBuildIndex) {
			if(sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) {
				Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
				return;
			}
			pending = sceneBuildIndex;
			due = Engine.frameCount;
		}

		public static void LoadScene(string sceneName) {
			LoadScene(scenes.FindIndex(s => s.name == sceneName));
		}

		public static void LoadSceneAsync(string sceneName) {
			LoadScene(sceneName);
			due++;
		}

		internal static void LoadPending() {
			if(pending < 0 || Engine.frameCount < due) {
				return;
			}
			int index = pending;
			pending = -1;
			List<GameObject> leaving = Engine.objects.Where(o => !Root(o).kept).ToList();
			Engine.DestroyNow(leaving);
			active = new Scene { name = scenes[index].name };
			Engine.Build(scenes[index].build);
		}

		static GameObject Root(GameObject gameObject) {
			return gameObject.transform.parent == null ? gameObject : Root(gameObject.transform.parent.gameObject);
		}

		internal static void Clear() {
			scenes.Clear();
			active = new Scene();
			pending = -1;
		}
	}
}
