// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here: a plain
// replacement with only the members that src/, the example and the tests call. Engine, at the
// bottom, is the host's side: the scene's objects, the frame loop and the scene loader. There is
// no renderer, no sound device and no real physics: colliders are axis-aligned boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
		}
	}

	/// <summary>
	/// Kept as Euler angles in degrees, each within 0..360.
	/// </summary>
	public struct Quaternion
	{
		internal Vector3 euler;

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion rotation;
			rotation.euler = new Vector3((x % 360 + 360) % 360, (y % 360 + 360) % 360, (z % 360 + 360) % 360);
			return rotation;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}
	}

	public struct Color
	{
		public static Color white
		{
			get { return new Color(); }
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// False for null and for a destroyed object, as in Unity.
		/// </summary>
		public static implicit operator bool(Object obj)
		{
			return (object) obj != null && !obj.destroyed;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject) original;
			GameObject copy = Engine.Copy(source, null, position - source.transform.position);
			copy.name = source.name + "(Clone)";
			copy.transform.rotation = rotation;
			copy.SetActive(true);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject)
			{
				Engine.Remove(gameObject);
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		private Transform ownTransform = new Transform();

		public GameObject(string name)
		{
			this.name = name;
			ownTransform.owner = this;
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public virtual void SetActive(bool value)
		{
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy)
			{
				Engine.Activation(this, value);
			}
		}

		public virtual T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				Engine.Wake(component);
			}
		}

		public virtual Component GetComponent(Type type)
		{
			return components.Find(component => type.IsInstanceOfType(component));
		}

		public virtual T GetComponent<T>() where T : Component
		{
			return (T) GetComponent(typeof(T));
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(found => found.name == name && found.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(found => found.tag == tag && found.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(found => found.tag == tag && found.activeInHierarchy).ToArray();
		}

		public virtual void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
			{
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}

		public virtual void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null);
		}

		public virtual void BroadcastMessage(string methodName, object parameter)
		{
			if (!Engine.Send(this, methodName, parameter, true))
			{
				Console.WriteLine("BroadcastMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public string tag
		{
			get { return owner.tag; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public virtual Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public virtual T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}
	}

	/// <summary>
	/// Positions are world positions: a parent groups its children for activation and Destroy,
	/// and no script moves a parent.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Vector3 euler;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Quaternion rotation
		{
			get { return Quaternion.Euler(euler); }
			set { euler = value.euler; }
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = Quaternion.Euler(value).euler; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		/// <summary>
		/// Moves along the object's own axes, turned as Unity turns them: about z, then x, then y.
		/// </summary>
		public virtual void Translate(float x, float y, float z)
		{
			double rx = euler.x * Math.PI / 180, ry = euler.y * Math.PI / 180, rz = euler.z * Math.PI / 180;
			double x1 = x * Math.Cos(rz) - y * Math.Sin(rz), y1 = x * Math.Sin(rz) + y * Math.Cos(rz);
			double y2 = y1 * Math.Cos(rx) - z * Math.Sin(rx), z2 = y1 * Math.Sin(rx) + z * Math.Cos(rx);
			position += new Vector3((float) (x1 * Math.Cos(ry) + z2 * Math.Sin(ry)), (float) y2, (float) (z2 * Math.Cos(ry) - x1 * Math.Sin(ry)));
		}

		public virtual void Rotate(float x, float y, float z)
		{
			localEulerAngles = euler + new Vector3(x, y, z);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		public virtual void StartCoroutine(IEnumerator routine)
		{
			Engine.Run(this, routine);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// An axis-aligned box around the object's position.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public Vector3 size = new Vector3(1, 1, 0);
		public Vector3 offset;
		public bool isTrigger;

		internal Vector3 min
		{
			get { return transform.position + offset - size * 0.5f; }
		}

		internal Vector3 max
		{
			get { return transform.position + offset + size * 0.5f; }
		}
	}

	/// <summary>
	/// A marker: an object with one takes part in triggers.
	/// </summary>
	public class Rigidbody2D : Component
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
	}

	public class Animator : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public virtual void Play()
		{
			isPlaying = true;
		}

		public virtual void Stop()
		{
			isPlaying = false;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// There is no renderer here, so nothing to draw.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Random
	{
		private static System.Random source = new System.Random();

		public static void InitState(int seed)
		{
			source = new System.Random(seed);
		}

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}
	}

	/// <summary>
	/// Set by the host for one frame, as a device reports a touch or a key.
	/// </summary>
	public static class Input
	{
		public static int touchCount;
		public static KeyCode keyUp;

		/// <summary>
		/// There is no mouse here: the host taps by touch.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key == keyUp;
		}
	}

	/// <summary>
	/// Kept in a small file in the working directory, so that progress lasts between runs.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, int> values;

		private static Dictionary<string, int> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, int>();
				foreach (string line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
				{
					string[] pair = line.Split('=');
					values[pair[0]] = int.Parse(pair[1]);
				}
			}
			return values;
		}

		public static int GetInt(string key)
		{
			int value;
			Values().TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(FileName, lines);
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, int>();
			File.Delete(FileName);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			Engine.Load();
		}

		/// <summary>
		/// The host ends its loop.
		/// </summary>
		public static void Quit()
		{
			Engine.quit = true;
		}

		/// <summary>
		/// There is no browser here: the address is printed.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// The nearest active non-trigger collider that the ray touches, one it starts in or on the
		/// edge of included.
		/// </summary>
		public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Collider2D box in Engine.Colliders())
			{
				float enter = 0, leave = distance;
				if (!box.isTrigger && Slab(origin.x, direction.x, box.min.x, box.max.x, ref enter, ref leave)
					&& Slab(origin.y, direction.y, box.min.y, box.max.y, ref enter, ref leave) && enter < nearest)
				{
					nearest = enter;
					hit.collider = box;
				}
			}
			return hit;
		}

		private static bool Slab(float start, float direction, float min, float max, ref float enter, ref float leave)
		{
			if (direction == 0)
			{
				return start >= min && start <= max;
			}
			float a = (min - start) / direction, b = (max - start) / direction;
			enter = Math.Max(enter, Math.Min(a, b));
			leave = Math.Min(leave, Math.Max(a, b));
			return enter <= leave;
		}
	}

	/// <summary>
	/// The host's side of the engine: it registers the loader that builds the scene, and runs the
	/// frames, each 0.02 s of game time: FixedUpdate, the trigger check, Update, the coroutines
	/// that are due, LateUpdate, then the one-frame input cleared.
	/// </summary>
	public static class Engine
	{
		public const float deltaTime = 0.02f;
		public static Action loader;
		public static bool quit;
		public static int frame;
		public static List<GameObject> objects = new List<GameObject>();
		private static bool loading;
		private static List<Routine> routines = new List<Routine>();
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int due;
			public bool stopped;
		}

		/// <summary>
		/// Drops every object and builds the scene again; then Awake and OnEnable reach the scripts
		/// of active objects, whose fields the loader has set by then.
		/// </summary>
		public static void Load()
		{
			foreach (GameObject old in objects.ToArray())
			{
				if (old.transform.parent == null)
				{
					Object.Destroy(old);
				}
			}
			objects.Clear();
			routines.Clear();
			touching.Clear();
			loading = true;
			loader();
			loading = false;
			foreach (GameObject made in objects.ToArray())
			{
				foreach (Component component in made.components.ToArray())
				{
					if (made.activeInHierarchy && !(component is MonoBehaviour script && script.awake))
					{
						Wake(component);
					}
				}
			}
		}

		public static void Frame()
		{
			frame++;
			CallAll("FixedUpdate");
			Triggers();
			CallAll("Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.stopped && routine.due <= frame)
				{
					Step(routine);
				}
			}
			routines.RemoveAll(routine => routine.stopped);
			CallAll("LateUpdate");
			Input.touchCount = 0;
			Input.keyUp = KeyCode.None;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		/// <summary>
		/// Runs to the next yield: a WaitForSeconds resumes at the first frame at least that long
		/// after, anything else at the next frame.
		/// </summary>
		private static void Step(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routine.stopped = true;
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.due = frame + (wait == null ? 1 : Math.Max(1, (int) Math.Ceiling(wait.seconds / deltaTime - 0.001)));
		}

		private static void CallAll(string method)
		{
			foreach (GameObject target in objects.ToArray())
			{
				foreach (Component component in target.components.ToArray())
				{
					MonoBehaviour script = component as MonoBehaviour;
					if (script != null && target.activeInHierarchy)
					{
						if (!script.started)
						{
							script.started = true;
							Call(script, "Start", null);
						}
						Call(script, method, null);
					}
				}
			}
		}

		/// <summary>
		/// Calls the method of that name, if the script has one, passing the argument where it
		/// takes one; tells whether it had one.
		/// </summary>
		internal static bool Call(Component target, string method, object argument)
		{
			MethodInfo info;
			if (!methods.TryGetValue((target.GetType(), method), out info))
			{
				info = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				methods[(target.GetType(), method)] = info;
			}
			if (info == null)
			{
				return false;
			}
			info.Invoke(target, info.GetParameters().Length == 0 ? null : new object[] { argument });
			return true;
		}

		internal static bool Send(GameObject target, string method, object argument, bool children)
		{
			bool received = false;
			if (!target.activeInHierarchy)
			{
				return false;
			}
			foreach (Component component in target.components.ToArray())
			{
				received |= component is MonoBehaviour && Call(component, method, argument);
			}
			foreach (Transform child in children ? target.transform.children.ToArray() : new Transform[0])
			{
				received |= Send(child.gameObject, method, argument, true);
			}
			return received;
		}

		internal static void Wake(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null && !loading)
			{
				if (!script.awake)
				{
					script.awake = true;
					Call(script, "Awake", null);
				}
				Call(script, "OnEnable", null);
			}
		}

		/// <summary>
		/// OnEnable or OnDisable for the scripts of the object and of its children that are active
		/// themselves; going inactive stops their coroutines.
		/// </summary>
		internal static void Activation(GameObject target, bool on)
		{
			foreach (Component component in target.components.ToArray())
			{
				if (on)
				{
					Wake(component);
				}
				else if (component is MonoBehaviour && !loading)
				{
					routines.ForEach(routine => routine.stopped |= routine.owner == component);
					Call(component, "OnDisable", null);
				}
			}
			foreach (Transform child in target.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Activation(child.gameObject, on);
				}
			}
		}

		internal static void Remove(GameObject target)
		{
			if (target.activeInHierarchy)
			{
				Activation(target, false);
			}
			target.transform.parent = null;
			Forget(target);
		}

		private static void Forget(GameObject target)
		{
			target.destroyed = true;
			objects.Remove(target);
			target.components.ForEach(component => component.destroyed = true);
			target.transform.children.ForEach(child => Forget(child.gameObject));
		}

		/// <summary>
		/// Copies the object, its children and its components' field values, inactive, shifted by
		/// the given offset.
		/// </summary>
		internal static GameObject Copy(GameObject original, Transform parent, Vector3 shift)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = false;
			copy.tag = original.tag;
			copy.transform.parent = parent;
			copy.transform.position = original.transform.position + shift;
			copy.transform.euler = original.transform.euler;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components)
			{
				Component made = (Component) Activator.CreateInstance(component.GetType());
				for (Type type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					{
						field.SetValue(made, field.GetValue(component));
					}
				}
				copy.Attach(made);
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform, shift).active = child.gameObject.active;
			}
			return copy;
		}

		internal static List<Collider2D> Colliders()
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject target in objects)
			{
				if (target.activeInHierarchy)
				{
					target.components.ForEach(component => { if (component is Collider2D) found.Add((Collider2D) component); });
				}
			}
			return found;
		}

		/// <summary>
		/// Each active trigger that begins to overlap an active collider whose object has a
		/// Rigidbody2D sends OnTriggerEnter2D to the scripts of both objects.
		/// </summary>
		private static void Triggers()
		{
			List<Collider2D> boxes = Colliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D body in boxes.FindAll(box => box.GetComponent<Rigidbody2D>()))
			{
				foreach (Collider2D trigger in boxes)
				{
					if (trigger.isTrigger && trigger.gameObject != body.gameObject && trigger.min.x < body.max.x && body.min.x < trigger.max.x
						&& trigger.min.y < body.max.y && body.min.y < trigger.max.y)
					{
						now.Add((trigger, body));
					}
				}
			}
			foreach ((Collider2D trigger, Collider2D body) in now)
			{
				if (!touching.Contains((trigger, body)))
				{
					Send(trigger.gameObject, "OnTriggerEnter2D", body, false);
					Send(body.gameObject, "OnTriggerEnter2D", trigger, false);
				}
			}
			touching = now;
		}
	}
}
