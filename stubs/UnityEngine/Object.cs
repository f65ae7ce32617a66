// Stand-in for the Unity engine (UnityEngine, 4.x API): objects, components, prefabs and Instantiate.
// Not the engine: only what the game's scripts and the example call. See EngineHost.cs for the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Compares by reference only in this stub, unlike Unity, where a destroyed object's
		/// Equals(null) is also true.
		/// </summary>
		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// The object goes at once in this stub, and no OnDestroy message is sent. Unity instead
		/// defers the destruction to the end of the current frame.
		/// </summary>
		public static void Destroy(Object o) {
			if (o == null)
				return;
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray())
					Destroy(child.gameObject);
				foreach (Component c in go.components.ToArray())
					Destroy(c);
				go.transform.parent = null;
				EngineHost.objects.Remove(go);
			} else {
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				EngineHost.components.Remove(c);
				foreach (Coroutine routine in EngineHost.coroutines)
					if (routine.owner == c)
						routine.done = true;
			}
			o.destroyed = true;
		}

		// Clones the original's GameObject with all below it, re-pointing fields that referred inside it.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			GameObject root = Clone(source, null, clones);
			foreach (Object clone in clones.Values) {
				if (!(clone is Component))
					continue;
				for (Type t = clone.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(clone) as Object;
						if ((object)value != null && clones.ContainsKey(value))
							f.SetValue(clone, clones[value]);
					}
				}
			}
			root.transform.position = position;
			root.SetActive(true);
			return clones[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> clones) {
			GameObject go = new GameObject(source.name, (Transform)source.transform.Copy());
			go.layer = source.layer;
			go.SetActive(source.activeSelf);
			clones[source] = go;
			clones[source.transform] = go.transform;
			go.transform.SetParent(parent);
			foreach (Component c in source.components)
				if (!(c is Transform))
					clones[c] = go.Attach(c.Copy());
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, go.transform, clones);
			return go;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (Component c in EngineHost.components)
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
					found.Add(c);
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public int layer;
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, new Transform()) { }

		internal GameObject(string name, Transform transform) {
			this.name = name;
			activeSelf = true;
			this.transform = transform;
			EngineHost.objects.Add(this);
			Attach(transform);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag in this stub. Unity also sends OnEnable or OnDisable to the affected
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			// The new behaviour is only queued in this stub. Unity calls Awake during AddComponent
			// itself when the object is active.
			return (T)Attach(new T());
		}

		internal Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			EngineHost.components.Add(c);
			if (c is MonoBehaviour)
				EngineHost.pending.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() where T : Component {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if ((object)found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Includes components on inactive children in this stub. Unity's parameterless overload
		/// skips inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			AddBelow(transform, found);
			return found.ToArray();
		}

		static void AddBelow<T>(Transform t, List<T> found) where T : Component {
			foreach (Component c in t.gameObject.components)
				if (c is T)
					found.Add((T)c);
			foreach (Transform child in t.children)
				AddBelow(child, found);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in EngineHost.coroutines)
				if (c.owner == this)
					c.done = true;
		}

		internal override Component Copy() {
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object waitingOn;
		double resumeAt;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready {
			get {
				Coroutine other = waitingOn as Coroutine;
				if (other != null)
					return other.done;
				if (waitingOn is WaitForSeconds)
					return Time.now >= resumeAt - 1e-6;
				return EngineHost.frame > yieldFrame;
			}
		}

		internal void Step() {
			bool more = false;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Console.WriteLine(e);
			}
			if (!more) {
				done = true;
				return;
			}
			waitingOn = routine.Current;
			yieldFrame = EngineHost.frame;
			WaitForSeconds wait = waitingOn as WaitForSeconds;
			if (wait != null)
				resumeAt = Time.now + wait.seconds;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
