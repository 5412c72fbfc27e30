// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects and components, their life cycle
// (Awake, OnEnable, Start, Update, OnDisable), messages by name, Invoke and coroutines on scaled time, transforms
// (translation only), time, maths, audio that prints what it plays, and logging. Only what the game's scripts,
// the start and the tests call. Engine is the host's handle: it steps frames and supplies what a level holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool gone;

		internal virtual bool Alive { get { return !gone; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// The object goes at the end of the frame.
		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

		/// <summary>
		/// Only the prefabs that Resources.Load gives can be copied here; any other object fails
		/// the cast, unlike Unity, which clones any object.
		/// </summary>
		public static Object Instantiate(Object original) { return Resources.Instantiate((Prefab)original); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			Engine.Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			// Only this object's own components hear OnEnable or OnDisable; unlike Unity, its
			// children are not told, though their activeInHierarchy changes too.
			Broadcast(value ? "OnEnable" : "OnDisable");
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.Alive); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string type) { return AddComponent(Engine.TypeNamed(type)); }

		internal Component AddComponent(Type type) {
			Component component = Attach(type);
			Engine.Wake(new[] { component });
			return component;
		}

		// Adds a component without waking it, for objects still being built.
		internal Component Attach(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

		// Calls the method of that name, private ones too, on every behaviour of this object.
		public void SendMessage(string methodName, object value = null) {
			if (!Broadcast(methodName, value == null ? new object[0] : new[] { value })) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal bool Broadcast(string methodName, params object[] args) {
			bool found = false;
			foreach (Component c in components.ToArray()) {
				if (c.Alive) found |= Engine.Send(c, methodName, args);
			}
			return found;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		internal override bool Alive { get { return !gone && gameObject.Alive; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string methodName, float time) { Engine.Schedule(this, time, () => Engine.Send(this, methodName)); }

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			// Translation only: parent rotation and localScale are ignored, unlike Unity, which
			// applies both.
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		// A new parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public static class Engine {
		public const float FrameTime = 1f / 30;
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<(MonoBehaviour owner, float due, Action action)> timers = new List<(MonoBehaviour, float, Action)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
		}

		// One frame: Start and Update of active behaviours, due timers, trigger contacts, then what was destroyed goes.
		public static void Step() {
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			// Each Start runs just before its own Update, so one behaviour may update before
			// another starts; Unity runs all pending Starts first.
			foreach (MonoBehaviour b in Objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).ToArray()) {
				if (!b.Alive || !b.gameObject.activeInHierarchy) continue;
				if (!b.started) {
					b.started = true;
					Send(b, "Start");
				}
				if (b.Alive) Send(b, "Update");
			}
			while (true) {
				int next = -1;
				for (int i = 0; i < timers.Count; i++) {
					if (timers[i].due <= Time.time + 1e-4f && (next < 0 || timers[i].due < timers[next].due)) next = i;
				}
				if (next < 0) break;
				var timer = timers[next];
				timers.RemoveAt(next);
				if (timer.owner.Alive) timer.action();
			}
			Contacts.Step();
			while (doomed.Count > 0) {
				Object o = doomed[0];
				doomed.RemoveAt(0);
				if (!o.Alive) continue;
				if (o is Component c) {
					c.gone = true;
					c.gameObject.components.Remove(c);
					continue;
				}
				GameObject go = (GameObject)o;
				List<GameObject> tree = Tree(go).ToList();
				// Trigger exits go first, while the object still answers GetComponent.
				foreach (GameObject g in tree) Contacts.Leave(g);
				// The removed objects get no OnDisable or OnDestroy, unlike Unity, which calls
				// both.
				foreach (GameObject g in tree) {
					g.gone = true;
					Objects.Remove(g);
				}
				go.transform.parentTransform?.children.Remove(go.transform);
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go) {
			return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));
		}

		// Every object of the current level goes before the new level's objects wake.
		internal static void Load(string name) {
			// The switch is immediate and the old objects get no OnDisable or OnDestroy; Unity
			// defers the load and calls both.
			foreach (GameObject o in Objects) o.gone = true;
			Objects.Clear();
			doomed.Clear();
			timers.Clear();
			Contacts.Clear();
			Application.loadedLevelName = name;
			Action compose;
			if (Levels.TryGetValue(name, out compose)) compose();
		}

		internal static void Wake(IEnumerable<Component> components) {
			foreach (Component c in components.ToArray()) {
				Send(c, "Awake");
				if (c.Alive && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
			}
		}

		internal static void Schedule(MonoBehaviour owner, float seconds, Action action) {
			timers.Add((owner, Time.time + seconds, action));
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// Any yield other than WaitForSeconds resumes after zero seconds, so it can resume
				// in the same frame's timer pass, unlike Unity, which waits for the next frame.
				Schedule(owner, wait == null ? 0 : wait.seconds, () => Resume(owner, routine));
			}
		}

		internal static bool Send(object target, string name, params object[] args) {
			var key = (target.GetType(), name, args.Length);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type t = target.GetType(); t != null && method == null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				}
				methods[key] = method;
			}
			if (method == null) return false;
			ParameterInfo[] parameters = method.GetParameters();
			for (int i = 0; i < args.Length; i++) {
				if (!parameters[i].ParameterType.IsInstanceOfType(args[i])) args[i] = Convert.ChangeType(args[i], parameters[i].ParameterType);
			}
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		internal static Type TypeNamed(string name) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			throw new ArgumentException("no component type " + name);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class HideInInspector : Attribute { }

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }

		// The maximum is excluded, and min is returned when both are equal.
		public static int Range(int min, int max) { return random.Next(min, Math.Max(min, max)); }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * random.Next(16777217) / 16777216f; }
	}

	public static class Mathf {
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;

		/// <summary>
		/// Play and PlayOneShot only print the clip's name, unlike Unity, which plays the sound.
		/// </summary>
		public void Play() { PlayOneShot(clip); }

		public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + (clip is null ? "none" : clip.name)); }
	}

	public static class Application {
		public static string loadedLevelName = "";

		/// <summary>
		/// A name with no composer in Levels gives an empty level, unlike Unity, which refuses to
		/// load a level missing from the build.
		/// </summary>
		public static void LoadLevel(string name) { Engine.Load(name); }
	}
}
