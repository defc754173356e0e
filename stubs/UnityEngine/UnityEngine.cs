// A plain stand-in for the Unity engine, not Unity: it keeps the state that the scripts set and read back,
// sends their messages frame by frame and loads the scenes that the host builds. It draws, plays and simulates nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool gone (Object o) => (object)o == null || o.destroyed;
		public static bool operator == (Object a, Object b) => (object)a == b || gone (a) && gone (b);
		public static bool operator != (Object a, Object b) => !(a == b);
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		public Transform transform;

		public GameObject (string name = "") {
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			send (c, "Awake");
			return c;
		}
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// A message that no component handles is skipped silently here, unlike Unity's
		/// SendMessage, which by default logs an error when nothing receives it.
		/// </summary>
		public void SendMessage (string message, object value = null) {
			foreach (Component c in components.ToArray ()) {
				send (c, message, value);
			}
		}
		internal static void send (Component c, string message, object value = null) {
			MethodInfo m = c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length > 0 ? new[] { value } : null, null);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public bool enabled = true;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public static void print (object message) => System.Console.WriteLine (message);
		public static T[] FindObjectsOfType<T> () => GameObject.all.SelectMany (o => o.components).OfType<T> ().ToArray ();
		public static T FindObjectOfType<T> () => FindObjectsOfType<T> ().FirstOrDefault ();
		public static void DontDestroyOnLoad (GameObject o) => o.kept = true;

		public static void DestroyImmediate (GameObject o) {
			GameObject.all.Remove (o);
			o.transform.parent?.children.Remove (o.transform);
			o.destroyed = true;
			o.components.ForEach (c => c.destroyed = true);
			foreach (Transform child in o.transform.children.ToArray ()) {
				DestroyImmediate (child.gameObject);
			}
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform> ();
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation;

		public Vector3 position {
			// Adds only the parent's position; Unity also applies the parent's rotation and scale.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		/// <summary>
		/// worldPositionStays is ignored and the local position is kept as it was. Unity, given
		/// true, changes the local position so that the world position stays.
		/// </summary>
		public void SetParent (Transform p, bool worldPositionStays) {
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}
		public Transform FindChild (string name) => children.FirstOrDefault (c => c.gameObject.name == name);
		public IEnumerator GetEnumerator () => children.GetEnumerator ();

		/// <summary>
		/// Only z turns and x and y are ignored, unlike Unity, which rotates about all three axes.
		/// </summary>
		public void Rotate (float x, float y, float z) {
			rotation.eulerAngles.z = ((rotation.eulerAngles.z + z) % 360 + 360) % 360;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public static class Time {
		/// <summary>
		/// Each frame lasts exactly 0.02 s here, whereas Unity measures deltaTime afresh each
		/// frame.
		/// </summary>
		public static float deltaTime = 0.02f, realtimeSinceStartup;
	}

	public enum KeyCode { A, D, M, Q, R, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, Backspace, Escape, Mouse0, Mouse1 }

	// Held and Pressed are the host's: the keys held down, and those that go down for the next frame.
	public static class Input {
		public static HashSet<KeyCode> Held = new HashSet<KeyCode> (), Pressed = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key) => Held.Contains (key) || Pressed.Contains (key);
		public static bool GetKeyDown (KeyCode key) => Pressed.Contains (key);
		public static bool GetMouseButton (int button) => GetKey (KeyCode.Mouse0 + button);
	}

	// BuildScene, Frame and HasQuit are the host's: it holds the scenes and runs the frames until the game quits.
	public static class Application {
		public static string loadedLevelName, persistentDataPath = ".";
		public static bool isPlaying = true, isEditor, HasQuit;
		public static System.Action<string> BuildScene;

		public static void LoadLevel (string name) {
			foreach (GameObject o in GameObject.all.Where (o => !o.kept).ToList ()) {
				MonoBehaviour.DestroyImmediate (o);
			}
			loadedLevelName = name;
			BuildScene (name);
			foreach (GameObject o in GameObject.all.Where (o => o.kept).ToList ()) {
				o.SendMessage ("OnLevelWasLoaded");
			}
		}
		public static void Quit () => HasQuit = true;

		public static void Frame () {
			MonoBehaviour[] behaviours = MonoBehaviour.FindObjectsOfType<MonoBehaviour> ();
			foreach (string message in new[] { "Start", "Update", "OnGUI" }) {
				foreach (MonoBehaviour b in behaviours) {
					if (!b.destroyed && !(b.started && message == "Start")) {
						b.started = true;
						GameObject.send (b, message);
					}
				}
			}
			Time.realtimeSinceStartup += Time.deltaTime;
			Input.Pressed.Clear ();
		}
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2 (0, -9.81f);
	}

	public class Collider2D : Component { }

	public class PolygonCollider2D : Collider2D {
		public Vector2[] points = { };
	}

	public class EdgeCollider2D : Collider2D {
		public Vector2[] points = { };
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class Mesh : Object {
		public Vector3[] vertices = { };
		public Vector2[] uv = { };
		public int[] triangles = { };

		public void Clear () {
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class Material : Object {
		public Color color;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		float? start;

		public void Play () => start = Time.realtimeSinceStartup;
		public bool isPlaying => loop ? start != null : Time.realtimeSinceStartup < start + clip.length;
	}

	public static class Screen {
		public static bool fullScreen;
		public static int width = 1280, height = 720;
	}

	public static class GUI {
		public static Color color;
		/// <summary>
		/// Draws nothing, unlike Unity.
		/// </summary>
		public static void DrawTexture (Rect position, Texture image) { }
	}

	public struct Rect {
		/// <summary>
		/// The arguments are dropped; Unity's Rect keeps them.
		/// </summary>
		public Rect (float x, float y, float width, float height) { }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
		public float magnitude => System.MathF.Sqrt (x * x + y * y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 up => new Vector3 (0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -1 * b;
		public static Vector3 operator * (float f, Vector3 v) => new Vector3 (f * v.x, f * v.y, f * v.z);
		public static Vector3 operator * (Vector3 v, float f) => f * v;
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color black => new Color (0, 0, 0);
		public static Color gray => new Color (0.5f, 0.5f, 0.5f);
	}

	public static class Mathf {
		public const float Deg2Rad = System.MathF.PI / 180;
		public static float Clamp (float value, float min, float max) => System.Math.Clamp (value, min, max);
		public static float Round (float f) => System.MathF.Round (f);
		public static float Sin (float f) => System.MathF.Sin (f);
		public static float Cos (float f) => System.MathF.Cos (f);
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public class Font : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture {
		public static Texture2D whiteTexture = new Texture2D ();
	}

	public enum TextAnchor { UpperLeft, MiddleLeft }

	public enum VerticalWrapMode { Truncate, Overflow }

	public class ExecuteInEditMode : System.Attribute { }
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		UnityAction listeners;
		public void AddListener (UnityAction call) => listeners += call;
		public void Invoke () => listeners?.Invoke ();
	}
}

namespace UnityEngine.UI {
	public class Scrollbar : Component {
		public float value, size;
	}

	public class RawImage : Component {
		public Texture texture;
	}

	public class Selectable : Component {
		public enum Transition { None, ColorTint }

		public bool interactable = true;
		public Transition transition;
		public ColorBlock colors;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent ();
	}

	public struct ColorBlock {
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
	}

	public class Text : Component {
		public string text;
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public VerticalWrapMode verticalOverflow;
	}
}
