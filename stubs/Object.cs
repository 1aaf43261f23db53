// Stand-in for the Unity engine, not the engine itself: objects, game objects, components and
// behaviours, with Unity's messages, the cloning that Instantiate does and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextID = 1;
		readonly int instanceID = nextID++;
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceID; }

		// A destroyed object equals null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }
		public override int GetHashCode() { return instanceID; }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = Root(original);
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		/// <summary>
		/// Copies the whole hierarchy below the original, each component with its serialized (public)
		/// fields; a field that refers to an object inside that hierarchy is pointed at its copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = Root(original);
			var copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component))
			{
				CopyFields(pair.Key, pair.Value, copies);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return (T)copies[original];
		}

		static GameObject Root(Object original)
		{
			// Only a GameObject or a Component can be cloned here, since any other Object, such as
			// a ScriptableObject, fails the cast, while Unity's Instantiate copies those too.
			return original as GameObject ?? ((Component)original).gameObject;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.active = source.active;
			copy.transform.SetParent(parent, false);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
		{
			for (Type t = from.GetType(); t != null; t = t.BaseType)
			{
				// Only public fields are copied, including those marked NonSerialized, while Unity
				// also copies private fields marked SerializeField and skips NonSerialized ones.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), copies));
					}
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object copy;
				return copies.TryGetValue(obj, out copy) ? copy : obj;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), copies), i);
				}
				return copy;
			}
			// A List or other generic object is returned as is, so the clone and the original
			// share it, where Unity gives the clone its own copy of a serialized List.
			if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !value.GetType().IsGenericType && !(value is string))
			{
				object copy = Activator.CreateInstance(value.GetType());
				CopyFields(value, copy, copies);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Destroys the object at the end of the frame, or once t seconds of game time have passed.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			Engine.Destroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy && !g.IsPrefab).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		public int layer;

		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		/// <summary>
		/// Stand-in only: turns this object into a prefab, an asset outside the scene that never runs
		/// and that Find and FindObjectOfType don't see; Instantiate brings live copies of it.
		/// </summary>
		public GameObject MakePrefab()
		{
			prefab = true;
			return this;
		}

		internal bool IsPrefab { get { return transform.root.gameObject.prefab; } }

		internal Component Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			return c;
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				if (value)
				{
					Engine.Awaken(this);
				}
				else
				{
					Engine.StopInactiveCoroutines();
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			Engine.Awaken(this);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Hierarchy(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		// This object and those below it, depth first; inactive ones only when asked for.
		internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				yield break;
			}
			yield return this;
			foreach (Transform child in transform.children.ToList())
			{
				foreach (GameObject g in child.gameObject.Hierarchy(includeInactive))
				{
					yield return g;
				}
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.IsPrefab);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(Hierarchy(false).Take(1), methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(Hierarchy(false), methodName, parameter, options);
		}

		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour b in targets.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				received |= b.Receive(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here, so setting it does not call OnEnable or OnDisable as Unity's
		/// enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal bool awoken;
		internal bool started;

		// A message is the first method of that name on the class or its bases, the most derived
		// first, private ones included.
		static MethodInfo FindMessage(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo found;
			if (!messages.TryGetValue(key, out found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				messages[key] = found;
			}
			return found;
		}

		// Calls the message if this behaviour takes it; an exception is logged, as Unity does.
		internal bool Receive(string name, object arg)
		{
			MethodInfo m = FindMessage(GetType(), name);
			if (m == null || destroyed)
			{
				return m != null;
			}
			try
			{
				m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(new Coroutine(this, routine, null));
		}

		public Coroutine StartCoroutine(string methodName)
		{
			// A name with no matching method throws here, where Unity only logs an error.
			IEnumerator routine = (IEnumerator)FindMessage(GetType(), methodName).Invoke(this, null);
			return Engine.StartCoroutine(new Coroutine(this, routine, methodName));
		}

		// Stops only the coroutines started by that name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName))
			{
				c.done = true;
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A running coroutine: yielding null waits a frame, WaitForSeconds that much game time, and a
	/// Coroutine until that one ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly IEnumerator routine;
		internal bool done;
		int resumeFrame;
		float resumeTime;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal bool Ready
		{
			get { return Engine.frameCount >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done); }
		}

		internal void Step()
		{
			resumeFrame = Engine.frameCount + 1;
			resumeTime = 0;
			waitFor = null;
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				done = true;
			}
			if (!done)
			{
				// Any yielded value other than WaitForSeconds or a Coroutine waits one frame here,
				// an IEnumerator included, while Unity runs a yielded IEnumerator as a nested
				// coroutine and honours other instructions such as WaitForEndOfFrame.
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				resumeTime = wait != null ? Time.time + wait.seconds : 0;
				waitFor = routine.Current as Coroutine;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
