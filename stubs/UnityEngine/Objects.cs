// Stand-in for the Unity engine's objects (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour). Unity can't run here: these hold the members the scripts call, with Unity's rules for
// messages, activation and cloning; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? (object)a == (object)b : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return this == o as Object; }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Clones a GameObject and its components, each with its own copies of their serialized nested objects.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be cloned here, and its children are not copied. Unity also
			// clones components and whole hierarchies.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				copy.Attach((Component)Copy(c));
			}
			Engine.Awaken();
			return copy;
		}

		static object Copy (object o) {
			// MemberwiseClone also copies private and non-serialized fields, which Unity's clone
			// resets.
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				Type t = f.FieldType;
				if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && f.GetValue(o) != null) {
					f.SetValue(copy, Copy(f.GetValue(o)));
				}
			}
			return copy;
		}

		public static void Destroy (Object obj) {
			// Destruction here is immediate, sends no OnDestroy, and accepts only GameObjects.
			// Unity destroys at the end of the frame, calls OnDestroy and can destroy a single
			// component.
			GameObject go = (GameObject)obj;
			go.destroyed = true;
			Engine.objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).dontDestroy = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		internal Component Attach (Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SetActive (bool value) {
			if (value == activeSelf) return;
			activeSelf = value;
			if (!Engine.loading) Debug.Log(name + (value ? " shown" : " hidden"));
			Engine.Awaken();
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Only active objects are searched, as in Unity.</summary>
		public T[] GetComponentsInChildren<T> () where T : Component {
			if (!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Any(r.requiredComponent.IsInstanceOfType)) AddComponent(r.requiredComponent);
			}
			Component c = Attach((Component)Activator.CreateInstance(type));
			Engine.Awaken();
			return c;
		}

		/// <summary>Calls the method on every component, private ones too; inactive objects get no messages.</summary>
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) received |= Engine.Call(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// No error is ever logged here, even with no receiver anywhere, unlike Unity with
		/// RequireReceiver.
		/// </summary>
		public void BroadcastMessage (string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, options);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		/// <summary>
		/// This matches the exact name only, while Unity also accepts a path such as "a/b".
		/// </summary>
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage (string methodName, SendMessageOptions options) {
			gameObject.BroadcastMessage(methodName, options);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		/// <summary>
		/// This is a plain position that a parent's movement does not carry along, unlike Unity's
		/// Transform.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Step(new Engine.Routine { owner = this, body = routine });
		}

		public void Invoke (string methodName, float time) {
			InvokeRepeating(methodName, time, -1f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, at = Engine.clock + time, repeat = repeatRate });
		}

		public static void print (object message) {
			Debug.Log(message);
		}
	}
}
