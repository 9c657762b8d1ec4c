// Stand-in for the Unity engine: the members the scripts in src/ call, and Engine, the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public record struct Vector2(float x, float y) {
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	}

	public record struct Vector3(float x, float y, float z) {
		public static readonly Vector3 zero = new(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
	}

	public record struct Rect(float x, float y, float width, float height);

	public struct Quaternion {
		internal N.Quaternion q;
		public static readonly Quaternion identity = new() { q = N.Quaternion.Identity };
		const float Rad = MathF.PI / 180;

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => new() { q = N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad) };

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			N.Vector3 a = fromDirection, b = toDirection;
			return new() { q = N.Quaternion.Normalize(new(N.Vector3.Cross(a, b), a.Length() * b.Length() + N.Vector3.Dot(a, b))) };
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.q);
	}

	public struct Matrix4x4 {
		N.Matrix4x4 m;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new() { m = N.Matrix4x4.CreateScale(s) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos) };
		public Matrix4x4 inverse { get { N.Matrix4x4.Invert(m, out var i); return new() { m = i }; } }
		public Vector3 MultiplyVector(Vector3 vector) => N.Vector3.TransformNormal(vector, m);
	}

	public static class Mathf {
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public class Object {
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		/// <summary>
		/// Unlike Unity, which copies the whole object with its components, this stub makes a new,
		/// empty GameObject that keeps only the name plus "(Clone)" and the tag, and any original
		/// that is not a GameObject throws here.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var g = original as GameObject;
			var clone = new GameObject(g.name + "(Clone)") { tag = g.tag };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone as T;
		}

		public static void Destroy(Object obj, float t) => Engine.doomed.Add((obj, Engine.time + t));
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => Engine.objects.Find(g => g.activeSelf && g.name == name);
		public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

		/// <summary>
		/// No Awake is called here, unlike Unity, which calls Awake as soon as the component is
		/// added; the stub leaves the script untouched until Start in the next Engine.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// A method that no component has is skipped silently here, while Unity's default
		/// SendMessage logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (var c in components.ToArray())
				Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		// In degrees, 0..360.
		public Vector3 eulerAngles { get {
			Vector3 f = rotation * new Vector3(0, 0, 1), r = rotation * new Vector3(1, 0, 0), u = rotation * new Vector3(0, 1, 0);
			return new(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
		} }

		static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
	}

	public class MonoBehaviour : Component {
		// Runs to the first yield now, and the rest in the next frame.
		public void StartCoroutine(IEnumerator routine) {
			// All later yields are run through in that one next frame, whereas Unity resumes a
			// coroutine only once per yield.
			if (routine.MoveNext())
				Engine.routines.Add(routine);
		}
	}

	public class Rigidbody : Component {
		public bool freezeRotation;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class WaitForSeconds {
		/// <summary>
		/// The delay is ignored, so a coroutine yielding this resumes in the next frame, where
		/// Unity would wait that many seconds of game time.
		/// </summary>
		public WaitForSeconds(float seconds) { }
	}

	public enum TouchPhase { Began, Moved, Ended }
	public enum KeyCode { Escape }
	public enum AndroidActivityIndicatorStyle { Large }

	public struct Touch {
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// Set by the host; keys down and axes last one frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static readonly Dictionary<string, float> axes = new();
		public static readonly List<KeyCode> keysDown = new();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		/// <summary>
		/// An axis that was not set reads as 0 here, while Unity throws an ArgumentException for an
		/// axis its input settings do not define.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	// Recorded and printed: there are no scenes and no browser here.
	public static class Application {
		public static void Quit() => Engine.Record("Quit");
		public static void LoadLevel(int index) => Engine.Record("LoadLevel " + index);
		public static void OpenURL(string url) => Engine.Record("OpenURL " + url);
	}

	public static class Handheld {
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => Engine.Record("SetActivityIndicatorStyle " + style);
		public static void StartActivityIndicator() => Engine.Record("StartActivityIndicator");
	}

	// Saved as key=value lines in PlayerPrefs.txt, read back on first use.
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values() => values ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new();
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Values().GetValueOrDefault(key, defaultValue);
		public static void SetString(string key, string value) => Values()[key] = value;
		public static void Save() => File.WriteAllLines(path, Values().Select(kv => kv.Key + "=" + kv.Value));
	}

	public static class GUI {
		public static Vector2? click;
		public static (Rect rect, string text)? label;

		public static bool Button(Rect r, string text) => click is Vector2 c && c.x >= r.x && c.x < r.x + r.width && c.y >= r.y && c.y < r.y + r.height;
		public static void Label(Rect position, string text) => label = (position, text);
	}

	// The host's side: the scene, the frame loop, and a reset to an empty scene.
	public static class Engine {
		public static readonly List<GameObject> objects = new();
		internal static readonly List<IEnumerator> routines = new();
		internal static readonly List<(Object obj, float at)> doomed = new();
		public static readonly List<string> records = new();
		internal static float time;

		internal static void Record(string what) {
			records.Add(what);
			Console.WriteLine(what);
		}

		internal static void Call(Component c, string method, params object[] args) =>
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

		static void Each(string method) {
			foreach (var g in objects.ToArray())
				foreach (var c in g.components.ToArray()) {
					if (!g.activeSelf || c.started == (method == "Start"))
						continue;
					c.started = true;
					Call(c, method);
				}
		}

		public static void Frame(float deltaTime = 0.02f) {
			GUI.label = null;
			Each("Start");
			Each("Update");
			foreach (var r in routines)
				while (r.MoveNext()) { }
			routines.Clear();
			Each("LateUpdate");
			Each("OnGUI");
			time += deltaTime;
			foreach (var d in doomed.ToArray())
				if (d.at <= time) {
					objects.Remove(d.obj as GameObject);
					d.obj.destroyed = true;
					doomed.Remove(d);
				}
			EndInput();
		}

		static void EndInput() {
			Input.keysDown.Clear();
			Input.axes.Clear();
			GUI.click = null;
		}

		public static void Reset() {
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			time = 0;
			Input.touches = new Touch[0];
			Input.acceleration = default;
			EndInput();
			GUI.label = null;
			records.Clear();
			PlayerPrefs.values = null;
			AdManager.requests = 0;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
