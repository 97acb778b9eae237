// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components,
// transforms, MonoBehaviour and its coroutines. Destruction happens at the end of the frame; the
// player loop itself is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] readonly int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get => objectName; set => objectName = value; }
		public int GetInstanceID() => id;

		internal static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u && this == u;
		public override int GetHashCode() => id;

		/// <summary>Removed at the end of the frame: a game object with its children, or one component.</summary>
		public static void Destroy(Object obj)
		{
			if (Alive(obj))
				Engine.toDestroy.Add(obj);
		}

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, Vector3.zero, Quaternion.identity, false);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, true);

		/// <summary>
		/// Copies the object, its children and components with their fields; references into the
		/// original's hierarchy point at the copy. Awake runs on the copy's active components.
		/// </summary>
		static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, bool place) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (place)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			Engine.AwakeTree(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelfValue = source.activeSelfValue;
			Transform from = source.transform, to = copy.transform;
			if (parent != null)
			{
				to.parentValue = parent;
				parent.children.Add(to);
			}
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.rotation = from.rotation;
			map[source] = copy;
			map[from] = to;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.gameObject = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in from.children.ToArray())
				CloneTree(child.gameObject, to, map);
			return copy;
		}

		/// <summary>Copies what Unity serializes: a script's public fields, every field of an engine component.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields marked SerializeField are skipped and a List field is shared
					// by reference with the copy, unlike Unity, which copies serialized private
					// fields and gives the clone its own list.
					if (f.IsNotSerialized || (!engine && !f.IsPublic))
						continue;
					object v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out Object mapped))
						v = mapped;
					else if (v is Array a)
					{
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
								a.SetValue(m, i);
						v = a;
					}
					f.SetValue(to, v);
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true, inScene;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		/// <summary>A new game object joins the current scene.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			inScene = true;
			Engine.objects.Add(this);
		}

		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active => activeInHierarchy;

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
				return;
			activeSelfValue = value;
			if (value)
				Engine.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour mb && !Engine.loading && inScene && activeInHierarchy)
				Engine.Awake(mb);
			return c;
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default;
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>An active object of the current scene by its name.</summary>
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

		/// <summary>Calls the method of that name, private ones too, on each script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				Engine.Send(mb, methodName, value);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectValue;
		public GameObject gameObject { get => gameObjectValue; internal set => gameObjectValue = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		/// <summary>
		/// Changing the flag calls no OnEnable or OnDisable in this stub, unlike Unity, which calls
		/// them when it changes on an active object.
		/// </summary>
		public bool enabled { get => enabledValue; set => enabledValue = value; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		/// <summary>Runs the routine to its first yield now; the engine resumes it each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			c.Advance();
			if (!c.done)
				Engine.coroutines.Add(c);
			return c;
		}

		/// <summary>Stops the coroutine wherever it was started; null is ignored.</summary>
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		int resumeFrame;
		double resumeTime;

		internal bool Ready => Time.frameCount >= resumeFrame && Time.now + 1e-6 >= resumeTime;

		internal void Advance()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			resumeFrame = Time.frameCount + 1;
			resumeTime = routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
		}
	}

	/// <summary>Waits in scaled time: Time.timeScale 0 holds it.</summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A child's world position is its parent's plus the parent's scale times its local position.</summary>
	public sealed class Transform : Component
	{
		[NonSerialized] internal Transform parentValue;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

		public Vector3 position
		{
			// Rotation is ignored here: a parent's rotation neither turns the child's offset nor
			// adds to its rotation, unlike Unity, whose world position is rotated by the parent
			// and whose rotation compounds through the hierarchy.
			get => parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition);
			set => localPosition = parentValue == null ? value : Divide(value - parentValue.position, parentValue.lossyScale);
		}

		/// <summary>Setting it keeps the world position and scale.</summary>
		public Transform parent
		{
			get => parentValue;
			set
			{
				Vector3 world = position, scale = lossyScale;
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
				position = world;
				localScale = value == null ? scale : Divide(scale, value.lossyScale);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}
}
