// Stand-in for the game engine, which can't be had here: its base object. A destroyed object
// equals null and is false, as the scripts expect.
namespace UnityEngine {
	public class Object {
		static int lastID= 0;
		readonly int id= ++lastID;
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName= value; }
		}

		public int GetInstanceID () {
			return id;
		}

		static bool IsAlive (Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool (Object o) {
			return IsAlive(o);
		}

		public static bool operator == (Object a, Object b) {
			if (!IsAlive(a) || !IsAlive(b)) {
				return !IsAlive(a) && !IsAlive(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode () {
			return id;
		}

		/// <summary>
		/// Only GameObjects can be copied in this stub; Unity's Instantiate also clones components,
		/// where this cast throws.
		/// </summary>
		public static Object Instantiate (Object original) {
			return Engine.Copy((GameObject)original);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy= Engine.Copy((GameObject)original);
			copy.transform.position= position;
			return copy;
		}

		public static void Destroy (Object obj, float t= 0f) {
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).keep= true;
		}
	}
}
