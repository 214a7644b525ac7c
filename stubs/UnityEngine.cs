// Stand-in for Unity 4's engine: only the members that the game's scripts call, and Engine, which the
// example drives. Plain: no rendering, no collision detection; sounds, animations and Debug.Log are
// console lines.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		static public Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Color { public float a; }

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Ray { }
	public struct LayerMask { }
	public struct RaycastHit { public Transform transform; public Vector3 point; }
	public enum ForceMode { Force }

	public class Object
	{
		public string name;

		/// <summary>
		/// Clones the prefab with copies of its components; the clone enters the level and wakes.
		/// </summary>
		static public Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = (GameObject)original, clone = new GameObject(prefab.name + "(Clone)");
			clone.tag = prefab.tag;
			clone.components.Clear();
			foreach (Component c in prefab.components)
			{
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Send(clone, "Awake");
			return clone;
		}
	}

	public class Texture : Object { }
	public class AudioClip : Object { }
	public class GUIStyle { }
	public class GUISkin : Object { public GUIStyle button = new GUIStyle(); }
	public class Collision { public GameObject gameObject; }

	public class Material : Object
	{
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
	}

	public class GameObject : Object
	{
		public string tag;
		public List<Component> components = new List<Component>();

		/// <summary>
		/// A new object enters the loaded level, as in Unity; a prefab is taken out of Engine.scene.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		/// <summary>
		/// "my_ui/f1_1": the object named f1_1 whose parent is named my_ui.
		/// </summary>
		static public GameObject Find(string path)
		{
			string[] names = path.Split('/');
			return Engine.scene.Find(o => {
				Transform t = o.transform;
				for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
					if (t == null || t.gameObject.name != names[i]) return false;
				return true;
			});
		}

		static public GameObject FindWithTag(string tag)
		{
			return Engine.scene.Find(o => o.tag == tag);
		}

		static public GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.FindAll(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public GUIText guiText { get { return gameObject.guiText; } }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }
	public class GUITexture : Behaviour { public Color color; public Texture texture; }
	public class GUIText : Behaviour { public string text; }

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		/// <summary>
		/// Mass 1: the velocity changes by the force times the step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = new Vector3(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime, velocity.z + force.z * Time.deltaTime);
		}
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };
		bool own = false;

		/// <summary>
		/// The first read gives the object its own copy, so changing it changes this object alone.
		/// </summary>
		public Material material
		{
			get
			{
				if (!own) materials[0] = new Material(materials[0]);
				own = true;
				return materials[0];
			}
			set { materials[0] = value; own = false; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
	}

	public class Animation : Behaviour
	{
		public string clip;
		public float length = 1;
		float left = 0;

		public bool isPlaying { get { return left > 0; } }
		public void Play() { Play(clip); }

		public void Play(string name)
		{
			Console.WriteLine("animation: " + name);
			left = length;
		}

		void Update() { left -= Time.deltaTime; }
	}

	public class Camera : Behaviour
	{
		static public Camera main { get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); } }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
	}

	static public class Physics
	{
		/// <summary>
		/// What the example has put under the pointer; no transform when nothing is.
		/// </summary>
		static public RaycastHit underPointer;

		static public bool Raycast(Ray ray, out RaycastHit hit, float distance, LayerMask mask)
		{
			hit = underPointer;
			return hit.transform != null;
		}
	}

	static public class Input { static public Vector3 mousePosition; }
	static public class Time { static public float deltaTime = 0.02f; }
	static public class Screen { static public int width = 1024, height = 768; }
	static public class Debug { static public void Log(object message) { Console.WriteLine(message); } }

	static public class GUI
	{
		/// <summary>
		/// True in the frame in which the example clicked the button of this text.
		/// </summary>
		static public bool Button(Rect position, string text, GUIStyle style)
		{
			Engine.drawn.Add(text);
			if (Engine.click != text) return false;
			Engine.click = null;
			return true;
		}
	}

	static public class Application
	{
		static public int loadedLevel;
		static public void LoadLevel(int index) { Engine.next = index; }
		static public float GetStreamProgressForLevel(int index) { return CanStreamedLevelBeLoaded(index) ? 1 : 0; }
		static public bool CanStreamedLevelBeLoaded(int index) { return index < Engine.levels.Length; }
	}

	/// <summary>
	/// Not Unity's: what the example drives. It builds levels from levels[], runs the frames and
	/// calls the scripts' methods by reflection, as Unity would.
	/// </summary>
	static public class Engine
	{
		static public List<GameObject> scene = new List<GameObject>();
		static public Action[] levels;
		static public Action physics;
		static public Action unloading;
		static public string click;
		static public List<string> drawn = new List<string>();
		static public int next = -1;
		static HashSet<Component> started = new HashSet<Component>();

		static void Call(Component c, string method, object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static public void Send(GameObject o, string method, params object[] args)
		{
			foreach (Component c in o.components.ToArray()) Call(c, method, args);
		}

		static void SendAll(string method)
		{
			foreach (GameObject o in scene.ToArray()) Send(o, method);
		}

		static public void Load(int level)
		{
			if (unloading != null) unloading();
			scene.Clear();
			started.Clear();
			next = -1;
			Application.loadedLevel = level;
			levels[level]();
			SendAll("Awake");
		}

		/// <summary>
		/// Start where it is due, the rigidbodies' moves, the example's physics, Update, OnGUI, and
		/// then the level load asked for.
		/// </summary>
		static public void Frame()
		{
			foreach (GameObject o in scene.ToArray())
				foreach (Component c in o.components.ToArray())
					if (started.Add(c)) Call(c, "Start", null);
			foreach (GameObject o in scene)
			{
				Rigidbody r = o.rigidbody;
				if (r != null) o.transform.position = new Vector3(o.transform.position.x + r.velocity.x * Time.deltaTime, o.transform.position.y + r.velocity.y * Time.deltaTime, o.transform.position.z + r.velocity.z * Time.deltaTime);
			}
			if (physics != null) physics();
			SendAll("Update");
			drawn.Clear();
			SendAll("OnGUI");
			click = null;
			if (next >= 0) Load(next);
		}
	}
}
