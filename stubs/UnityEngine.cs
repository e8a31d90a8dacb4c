// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't run here: not Unity, but a
// plain replacement with only the members that the scripts call. It keeps the object tree and runs the
// scripts' lifecycle in frames of 0.02 s; there is no rendering, physics or input. The host (example/)
// builds the scene, delivers taps and lets time pass through Engine.Step.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only this conversion treats a destroyed object as missing. Unity overloads ==, but here
		/// a comparison with null still checks the reference.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>
		/// Casts to GameObject, so passing a component throws here, while Unity clones a component
		/// together with its object.
		/// </summary>
		public static Object Instantiate(Object original) {
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		// Copies the object with its children and components; references into the copied tree lead to the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copies = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Copy(copies);
			foreach (Component c in copies.Values.OfType<Component>()) Engine.Remap(c, copies);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			Engine.Sync(copy);
			return copy;
		}

		public static void Destroy(Object obj) => Engine.doomed.Add(obj);

		public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			active = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			if (c is Transform t) {
				t.Take(transform);
				components[0] = t;
			} else components.Add(c);
			Engine.Sync(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => !activeInHierarchy ? new T[0]
			: components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// A method that no component has is skipped in silence, unlike Unity, whose default logs
		/// an error for a message with no receiver.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (Component c in components.ToArray()) c.Call(methodName);
		}

		internal GameObject Copy(Dictionary<Object, Object> copies) {
			GameObject g = new GameObject(name) { active = active };
			copies[this] = g;
			g.components = components.Select(c => copies[c] = c.Clone(g)).Cast<Component>().ToList();
			foreach (Transform child in transform.children) child.gameObject.Copy(copies).transform.Attach(g.transform);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awake, on, started;

		public Transform transform => gameObject.transform;
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);

		/// <summary>
		/// Copies every field, private and unserialized ones too, whereas Unity's Instantiate
		/// leaves fields it doesn't serialize at their initial values.
		/// </summary>
		internal virtual Component Clone(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awake = c.on = c.started = false;
			return c;
		}

		internal void Call(string method) {
			try {
				Engine.Method(GetType(), method)?.Invoke(this, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}
	}

	public class MonoBehaviour : Component {
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Engine.Run(this, null, Later(methodName, time));

		IEnumerator Later(string methodName, float time) {
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		public void StartCoroutine(string methodName) => Engine.Run(this, methodName, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
	}

	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get => parentT; set => SetParent(value); }

		public Vector3 position {
			// World position is the sum of the parents' positions; unlike Unity, parent rotation
			// and scale play no part.
			get => parentT == null ? localPosition : parentT.position + localPosition;
			set => localPosition = parentT == null ? value : value - parentT.position;
		}

		// Keeps the world position, as Unity does.
		public void SetParent(Transform p) {
			Vector3 world = position;
			Attach(p);
			position = world;
			Engine.Sync(gameObject);
		}

		internal void Attach(Transform p) {
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}

		internal void Take(Transform old) {
			localPosition = old.localPosition;
			localScale = old.localScale;
			Transform p = old.parentT;
			old.Attach(null);
			Attach(p);
			foreach (Transform child in old.children.ToArray()) child.Attach(this);
		}

		internal override Component Clone(GameObject owner) {
			Transform t = (Transform)base.Clone(owner);
			t.parentT = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin, offsetMax;
	}

	/// <summary>The host's side, not Unity's API: Step runs frames, Clear unloads the scene.</summary>
	public static class Engine {
		internal class Routine {
			internal MonoBehaviour owner;
			internal string name;
			internal IEnumerator it;
			internal double at;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Routine> routines = new List<Routine>();
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
		static int frame;

		internal static double now => frame * 0.02;

		public static void Step(float seconds) {
			for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--) Frame();
		}

		public static void Clear() {
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) Kill(g);
			doomed.Clear();
			routines.Clear();
			frame = 0;
		}

		static void Frame() {
			frame++;
			MonoBehaviour fresh;
			while ((fresh = Live().FirstOrDefault(c => !c.started)) != null) {
				fresh.started = true;
				fresh.Call("Start");
			}
			// FixedUpdate runs exactly once each frame here, where Unity may run it zero or more
			// times per frame.
			foreach (MonoBehaviour c in Live()) c.Call("FixedUpdate");
			foreach (MonoBehaviour c in Live()) c.Call("Update");
			foreach (Routine r in routines.ToArray()) if (routines.Contains(r) && r.at <= now + 1e-4) Advance(r);
			while (doomed.Count > 0) {
				Object o = doomed[0];
				doomed.RemoveAt(0);
				Kill(o);
			}
		}

		static IEnumerable<MonoBehaviour> Live() => objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy);

		internal static void Run(MonoBehaviour owner, string name, IEnumerator it) {
			Routine r = new Routine { owner = owner, name = name, it = it };
			routines.Add(r);
			Advance(r);
		}

		static void Advance(Routine r) {
			bool more = false;
			try {
				more = r.it.MoveNext();
			} catch (System.Exception e) {
				Debug.LogException(e);
			}
			if (!more) routines.Remove(r);
			else r.at = now + (r.it.Current is WaitForSeconds w ? w.seconds : 0.01);
		}

		// Awake, OnEnable and OnDisable follow whether each component's object is active in the hierarchy.
		internal static void Sync(GameObject g) {
			foreach (Component c in g.components.ToArray()) Turn(c, g.activeInHierarchy);
			foreach (Transform t in g.transform.children.ToArray()) Sync(t.gameObject);
		}

		static void Turn(Component c, bool on) {
			if (c.on == on) return;
			c.on = on;
			if (on && !c.awake) {
				c.awake = true;
				c.Call("Awake");
			}
			if (!on) routines.RemoveAll(r => r.owner == c);
			c.Call(on ? "OnEnable" : "OnDisable");
		}

		/// <summary>
		/// Destruction runs OnDisable at most; OnDestroy, which Unity calls, is never called here.
		/// </summary>
		static void Kill(Object o) {
			if (o.destroyed) return;
			if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Turn(c, false);
				return;
			}
			GameObject g = (GameObject)o;
			Mark(g);
			Sync(g);
			g.transform.Attach(null);
			objects.RemoveAll(x => x.destroyed);
		}

		static void Mark(GameObject g) {
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			g.transform.children.ForEach(t => Mark(t.gameObject));
		}

		internal static MethodInfo Method(System.Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (System.Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static void Remap(Component c, Dictionary<Object, Object> copies) {
			for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is Object o && copies.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
					// Arrays of objects are remapped but lists are not, while Unity remaps
					// references in serialized lists as well.
					if (value is Object[] list) {
						list = (Object[])list.Clone();
						for (int i = 0; i < list.Length; i++)
							if (list[i] is not null && copies.TryGetValue(list[i], out copy)) list[i] = copy;
						f.SetValue(c, list);
					}
				}
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}
		public static Color green => new Color(0, 1, 0);
		public static Color white => new Color(1, 1, 1);
	}

	public static class Mathf {
		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Cos(float f) => (float)System.Math.Cos(f);
		public static int RoundToInt(float f) => (int)System.Math.Round(f);
		public static int Min(int a, int b) => System.Math.Min(a, b);
		public static float Min(float a, float b) => System.Math.Min(a, b);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static float value => random.Next(16777217) / 16777216f;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time {
		public static float time => (float)Engine.now;
		public static float deltaTime => 0.02f;
	}

	/// <summary>A text file in the working directory, written on each change.</summary>
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs => prefs ??= !File.Exists(path) ? new Dictionary<string, object>()
			: File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1] == "i" ? (object)int.Parse(p[2]) : p[2]);

		static void Set(string key, object value) {
			Prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + (p.Value is int ? "\ti\t" : "\ts\t") + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		public static void DeleteAll() {
			Prefs.Clear();
			File.Delete(path);
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum SystemLanguage { Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hebrew, Hungarian, Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Romanian, Russian, Spanish, Swedish, Turkish, Ukrainian, Unknown }

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback callback;

		public static void RegisterLogCallback(LogCallback handler) => callback = handler;

		internal static void Log(string condition, string stackTrace, LogType type) {
			System.Console.WriteLine(type == LogType.Exception ? condition + "\n" + stackTrace : condition);
			callback?.Invoke(condition, stackTrace, type);
		}

		public static SystemLanguage systemLanguage =>
			System.Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.English;
	}

	public static class Debug {
		public static void Log(object message) => Application.Log(message?.ToString(), "", LogType.Log);
		public static void LogException(System.Exception e) => Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
	}

	public class HideInInspector : System.Attribute { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Camera : Component {
		/// <summary>
		/// Takes the first camera on an active object, with no tag check, where Unity looks for an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets a flag. With no clip to end, isPlaying stays true until Stop, unlike
		/// Unity.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	/// <summary>A named blank placeholder: there is no art.</summary>
	public class Sprite : Object { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public static class Handheld {
		/// <summary>
		/// Logs a line instead of vibrating; the tests look for that line in the log.
		/// </summary>
		public static void Vibrate() => Debug.Log("Handheld.Vibrate");
	}

	/// <summary>Plays one clip of length seconds, then sends endEvent to its object, as an animation event.</summary>
	public class Animator : MonoBehaviour {
		public float length = 1f;
		public string endEvent;

		void Start() => Invoke("End", length);
		void End() => SendMessage(endEvent);
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Button : Component {
		/// <summary>The onClick listener that the editor would hold: Press, the host's tap, calls method on target.</summary>
		public MonoBehaviour target;
		public string method;

		public void Press() => target.Call(method);
	}
}
