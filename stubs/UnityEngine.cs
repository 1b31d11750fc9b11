// Stand-in for the Unity engine (UnityEngine), which no registry serves: only the members the game
// calls, doing plain work, plus Engine, the player loop that the host example drives. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		public static Object Instantiate(Object original)
		{
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject(prefab.name);
			// Only the component types are copied, into fresh instances with default fields,
			// unlike Unity's Instantiate, which also copies field values and the transform.
			foreach(Component c in prefab.components) copy.AddComponent(c.GetType());
			return copy;
		}
		/// <summary>
		/// Removes the object from the scene at once and does nothing for anything that is not a
		/// GameObject, whereas Unity also destroys components and does so at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { GameObject.scene.Remove(obj as GameObject); }
	}

	public class GameObject : Object
	{
		///The objects that the player loop runs, in the order they were made.
		public static List<GameObject> scene = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public Transform transform;
		public GameObject(string _name) : this(_name, true) {}
		internal GameObject(string _name, bool in_scene)
		{
			name = _name;
			transform = AddComponent<Transform>();
			if(in_scene) scene.Add(this);
		}
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class Transform : Component { public Vector3 position; }

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float due;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			Engine.Step(c);
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	///The player loop: Start on new behaviours, Update, due coroutines, OnGUI, then time moves on.
	public static class Engine
	{
		static List<Coroutine> coroutines = new List<Coroutine>();

		internal static void Step(Coroutine c)
		{
			coroutines.Remove(c);
			if(!c.routine.MoveNext()) return;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.due = Time.time + (wait != null ? wait.seconds : 0);
			coroutines.Add(c);
		}

		static void Call(string method, bool only_new = false)
		{
			foreach(MonoBehaviour b in GameObject.scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()))
			{
				if(only_new)
				{
					if(b.started) continue;
					b.started = true;
				}
				MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(m != null) m.Invoke(b, null);
			}
		}

		public static void Frame()
		{
			Call("Start", true);
			Call("Update");
			foreach(Coroutine c in coroutines.ToList()) if(c.due <= Time.time) Step(c);
			GUI.drawn.Clear();
			// OnGUI runs once per frame here, while Unity may call it several times a frame, once
			// per GUI event.
			Call("OnGUI");
			Input.last = Input.held;
			Time.time += Time.deltaTime;
		}

		///Empties the world for a new scene.
		public static void Reset()
		{
			GameObject.scene.Clear();
			coroutines.Clear();
			Time.time = 0;
			Input.held = Input.last = Application.quitting = false;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float started = float.NaN;
		///Every clip lasts a second.
		public bool isPlaying { get { return loop ? !float.IsNaN(started) : Time.time < started + 1; } }
		public void Play() { started = Time.time; Console.WriteLine("sound " + clip.name); }
		public void Stop()
		{
			if(isPlaying) Console.WriteLine("stop " + clip.name);
			started = float.NaN;
		}
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
	}

	public class Renderer : Component { public Material material = new Material(); }
	public class MeshRenderer : Renderer {}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
		public override string ToString() { return $"{r} {g} {b}"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float _x, float _y) : this(_x, _y, 0) {}
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return $"{x} {y} {width} {height}"; }
	}

	public static class Input
	{
		///Set by the host: the button is held in this frame, and was held in the last one.
		public static bool held, last;
		public static Vector3 mousePosition;
		/// <summary>
		/// The button number is ignored here; Unity reports each mouse button separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return held && !last; }
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonUp(int button) { return !held && last; }
	}

	public static class Screen { public static int width = 640, height = 960; }

	public static class Time { public static float time, deltaTime = 0.02f; }

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static SystemLanguage systemLanguage;
		///Set by Quit; the host ends the run.
		public static bool quitting;
		public static void Quit() { quitting = true; }
	}

	public static class RenderSettings { public static Color ambientLight; }

	public struct Ray { public Vector3 origin; }

	public class Camera : Component
	{
		public static Camera main;
		public Camera() { main = this; }
		/// <summary>
		/// The ray keeps the screen point as its origin, and Raycast compares it with object
		/// positions in screen units, unlike Unity, which casts through the camera into world
		/// space.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }
	}

	public class Collider : Component {}
	public class BoxCollider : Collider { public Vector3 size; }

	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		///Hits the first box collider whose box holds the ray's screen point.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			foreach(GameObject g in GameObject.scene)
			{
				BoxCollider box = (BoxCollider)g.GetComponent(typeof(BoxCollider));
				Vector3 p = g.transform.position;
				if(box != null && Math.Abs(ray.origin.x - p.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - p.y) <= box.size.y / 2)
				{
					hit = new RaycastHit { collider = box };
					return true;
				}
			}
			hit = new RaycastHit();
			return false;
		}
	}

	public static class Resources
	{
		///All art is missing: "prefab/X" is a prefab holding class X, any other path a blank texture.
		public static Object Load(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			// Any path outside "prefab/" gives a blank texture rather than the null Unity returns
			// for a missing asset.
			if(!path.StartsWith("prefab/")) return new Texture2D { name = name };
			GameObject prefab = new GameObject(name, false);
			prefab.AddComponent(Type.GetType(name));
			return prefab;
		}
	}

	public static class GUI
	{
		///What the last frame drew, for the host's screen command.
		public static List<string> drawn = new List<string>();
		public static void DrawTexture(Rect position, Texture image) { drawn.Add("draw " + position + " " + image.name); }
		public static void Label(Rect position, string text) { drawn.Add("label " + position + " " + text); }
	}

	public static class PlayerPrefs
	{
		const string PATH = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs = File.Exists(PATH) ? File.ReadAllLines(PATH).Select(line => line.Split('=')).ToDictionary(w => w[0], w => int.Parse(w[1])) : new Dictionary<string, int>();
		public static int GetInt(string key) { int value; prefs.TryGetValue(key, out value); return value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void Save() { File.WriteAllLines(PATH, prefs.Select(p => p.Key + "=" + p.Value)); }
		public static void DeleteAll() { prefs = new Dictionary<string, int>(); }
	}

	public static class Mathf
	{
		public static float MoveTowards(float current, float target, float maxDelta) { return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta; }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}
}
