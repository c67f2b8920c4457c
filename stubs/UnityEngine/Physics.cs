// Stand-in for the game engine: an orthographic camera (one world unit a screen pixel, looking
// along +z) and box colliders hit by rays along +z.
using System;

namespace UnityEngine {
	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin= origin;
			this.direction= direction;
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public class Camera : Behaviour {
		/// <summary>
		/// The scene's first live camera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera c= go.GetComponent<Camera>();
					if (c && c.enabled && go.activeInHierarchy) {
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera {
			get { return main; }
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			Vector3 c= transform.position;
			return new Vector3(c.x + position.x - Screen.width / 2f, c.y + position.y - Screen.height / 2f, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 c= transform.position;
			return new Vector3(position.x - c.x + Screen.width / 2f, position.y - c.y + Screen.height / 2f, position.z - c.z);
		}

		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
		}
	}

	public class Collider : Component {
		/// <summary>
		/// Hits when the object is active and the ray passes through its box, centred on the
		/// object, within the distance.
		/// </summary>
		public bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo= new RaycastHit();
			Vector3 centre= transform.position;
			Vector3 size= Vector3.Scale(((BoxCollider)this).size, transform.worldScale);
			float depth= centre.z - ray.origin.z;
			if (!gameObject.activeInHierarchy || depth < 0f || depth > distance
				|| Math.Abs(ray.origin.x - centre.x) > Math.Abs(size.x) / 2f
				|| Math.Abs(ray.origin.y - centre.y) > Math.Abs(size.y) / 2f) {
				return false;
			}
			hitInfo.transform= transform;
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size= Vector3.one;
	}

	public static class Physics {
		/// <summary>
		/// The nearest hit of all the scene's colliders.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo= new RaycastHit();
			foreach (GameObject go in Engine.objects) {
				RaycastHit hit;
				Collider c= go.collider;
				if (c && c.Raycast(ray, out hit, distance)
					&& (hitInfo.transform == null || hit.transform.position.z < hitInfo.transform.position.z)) {
					hitInfo= hit;
				}
			}
			return hitInfo.transform != null;
		}
	}
}
