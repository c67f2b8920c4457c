// Stand-in for the game engine: components and scripts.
namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Collider collider {
			get { return gameObject.collider; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name= value; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage (string methodName, object value= null, SendMessageOptions options= SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		public bool enabled= true;
	}

	/// <summary>
	/// Awake when added, Start once before its first Update, Update every frame while it is enabled
	/// and its object is active.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Calls the method after that many seconds of game time.
		/// </summary>
		public void Invoke (string methodName, float time) {
			Engine.Invoke(this, methodName, time);
		}
	}
}
