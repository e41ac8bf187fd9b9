// Stand-in for the Unity engine: the members that the game, the example and the tests call, doing just that much.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		internal virtual bool Alive { get { return true; } }

		public static implicit operator bool (Object o) {
			return o != null && o.Alive;
		}

		// removes a GameObject, or a component's GameObject, with its children
		public static void Destroy (Object o) {
			// Unity's Destroy on a component removes only that component, and only at the end of
			// the frame. This stub removes the component's whole GameObject, with its children, at
			// once.
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			GameObject.all.Remove (g);
			foreach (Transform child in g.transform.children)
				Destroy (child.gameObject);
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.all.Where (g => g.activeSelf).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}

		internal override bool Alive { get { return all.Contains (this); } }
		public Transform transform { get { return GetComponent<Transform> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		// calls that method on each of its components, but for disabled behaviours
		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// Disabled behaviours are skipped here, though Unity sends them the message too. A
				// method found on no component is passed over silently here, where Unity by
				// default logs an error.
				if (m != null && !(c is Behaviour b && !b.enabled))
					m.Invoke (c, m.GetParameters ().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal override bool Alive { get { return gameObject.Alive; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	// the position is kept relative to the parent, so that children move with it
	public class Transform : Component {
		private Vector3 localPosition;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 eulerAngles;

		public Vector3 position {
			// Only the parent's position is added here, whereas Unity also applies the parent's
			// rotation and scale to a child's position.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
			}
		}

		public Transform FindChild (string childName) {
			return children.Find (c => c.gameObject.name == childName);
		}

		public void Rotate (Vector3 eulers) {
			eulerAngles = eulerAngles + eulers;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public enum RigidbodyConstraints { None }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 size;

		// whether this box and one of that size at that point overlap
		internal bool Overlaps (Vector3 point, Vector3 extent) {
			Vector3 d = transform.position - point;
			return System.Math.Abs (d.x) * 2 < size.x + extent.x && System.Math.Abs (d.y) * 2 < size.y + extent.y && System.Math.Abs (d.z) * 2 < size.z + extent.z;
		}
	}

	public class WheelCollider : Collider {
		public float motorTorque;
	}

	public class Collision {
		public Collider collider;
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		// moves the rigidbodies, then tells the objects with one what they began or stopped touching
		public static void Simulate (float step) {
			// Bodies only move by velocity times step here. Unity would also pull down those with
			// useGravity and push colliding bodies apart.
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody> ())
				r.transform.position = r.transform.position + r.velocity * step;
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider> ().Where (b => b.enabled).ToArray ();
			foreach (BoxCollider a in boxes.Where (b => b.rigidbody)) {
				foreach (BoxCollider b in boxes) {
					bool now = a != b && a.Overlaps (b.transform.position, b.size);
					bool was = now ? !touching.Add ((a, b)) : touching.Remove ((a, b));
					if (now && !was && !a.isTrigger && !b.isTrigger)
						a.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = b });
					if (!now && was && (a.isTrigger || b.isTrigger))
						a.gameObject.SendMessage ("OnTriggerExit", b);
				}
			}
		}

		// the nearest box that the ray meets going forward (+z), the ray taken as a long thin box
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit { collider = Object.FindObjectsOfType<BoxCollider> ().Where (b => b.enabled && b.Overlaps (ray.origin + Vector3.forward * 5e5f, Vector3.forward * 1e6f))
				.OrderBy (b => b.transform.position.z).FirstOrDefault () };
			return hitInfo.collider;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		// a ray straight ahead from the screen laid orthographically around the camera
		public Ray ScreenPointToRay (Vector3 position) {
			float unit = orthographicSize * 2 / Screen.height;
			return new Ray { origin = transform.position + new Vector3 ((position.x - Screen.width / 2) * unit, (position.y - Screen.height / 2) * unit, 0) };
		}
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed at 800 by 600 here, whereas Unity reports the real screen.
		/// </summary>
		public static int width = 800;
		public static int height = 600;
	}

	public static class Time {
		public static float deltaTime = 0.02f;
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * System.Math.Clamp (t, 0, 1);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random ();

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public enum KeyCode { None, LeftArrow, RightArrow }

	public enum TouchPhase { Began }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// the host sets the fields for one frame
	public static class Input {
		public static KeyCode keyDown;
		public static bool mouseButtonDown;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown (KeyCode key) {
			return keyDown == key;
		}

		public static bool GetMouseButtonDown (int button) {
			// The button number is ignored here, unlike Unity, which tells the buttons apart.
			return mouseButtonDown;
		}

		public static Touch GetTouch (int index) {
			return touches[index];
		}
	}

	// kept in PlayerPrefs.txt, one key=value a line
	public static class PlayerPrefs {
		private const string file = "PlayerPrefs.txt";
		private static Dictionary<string, int> prefs;

		private static Dictionary<string, int> Prefs {
			get {
				if (prefs == null)
					prefs = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (kv => kv[0], kv => int.Parse (kv[1])) : new Dictionary<string, int> ();
				return prefs;
			}
		}

		public static int GetInt (string key, int defaultValue) {
			return Prefs.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Prefs[key] = value;
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll () {
			prefs = new Dictionary<string, int> ();
			File.Delete (file);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static bool isLoadingLevel;

		// ends the running scene; the host loads the level afresh after the frame
		public static void LoadLevel (int index) {
			GameObject.all.Clear ();
			loadedLevel = index;
			isLoadingLevel = true;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
		public bool mute;

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1) {
			// Prints the clip's name instead of playing it.
			System.Console.WriteLine ("sound: " + clip.name);
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
	}
}
