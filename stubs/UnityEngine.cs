// Stand-in for the Unity engine's object model (namespace UnityEngine), not the engine itself: a
// plain headless runtime that lets the game's scripts run in simulated time. Objects and components,
// their life cycle (Awake, Start, Update, OnGUI), coroutines, SendMessage and levels. The host
// (example/, tests/) registers the levels and steps the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsAlive() { return !destroyed; }

		static bool IsNull(Object o) { return (object)o == null || !o.IsAlive(); }

		// As in the engine, a destroyed object compares equal to null and false.
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destroys at once and calls no OnDestroy. Unity delays destruction until after the
		/// current Update loop and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
			{
				if (go.destroyed) return;
				go.destroyed = true;
				Engine.objects.Remove(go);
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				go.transform.parent = null;
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>
		/// Marks the root of a child's hierarchy as well, whereas Unity honours DontDestroyOnLoad
		/// only on root objects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			(o as GameObject ?? ((Component)o).gameObject).transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>A copy of the object, its components (with their field values) and its children; the copy comes alive.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unlike Unity, position and rotation are ignored and only a GameObject can be copied.
			// Fields are copied shallowly, so references to objects inside the original are not
			// remapped to their copies.
			GameObject copy = Copy((GameObject)original);
			copy.name += "(Clone)";
			Engine.Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject source)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelf = source.activeSelf;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = go;
				clone.awoken = clone.started = false;
				go.components.Add(clone);
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject).transform.parent = go.transform;
			return go;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, keep, inScene;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			inScene = true;
		}

		public Transform transform { get; private set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>
		/// Never calls OnEnable or OnDisable, which Unity calls when activity changes.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.Wake(this);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null) AddComponent(required.type);
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>
		/// Matches the whole name only; Unity also accepts a path separated by '/'.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		public void SendMessage(string methodName) { Send(methodName, new object[0]); }
		public void SendMessage(string methodName, object value) { Send(methodName, new[] { value }); }

		/// <summary>
		/// Reaches components of an inactive object too, whereas Unity sends no message to an
		/// inactive object.
		/// </summary>
		void Send(string methodName, object[] args)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) received |= Engine.Call(c, methodName, args);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool IsAlive() { return !destroyed && !gameObject.destroyed; }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	/// <summary>
	/// Holds only parent and children, with no position, rotation or scale as Unity's Transform
	/// has.
	/// </summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform root { get { return (object)parentTransform == null ? this : parentTransform.root; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if ((object)parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if ((object)value != null) value.children.Add(this);
			}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName, new object[0]); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutine(this, methodName, new[] { value }); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator routine;
		internal bool done;
		internal Func<bool> ready;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>
	/// Takes one type per attribute, where Unity also has constructors for two or three types;
	/// several attributes are allowed instead.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>
	/// The host's side of the engine (not Unity's API): the ordered levels, the frames in simulated
	/// time, the input of one frame and the last frame's GUI draws.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static bool building;
		static readonly List<KeyValuePair<int, AsyncOperation>> pending = new List<KeyValuePair<int, AsyncOperation>>();
		internal static double time;
		internal static float deltaTime;
		internal static int frame;
		internal static bool anyKey, mouseUp;
		internal static readonly List<string> draws = new List<string>();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g.activeInHierarchy).ToArray(); } }
		public static IEnumerable<string> Draws { get { return draws.ToArray(); } }

		public static void AddLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Forgets every object, coroutine and level and sets the clock back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			levels.Clear();
			coroutines.Clear();
			draws.Clear();
			pending.Clear();
			time = frame = 0;
			anyKey = mouseUp = false;
			AudioListener.volume = 1f;
		}

		/// <summary>Loads the named level at once, as the editor plays an open level.</summary>
		public static void Load(string name)
		{
			pending.Clear();
			LoadNow(levels.FindIndex(l => l.Key == name));
		}

		/// <summary>Takes an object out of the level, as a prefab: not alive and not found, until a copy is instantiated.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		/// <summary>The mouse button comes up in the next frame.</summary>
		public static void Tap() { mouseUp = true; }

		/// <summary>A key is held in the next frame.</summary>
		public static void Key() { anyKey = true; }

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 30f); i++) Frame(1f / 30f);
		}

		public static void Frame(float seconds)
		{
			time += seconds;
			deltaTime = seconds;
			frame++;
			List<MonoBehaviour> starting;
			do
			{
				starting = Behaviours().Where(b => !b.started).ToList();
				foreach (MonoBehaviour b in starting.Where(Live))
				{
					b.started = true;
					Call(b, "Start", new object[0]);
				}
			} while (starting.Count > 0);
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
			{
				if (Live(b)) Call(b, "Update", new object[0]);
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!co.owner.IsAlive()) End(co);
				else if (!co.done && co.ready()) Step(co);
			}
			draws.Clear();
			// OnGUI runs once per frame here, while Unity calls it at least twice per frame
			// (layout and repaint) and again for input events.
			foreach (MonoBehaviour b in Behaviours().ToList())
			{
				if (!Live(b)) continue;
				GUI.color = Color.white;
				GUI.matrix = Matrix4x4.identity;
				Call(b, "OnGUI", new object[0]);
			}
			anyKey = mouseUp = false;
			foreach (KeyValuePair<int, AsyncOperation> load in pending.ToList())
			{
				pending.Remove(load);
				LoadNow(load.Key);
				load.Value.isDone = true;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled);
		}

		static bool Live(MonoBehaviour b) { return b.IsAlive() && b.enabled && b.gameObject.activeInHierarchy; }

		internal static AsyncOperation RequestLevel(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			int index = levels.FindIndex(l => l.Key == name);
			if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded");
			else pending.Add(new KeyValuePair<int, AsyncOperation>(index, operation));
			return operation;
		}

		static void LoadNow(int index)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.transform.root.gameObject.keep) Object.Destroy(go);
			}
			Application.loadedLevel = index;
			Console.WriteLine("[engine] level " + index + " " + levels[index].Key + " loaded");
			int first = objects.Count;
			building = true;
			try { levels[index].Value(); }
			finally { building = false; }
			foreach (GameObject go in objects.Skip(first).ToList()) Wake(go);
		}

		/// <summary>Awake for each component not yet awake, once the object is in the level and active.</summary>
		internal static void Wake(GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken || !c.IsAlive()) continue;
				c.awoken = true;
				Call(c, "Awake", new object[0]);
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		static MethodInfo Method(Type type, string name, int argCount)
		{
			return type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == name && m.GetParameters().Length <= 1)
				.OrderBy(m => m.GetParameters().Length == argCount ? 0 : 1).FirstOrDefault();
		}

		/// <summary>Calls the method by name, private ones too; false when the object has none.</summary>
		internal static bool Call(object target, string name, object[] args)
		{
			MethodInfo m = Method(target.GetType(), name, args.Length);
			if (m == null) return false;
			Invoke(m, target, args);
			return true;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			int count = m.GetParameters().Length;
			try { return m.Invoke(target, count == args.Length ? args : count == 0 ? new object[0] : new object[1]); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, object[] args)
		{
			Coroutine co = new Coroutine { owner = owner, method = name };
			MethodInfo m = Method(owner.GetType(), name, args.Length);
			co.routine = m == null ? null : Invoke(m, owner, args) as IEnumerator;
			if (co.routine == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.method == name).ToList()) End(co);
		}

		static void End(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		/// <summary>Runs the coroutine up to its next yield and sets when it may go on.</summary>
		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				End(co);
				return;
			}
			object yielded = co.routine.Current;
			int startFrame = frame;
			if (yielded is WaitForSeconds wait)
			{
				double until = time + wait.seconds - 0.0001;
				co.ready = () => time >= until;
			}
			else if (yielded is Coroutine nested) co.ready = () => nested.done;
			else if (yielded is AsyncOperation operation) co.ready = () => operation.isDone;
			else co.ready = () => frame > startFrame;
		}
	}
}
