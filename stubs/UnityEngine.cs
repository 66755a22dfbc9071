// Stand-in for the game engine (namespace UnityEngine), written from the scripts that call it. It is not the
// engine: it holds the members that src/ calls, and the few host-side members (Engine, Transform.SetParent,
// Animation.AddClip, the settable Input, Screen and Application fields, PlayerPrefs.saved) with which example/
// builds levels, feeds input and runs frames. It draws and plays nothing; shared/engine.md says how it behaves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>Host side: the levels, the objects of the loaded level and the frame loop.</summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool building;
		internal static object wantedLevel;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double at;
		}

		/// <summary>Registers a level; its index is the order of registration.</summary>
		public static void AddLevel(string name, Action build) {
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Forgets every level, object, coroutine, saved value and input, as at a fresh start.</summary>
		public static void Reset() {
			objects.Clear();
			levels.Clear();
			routines.Clear();
			PlayerPrefs.saved.Clear();
			wantedLevel = null;
			Time.timeScale = 1;
			Screen.width = 960;
			Screen.height = 640;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Input.mouseHeld = false;
			Input.acceleration = new Vector3(0, 0, 0);
			Input.Step();
		}

		/// <summary>Runs one frame of 1/50 s: Start, FixedUpdate, Update, coroutines, animations, OnGUI, then a level asked for.</summary>
		public static void Frame() {
			// Every frame lasts 0.02 s of game time, scaled by timeScale, where Unity measures
			// real time. At timeScale 0, game time stands still.
			Time.deltaTime = Time.smoothDeltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.Step();
			List<Component> all = objects.SelectMany(g => g.components).ToList();
			foreach (Component c in all)
				if (c.woken && !c.started && Live(c)) {
					c.started = true;
					Call(c, "Start");
				}
			// FixedUpdate runs exactly once a frame, before Update. Unity may run it several times
			// in a frame, or not at all.
			foreach (string phase in new[] { "FixedUpdate", "Update" })
				foreach (Component c in all)
					if (c.started && Live(c)) Call(c, phase);
			foreach (Routine r in routines.ToList())
				if (r.owner.gameObject.activeInHierarchy && Time.frameCount >= r.frame && Time.time >= r.at - 1e-4 && !Advance(r))
					routines.Remove(r);
			foreach (Animation a in all.OfType<Animation>())
				if (Live(a)) a.Step();
			// OnGUI runs once a frame here, while Unity calls it once for each GUI event.
			foreach (Component c in all)
				if (c.started && Live(c)) Call(c, "OnGUI");
			if (wantedLevel != null) Load();
		}

		/// <summary>Calls the method on every component of the object that has one of that name; false when none has.</summary>
		public static bool Send(GameObject target, string method, params object[] args) {
			bool received = false;
			foreach (Component c in target.components.ToList())
				received |= Call(c, method, args);
			return received;
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
		}

		static bool Advance(Routine r) {
			if (!r.body.MoveNext()) return false;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = Time.frameCount + 1;
			r.at = wait == null ? 0 : Time.time + wait.seconds;
			return true;
		}

		/// <summary>Wakes the components under root (all when null) that are active and not yet woken, in creation order.</summary>
		internal static void Wake(GameObject root) {
			if (building) return;
			foreach (Component c in objects.SelectMany(g => g.components).ToList())
				if (!c.woken && c.gameObject.activeInHierarchy && (root == null || c.gameObject.IsUnder(root))) {
					c.woken = true;
					Call(c, "Awake");
				}
		}

		static void Load() {
			object wanted = wantedLevel;
			wantedLevel = null;
			int index = wanted is int ? (int)wanted : levels.FindIndex(l => l.Key == (string)wanted);
			if (index < 0 || index >= levels.Count) {
				Console.WriteLine("Level '" + wanted + "' couldn't be loaded: it is not registered");
				return;
			}
			objects.RemoveAll(g => !g.IsKept());
			routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
			building = true;
			levels[index].Value();
			building = false;
			Application.loadedLevel = index;
			Application.loadedLevelName = levels[index].Key;
			Wake(null);
		}

		static bool Live(Component c) {
			Behaviour b = c as Behaviour;
			return c.gameObject.activeInHierarchy && (b == null || b.enabled);
		}

		internal static bool Call(object target, string method, params object[] args) {
			(Type, string, int) key = (target.GetType(), method, args.Length);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) return false;
			// DoNotWrapExceptions lets a script's exception leave Frame and the command that ran
			// it. Unity logs such an exception and carries on with the next script.
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}

	public class Object {
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.kept = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			// During a level build, Awake waits for the Wake in Load. Unity calls Awake from
			// AddComponent at once on an active object.
			if (!Engine.building && activeInHierarchy) {
				c.woken = true;
				Engine.Call(c, "Awake");
			}
			return c;
		}

		/// <summary>
		/// Neither OnEnable nor OnDisable is called here, unlike in Unity.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			if (value) Engine.Wake(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SendMessage(string methodName, params object[] args) {
			if (!Engine.Send(this, methodName, args)) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal bool IsUnder(GameObject root) {
			return this == root || transform.parent != null && transform.parent.gameObject.IsUnder(root);
		}

		internal bool IsKept() {
			return kept || transform.parent != null && transform.parent.gameObject.IsKept();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool woken, started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return gameObject.components.OfType<T>().ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) {
			Console.WriteLine(message);
		}

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartRoutine(this, routine);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class Transform : Component {
		readonly List<Transform> children = new List<Transform>();
		Vector3 angles;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent { get; private set; }

		public void SetParent(Transform newParent) {
			// The local position is kept, so the world position moves with the new parent. Unity's
			// SetParent keeps the world position by default.
			parent = newParent;
			newParent.children.Add(this);
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Vector3 position {
			// Adds only the parent's position and ignores its rotation and scale, which Unity
			// applies.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 localEulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public Quaternion rotation { get { return Quaternion.Euler(angles); } }

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public void Translate(Vector3 translation) {
			position += TransformDirection(translation);
		}

		static float Wrap(float degrees) {
			return (degrees % 360 + 360) % 360;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Max(0, Math.Min(1, t));
		}

		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		internal float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }

		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>The rotation of Euler angles in degrees: z first, then x, then y.</summary>
		internal static Quaternion Euler(Vector3 degrees) {
			return Axis(new Vector3(0, 1, 0), degrees.y) * Axis(new Vector3(1, 0, 0), degrees.x) * Axis(new Vector3(0, 0, 1), degrees.z);
		}

		static Quaternion Axis(Vector3 axis, float degrees) {
			double half = degrees * Math.PI / 360;
			Vector3 v = axis * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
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

	public struct Color {
		public float a;
	}

	public static class Time {
		public static float deltaTime, smoothDeltaTime, timeScale = 1;
		internal static double time;
		internal static int frameCount;
	}

	public enum ScreenOrientation { LandscapeLeft }

	public static class Screen {
		public static int width = 960, height = 640;
		public static ScreenOrientation orientation;
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Fed by the host: mousePosition, mouseHeld, touches and acceleration.</summary>
	public static class Input {
		public static Vector3 mousePosition, acceleration;
		public static bool mouseHeld;
		public static Touch[] touches = new Touch[0];
		static bool pressed, released, wasHeld;

		internal static void Step() {
			pressed = mouseHeld && !wasHeld;
			released = !mouseHeld && wasHeld;
			wasHeld = mouseHeld;
		}

		/// <summary>
		/// The button number is ignored, so every button reads as the one mouse.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return pressed; }
		public static bool GetMouseButton(int button) { return mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return released; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.wantedLevel = name; }
		public static void LoadLevel(int index) { Engine.wantedLevel = index; }

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour {
		/// <summary>
		/// Unity's cameras are perspective by default; this one is always orthographic and ignores
		/// its rotation.
		/// </summary>
		public float orthographicSize = 5;

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, -1);
		}

		/// <summary>The nearest enabled collider of an active object in the mask: a box at its position, sized by its localScale.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			// Every collider is a box sized by localScale, whatever its type. A ray that starts
			// inside a box hits it at distance 0, where Unity misses a collider that holds the
			// origin.
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy && (layerMask >> g.layer & 1) != 0)
					foreach (Collider c in g.components.OfType<Collider>().Where(c => c.enabled)) {
						Vector3 center = c.transform.position, size = c.transform.localScale;
						float enter = 0, exit = nearest;
						for (int axis = 0; axis < 3; axis++) {
							float low = center[axis] - Math.Abs(size[axis]) / 2, high = center[axis] + Math.Abs(size[axis]) / 2;
							if (direction[axis] == 0) {
								if (origin[axis] < low || origin[axis] > high) exit = -1;
								continue;
							}
							float a = (low - origin[axis]) / direction[axis], b = (high - origin[axis]) / direction[axis];
							enter = Math.Max(enter, Math.Min(a, b));
							exit = Math.Min(exit, Math.Max(a, b));
						}
						if (enter <= exit) {
							nearest = enter;
							hitInfo = new RaycastHit { collider = c, distance = enter };
						}
					}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }

	public class CharacterController : Collider {
		public void Move(Vector3 motion) {
			// Moves without checking colliders, where Unity's controller stops at them.
			transform.position += motion;
		}
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Texture : Object { }

	public class Material : Object {
		public Texture mainTexture;
		public Color color = new Color { a = 1 };
	}

	public class Renderer : Behaviour {
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Sprite : Object {
		public Rect rect, textureRect;
	}

	public class TextMesh : Component {
		public string text;
	}

	public static class Resources {
		/// <summary>A blank texture named after the path: the art is not part of this code.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			// Any path gives a texture, where Unity returns null for an asset it cannot find.
			return new Texture { name = path };
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, playOnAwake;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }

		void Start() {
			if (playOnAwake) Play();
		}
	}

	public enum WrapMode { Once, Loop }

	public class AnimationEvent {
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent animationEvent) {
			events.Add(animationEvent);
		}
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float speed = 1, time;
		internal bool playing;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour {
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName) {
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public void Play() {
			if (states.Count > 0) Play(states[0].name);
		}

		public void Play(string name) {
			foreach (AnimationState s in states)
				if (s.name != name) s.playing = false;
			Blend(name);
		}

		public void Blend(string name) {
			AnimationState s = this[name];
			if (s != null && !s.playing) {
				s.playing = true;
				s.time = 0;
			}
		}

		public void Stop() {
			foreach (AnimationState s in states) s.playing = false;
		}

		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		/// <summary>Advances the playing states, fires the events passed and ends a Once clip at its end.</summary>
		internal void Step() {
			foreach (AnimationState s in states.Where(s => s.playing).ToList()) {
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				foreach (AnimationEvent e in s.clip.events)
					if (e.time > from && e.time <= s.time) gameObject.SendMessage(e.functionName);
				if (s.time >= s.length) {
					if (s.clip.wrapMode == WrapMode.Loop) s.time %= s.length;
					else s.playing = false;
				}
			}
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class PlayerPrefs {
		/// <summary>Host side: the saved values, kept for as long as the program runs.</summary>
		public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return saved.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			saved[key] = value;
		}

		/// <summary>
		/// Writes nothing: values last only while the program runs, where Unity stores them on
		/// disk.
		/// </summary>
		public static void Save() { }
	}

	public static class GUI {
		public delegate void WindowFunction(int id);
		static Vector2 origin;

		/// <summary>Calls func with the window's corner as the origin of its buttons.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
			origin = new Vector2(clientRect.x, clientRect.y);
			func(id);
			origin = new Vector2(0, 0);
			return clientRect;
		}

		/// <summary>True in the frame the mouse button is released inside the rect (y counts from the top).</summary>
		public static bool Button(Rect position, string text) {
			float x = Input.mousePosition.x - origin.x, y = Screen.height - Input.mousePosition.y - origin.y;
			return Input.GetMouseButtonUp(0) && x >= position.x && x <= position.x + position.width && y >= position.y && y <= position.y + position.height;
		}
	}
}
