// Stand-in for the Unity 4 engine (UnityEngine): only the members the scripts call, written from
// their calls, with no rendering. The frame loop and the touchscreen, which Unity runs natively,
// are in Engine.cs; sound, WWW and the microphone in Audio.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine.UI { }

namespace UnityEngine
{
	/// <summary>
	/// Objects follow Unity's shape with less behind them: the GameObject constructor leaves the
	/// object out of the roots that Find searches, whereas Unity's new object joins the scene, and
	/// Transform is a plain class, not a Component as in Unity, so GetComponent cannot fetch it.
	/// </summary>
	public class Object
	{
		string _name = string.Empty;
		internal bool destroyed, doomed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static T FindObjectOfType<T>() where T : MonoBehaviour { return Engine.Running<T>(); }

		// as Unity's: a destroyed object equals null
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		class Routine { public IEnumerator e; public int frame; public float until; }
		readonly List<Routine> routines = new List<Routine>();

		// runs up to the first yield now, as Unity does
		public void StartCoroutine(IEnumerator e)
		{
			// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
			Routine r = new Routine { e = e };
			routines.Add(r);
			Step(r);
		}

		void Step(Routine r)
		{
			try {
				if (!r.e.MoveNext()) { routines.Remove(r); return; }
			} catch (Exception ex) {
				Engine.Report(ex);
				routines.Remove(r);
				return;
			}
			r.frame = Engine.frame + 1;
			// Any yielded value but WaitForSeconds waits one frame, where Unity also waits out a
			// yielded WWW or nested Coroutine.
			WaitForSeconds w = r.e.Current as WaitForSeconds;
			r.until = w == null ? 0f : Time.time + w.seconds;
		}

		internal void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
				if (!doomed && routines.Contains(r) && Engine.frame >= r.frame && Time.time >= r.until - 0.0001f) Step(r);
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
		}

		// The scene is not written: each object of the path that is not there yet is made, as a
		// sprite with a renderer and a collider.
		public static GameObject Find(string path)
		{
			Transform parent = null;
			GameObject go = null;
			foreach (string n in path.Split('/')) {
				List<Transform> list = parent == null ? roots : parent.children;
				Transform t = list.Find(c => c.gameObject.name == n);
				if (t == null) {
					go = new GameObject(n);
					list.Add(go.transform);
					go.AddComponent<Renderer>();
					go.AddComponent<Collider>();
				} else {
					go = t.gameObject;
				}
				parent = go.transform;
			}
			return go;
		}

		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = typeof(MonoBehaviour).Assembly.GetType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t)) {
				Debug.Log("AddComponent asking for invalid class name '" + className + "': the script can't be found");
				return null;
			}
			return Add(t);
		}

		Component Add(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null || !(c is MonoBehaviour)) continue;
				received = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Transform
	{
		internal GameObject gameObject;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 angles;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		// read back in [0,360), as Unity does
		public Vector3 localEulerAngles {
			get { return angles; }
			// Each angle is wrapped on its own and kept as given; Unity stores a rotation and may
			// read back a different triple for the same turn.
			set { angles = new Vector3(Deg(value.x), Deg(value.y), Deg(value.z)); }
		}

		static float Deg(float a)
		{
			a %= 360f;
			if (a < 0f) a += 360f;
			return a >= 360f ? 0f : a;
		}

		/// <summary>
		/// Adds straight to the local position, where Unity's default moves along the object's own
		/// rotated axes.
		/// </summary>
		public void Translate(float x, float y, float z) { localPosition = localPosition + new Vector3(x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
		public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		public static int Range(int min, int max) { return rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768, where Unity reports the real screen.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 384f;

		/// <summary>
		/// Looks up an object named Main Camera, made by Find if absent and giving null unless a
		/// Camera was added, where Unity takes the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return GameObject.Find("Main Camera").GetComponent<Camera>(); } }

		// orthographic: world = camera position + screen point from the centre, in world units
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The camera's rotation is ignored here, unlike Unity.
			float k = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.localPosition;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray { origin = ScreenToWorldPoint(p), screen = p };
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		internal Vector3 screen;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collider : Component { }

	public static class Physics
	{
		// No geometry: a ray from a finger's point hits the object that finger is on.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			foreach (Engine.Finger f in Engine.fingers)
				if (f.on != null && f.pos.x == ray.screen.x && f.pos.y == ray.screen.y) {
					hit.collider = f.on.GetComponent<Collider>();
					return hit.collider != null;
				}
			return false;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// The first finger is also the mouse, as on a phone.
	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// The button number is ignored, so every button reads the first finger.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return touches.Length > 0 && touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return touches.Length > 0 && touches[0].phase != TouchPhase.Ended; }
		public static bool GetMouseButtonUp(int button) { return touches.Length > 0 && touches[0].phase == TouchPhase.Ended; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public static class Resources
	{
		// Resources/NAME.png, .mat or .wav beside the program; null when there is none, as Unity's
		public static T Load<T>(string path) where T : Object
		{
			string ext = typeof(T) == typeof(AudioClip) ? ".wav" : typeof(T) == typeof(Material) ? ".mat" : ".png";
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
			if (!File.Exists(file)) return null;
			// Only a sound's file is read; a material or texture is a blank new object, where
			// Unity loads its contents.
			Object o = typeof(T) == typeof(AudioClip)
				? new WWW("file://" + file).GetAudioClip(false, false, AudioType.WAV)
				: (Object)Activator.CreateInstance(typeof(T));
			o.name = Path.GetFileName(path);
			return (T)o;
		}
	}

	// draws nothing
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	// kept in a file under Application.persistentDataPath
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Prefs.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Prefs.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Prefs) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Settable and the working folder by default, where Unity's is read-only and set per
		/// application.
		/// </summary>
		public static string persistentDataPath { get; set; } = ".";
		// no levels here: LoadLevel only records the level asked for
		public static int loadedLevel { get; private set; } = -1;
		public static void LoadLevel(int index) { loadedLevel = index; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
