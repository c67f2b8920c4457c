// Stand-in for the game engine: the scene object, its components and its messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver,
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components= new List<Component>();
		internal bool keep;
		bool active= true;

		/// <summary>
		/// A new object joins the running scene.
		/// </summary>
		public GameObject (string name) {
			this.name= name;
			Add(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public Collider collider {
			get { return GetComponent<Collider>(); }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active= value;
		}

		/// <summary>
		/// The first live active object of the scene with that name, or null.
		/// </summary>
		public static GameObject Find (string name) {
			return Engine.objects.Find(go => go && go.name == name && go.activeInHierarchy);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (string className) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t= a.GetType(className);
				if (t != null) {
					return AddComponent(t);
				}
			}
			return null;
		}

		Component AddComponent (Type type) {
			Component c= (Component)Activator.CreateInstance(type);
			Add(c);
			Engine.Awake(c);
			return c;
		}

		internal void Add (Component c) {
			c.gameObject= this;
			components.Add(c);
		}

		public T GetComponent<T> () where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent (Type type) {
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T> () where T : Component {
			return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		}

		/// <summary>
		/// The components of that type on this object and its active children.
		/// </summary>
		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> found= new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T> (List<T> found) where T : Component {
			if (!active) {
				return;
			}
			foreach (Component c in components) {
				if (c is T) {
					found.Add((T)c);
				}
			}
			foreach (Transform child in transform) {
				child.gameObject.Collect(found);
			}
		}

		/// <summary>
		/// Calls the method of that name, private too, on each script of this object.
		/// </summary>
		public void SendMessage (string methodName, object value= null, SendMessageOptions options= SendMessageOptions.RequireReceiver) {
			bool received= false;
			foreach (Component c in components.ToArray()) {
				MethodInfo m= c is MonoBehaviour ? Engine.Method(c.GetType(), methodName) : null;
				if (m != null) {
					Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
					received= true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
			}
		}
	}
}
