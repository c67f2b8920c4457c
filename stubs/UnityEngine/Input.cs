// Stand-in for the game engine: input, set by the host for each frame (Engine.Step). A held pointer
// is the mouse's left button and, on a phone, the first touch.
namespace UnityEngine {
	public enum KeyCode {
		Escape,
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		static bool held, wasHeld, escape;
		static Vector3 pointer, lastPointer;
		public static bool multiTouchEnabled;

		internal static void Next (bool nowHeld, Vector3 position, bool escapeDown) {
			wasHeld= held;
			held= nowHeld;
			lastPointer= pointer;
			pointer= position;
			escape= escapeDown;
		}

		public static Vector3 mousePosition {
			get { return pointer; }
		}

		/// <summary>
		/// Here every button number gives the one held pointer, unlike Unity, which tracks each
		/// button separately.
		/// </summary>
		public static bool GetMouseButton (int button) {
			return held;
		}

		public static bool GetMouseButtonDown (int button) {
			return held && !wasHeld;
		}

		public static bool GetMouseButtonUp (int button) {
			return !held && wasHeld;
		}

		/// <summary>
		/// Any key reads the escape flag in this stub; Unity checks the key given.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) {
			return escape;
		}

		public static int touchCount {
			get {
				bool phone= Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
				return phone && (held || wasHeld) ? 1 : 0;
			}
		}

		public static Touch GetTouch (int index) {
			Touch t= new Touch();
			t.position= new Vector2(pointer.x, pointer.y);
			if (!wasHeld) {
				t.phase= TouchPhase.Began;
			} else if (!held) {
				t.phase= TouchPhase.Ended;
			} else {
				t.phase= pointer.x != lastPointer.x || pointer.y != lastPointer.y ? TouchPhase.Moved : TouchPhase.Stationary;
			}
			return t;
		}
	}

	public static class Time {
		static double realtime= 0;
		public static float timeScale= 1f;

		/// <summary>
		/// The frame's time times timeScale.
		/// </summary>
		public static float deltaTime { get; private set; }

		public static float realtimeSinceStartup {
			get { return (float)realtime; }
		}

		internal static void Advance (float seconds) {
			realtime+= seconds;
			deltaTime= seconds * timeScale;
		}
	}
}
