// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events): not the engine, only
// the members that the game's scripts and the example call, so that the scripts build and run. Host is
// the host's side: it runs frames, feeds input and registers what Resources.Load finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {

	public enum KeyCode { A, B, Escape }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// A zero vector gives NaN components here, unlike Unity, where normalized returns the zero
		/// vector for a vector too short to normalize.
		/// </summary>
		public Vector3 normalized => this * (1 / (float)Math.Sqrt(x * x + y * y + z * z));
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	}

	/// <summary>
	/// A turn about z only.
	/// </summary>
	public struct Quaternion {
		public float z;
		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
	}

	public struct Rect { public float width, height; }

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Gone(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => base.Equals(other);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Copies the hierarchy with its components, inner references pointing at the copy; the copy is
		/// active and awake on return.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// The copy is made active even when the original is inactive, unlike Unity, where a
			// clone keeps the original's active state.
			copy.activeSelf = true;
			Host.Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(from.name) { layer = from.layer, activeSelf = from.activeSelf };
			map[from] = go;
			map[from.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localScale = from.transform.localScale;
			go.transform.rotation = from.transform.rotation;
			foreach (Component c in from.components) {
				Component clone = c.Clone();
				clone.gameObject = go;
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in from.transform.children) Copy(child.gameObject, go.transform, map);
			return go;
		}

		public static void Destroy(Object obj, float t = 0) {
			if (obj == null) return;
			if (t > 0) { Host.timers[obj] = t; return; }
			// Destruction happens at once, unlike Unity, which waits for the end of the frame; a
			// destroyed component also stays in its object's list, so GetComponent and Update
			// still reach it, where Unity removes it.
			if (obj is GameObject go) { go.transform.Detach(); Host.Kill(go); }
			obj.destroyed = true;
		}
	}

	public class GameObject : Object {
		public Transform transform { get; }
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.roots.Add(this);
		}

		internal bool Active => activeSelf && !destroyed && (transform.up == null || transform.up.gameObject.Active);

		public void SetActive(bool value) {
			if (activeSelf == value) return;
			activeSelf = value;
			if (value) Host.Wake(this); else Host.Sleep(this);
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

		public T AddComponent<T>() where T : Component, new() {
			// Awake and OnEnable wait for the next Wake, at the next Frame or SetActive, unlike
			// Unity, which sends them at once on an active object.
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Finds an active object by its path from a root, such as "a/b/c".
		/// </summary>
		public static GameObject Find(string path) {
			string[] names = path.Split('/', 2);
			foreach (GameObject root in Host.roots) {
				if (root.name != names[0]) continue;
				// A name with no slash matches only a root object here, unlike Unity, which finds
				// an active object of that name anywhere in the scene.
				Transform t = names.Length == 1 ? root.transform : root.transform.FindChild(names[1]);
				if (t != null && t.gameObject.Active) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal bool awoken, live, started;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		public void StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Host.Any).Invoke(this, null), methodName);

		public void StopCoroutine(string methodName) => Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);

		void StartCoroutine(IEnumerator routine, string methodName) {
			var r = new Host.Routine { owner = this, it = routine, name = methodName };
			Host.routines.Add(r);
			Host.Step(r);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The world position is the parent's plus the local one; rotation is about z only.
	/// </summary>
	public class Transform : Component {
		internal Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Vector3 position {
			// The parent's rotation and scale play no part, and a child's rotation is not combined
			// with its parent's, unlike Unity.
			get => up == null ? localPosition : up.position + localPosition;
			set => localPosition = up == null ? value : value - up.position;
		}

		public Transform parent {
			get => up;
			set { Vector3 p = position; Detach(); Attach(value); position = p; }
		}

		internal void Detach() { if (up == null) Host.roots.Remove(gameObject); else up.children.Remove(this); }
		internal void Attach(Transform t) { up = t; if (t == null) Host.roots.Add(gameObject); else t.children.Add(this); }

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void SetAsLastSibling() { Detach(); Attach(up); }

		/// <summary>
		/// Finds a descendant by its path, inactive ones too.
		/// </summary>
		public Transform FindChild(string path) {
			Transform t = this;
			foreach (string n in path.Split('/'))
				if ((t = t.children.Find(c => c.gameObject.name == n)) == null) return null;
			return t;
		}
	}

	public class Sprite : Object {
		public Rect rect;
		public Sprite(string name, float width, float height) { this.name = name; rect = new Rect { width = width, height = height }; }
	}

	public class SpriteRenderer : Component { public Sprite sprite; }

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public void Play() => Console.WriteLine("sound: " + clip.name);
	}

	public class Animator : Behaviour { }

	/// <summary>
	/// No gravity and a mass of 1; each frame moves its object by velocity x deltaTime.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public float rotation;
		/// <summary>
		/// isKinematic is kept but nothing here reads it, so a kinematic body still gains velocity
		/// from AddForce, unlike Unity, where forces leave it alone.
		/// </summary>
		public void AddForce(Vector2 force) { velocity += force * 0.02f; }
		public void MoveRotation(float angle) { rotation = angle; transform.rotation = Quaternion.Euler(0, 0, angle); }
	}

	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1), offset;

		/// <summary>
		/// Cuts the box lo..hi down to its part inside this box, which ignores rotation and scale;
		/// false when nothing is left.
		/// </summary>
		internal bool Clip(ref Vector2 lo, ref Vector2 hi) {
			Vector2 c = (Vector2)transform.position + offset, h = size * 0.5f;
			lo = new Vector2(Math.Max(lo.x, c.x - h.x), Math.Max(lo.y, c.y - h.y));
			hi = new Vector2(Math.Min(hi.x, c.x + h.x), Math.Min(hi.y, c.y + h.y));
			return lo.x <= hi.x && lo.y <= hi.y;
		}
	}

	public class BoxCollider2D : Collider2D { }

	public struct ContactPoint2D { public Vector2 point; }

	public class Collision2D {
		public GameObject gameObject;
		public Transform transform;
		public ContactPoint2D[] contacts;
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point) =>
			Host.Live().OfType<Collider2D>().FirstOrDefault(c => { Vector2 lo = point, hi = point; return c.Clip(ref lo, ref hi); });
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		/// <summary>
		/// An unknown name gets the next free number from 8, in the order first asked, so Room then
		/// Boss give 8 and 9, unlike Unity, which returns -1 for a layer not defined.
		/// </summary>
		public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : layers[layerName] = 8 + layers.Count;
	}

	public static class Input {
		internal static KeyCode? key;
		internal static bool mouse;
		public static Vector3 mousePosition;
		public static bool GetKeyDown(KeyCode k) => key == k;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
	}

	/// <summary>
	/// A 1136x640 screen, 100 pixels a unit, pixel (568, 320) at world (0, 0).
	/// </summary>
	public class Camera {
		public static readonly Camera main = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 568) / 100, (p.y - 320) / 100, p.z);
	}

	/// <summary>
	/// A fixed, settable step, unlike Unity's read-only deltaTime, which is the measured length of
	/// the last frame.
	/// </summary>
	public static class Time { public static float deltaTime = 0.02f; }

	public static class Application {
		public static void Quit() { Console.WriteLine("quit"); Host.quit = true; }
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
		/// <summary>
		/// The type is ignored, unlike Unity, which returns only an asset of that type.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) => Load(path);
	}

	/// <summary>
	/// Kept in the file PlayerPrefs.txt in the working directory, a key=value a line.
	/// </summary>
	public static class PlayerPrefs {
		const string File = "PlayerPrefs.txt";
		internal static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs => prefs ??= System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static int GetInt(string key) => Prefs.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
		}
		internal static void Clear() { prefs = new Dictionary<string, int>(); System.IO.File.Delete(File); }
	}

	/// <summary>
	/// The host's side of the engine: runs frames, feeds input, registers Resources and clears the scene.
	/// </summary>
	public static class Host {
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public string name; public float wait; }

		/// <summary>
		/// Set by Application.Quit: the host stops.
		/// </summary>
		public static bool quit;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly Dictionary<Object, float> timers = new Dictionary<Object, float>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void Register(string path, Object asset) => Resources.assets[path] = asset;

		public static void Press(KeyCode key) { Input.key = key; Frame(); }

		public static void Tap(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.mouse = true; Frame(); }

		/// <summary>
		/// Empties the scene and Resources, as a second launch; the PlayerPrefs are read again from their file.
		/// </summary>
		public static void Clear() {
			roots.Clear(); routines.Clear(); timers.Clear(); touching.Clear(); Resources.assets.Clear();
			quit = false;
			PlayerPrefs.prefs = null;
		}

		public static void ClearPrefs() => PlayerPrefs.Clear();

		/// <summary>
		/// One frame: Awake and OnEnable for what became active, Start and Update, coroutines, bodies and
		/// collisions, timed Destroy; then the input is let go.
		/// </summary>
		public static void Frame() {
			float dt = Time.deltaTime;
			foreach (GameObject root in roots.ToArray()) Wake(root);
			foreach (Component c in Live())
				if (c.live && !(c is Behaviour b && !b.enabled)) {
					if (!c.started) { c.started = true; Send(c, "Start"); }
					Send(c, "Update");
				}
			foreach (Routine r in routines.ToArray())
				if (!r.owner.live) routines.Remove(r);
				else if ((r.wait -= dt) <= 0) Step(r);
			List<Component> live = Live();
			foreach (Rigidbody2D body in live.OfType<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * dt);
			List<Collider2D> boxes = live.OfType<Collider2D>().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			// Touching boxes are not pushed apart and keep their velocities, and a pair with no
			// Rigidbody2D on either side still gets OnCollisionEnter2D, both unlike Unity.
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					Collider2D a = boxes[i], b = boxes[j];
					Vector2 lo = new Vector2(-1e9f, -1e9f), hi = lo * -1;
					if (a.gameObject == b.gameObject || !a.Clip(ref lo, ref hi) || !b.Clip(ref lo, ref hi)) continue;
					now.Add((a, b));
					now.Add((b, a));
					if (touching.Contains((a, b))) continue;
					Hit(a, b, (lo + hi) * 0.5f);
					Hit(b, a, (lo + hi) * 0.5f);
				}
			touching = now;
			foreach (Object o in timers.Keys.ToArray())
				if ((timers[o] -= dt) <= 0) { timers.Remove(o); Object.Destroy(o); }
			Input.key = null;
			Input.mouse = false;
		}

		static void Hit(Collider2D self, Collider2D other, Vector2 point) {
			var coll = new Collision2D { gameObject = other.gameObject, transform = other.transform, contacts = new[] { new ContactPoint2D { point = point } } };
			foreach (Component c in self.gameObject.components.ToArray()) Send(c, "OnCollisionEnter2D", coll);
		}

		static void Send(Component c, string message, params object[] args) => c.GetType().GetMethod(message, Any)?.Invoke(c, args);

		internal static void Step(Routine r) {
			if (!r.it.MoveNext()) routines.Remove(r);
			else r.wait = r.it.Current is WaitForSeconds w ? w.seconds : 0;
		}

		/// <summary>
		/// Sends Awake once and OnEnable on each activation to what is now active under go.
		/// </summary>
		internal static void Wake(GameObject go) {
			if (!go.Active) return;
			foreach (Component c in go.components.ToArray()) {
				if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
				if (!c.live) { c.live = true; Send(c, "OnEnable"); }
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void Sleep(GameObject go) {
			foreach (Component c in go.components) c.live = false;
			foreach (Transform child in go.transform.children) Sleep(child.gameObject);
		}

		internal static void Kill(GameObject go) {
			Sleep(go);
			go.destroyed = go.transform.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) Kill(child.gameObject);
		}

		internal static List<Component> Live() {
			var list = new List<Component>();
			foreach (GameObject root in roots) Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<Component> list) {
			if (!go.activeSelf) return;
			list.AddRange(go.components);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
		}
	}
}

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI {

	public class Text : Component { public string text = ""; }

	public class Button : Component { public UnityEvent onClick = new UnityEvent(); }
}
