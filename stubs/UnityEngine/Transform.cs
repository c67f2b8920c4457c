// Stand-in for the game engine: position, scale and the parent tree, without rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children= new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale= Vector3.one;

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world= position;
				if (!ReferenceEquals(parentTransform, null)) {
					parentTransform.children.Remove(this);
				}
				parentTransform= value;
				if (!ReferenceEquals(value, null)) {
					value.children.Add(this);
				}
				position= world;
			}
		}

		internal Vector3 worldScale {
			get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.worldScale, localScale); }
		}

		/// <summary>
		/// The parent's world position plus the parent's world scale times localPosition.
		/// </summary>
		public Vector3 position {
			get {
				if (ReferenceEquals(parentTransform, null)) {
					return localPosition;
				}
				return parentTransform.position + Vector3.Scale(parentTransform.worldScale, localPosition);
			}
			set {
				if (ReferenceEquals(parentTransform, null)) {
					localPosition= value;
				} else {
					Vector3 d= value - parentTransform.position, s= parentTransform.worldScale;
					localPosition= new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
				}
			}
		}

		public Quaternion rotation {
			get { return Quaternion.identity; }
		}

		public Transform GetChild (int index) {
			return children[index];
		}

		public Transform FindChild (string name) {
			return children.Find(c => c.name == name);
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray().GetEnumerator();
		}
	}
}
