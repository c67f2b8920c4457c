// Stand-in for the game engine: its value types and maths.
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x= x;
			this.y= y;
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3(v.x, v.y, 0f);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x= x;
			this.y= y;
			this.z= z;
		}

		public static Vector3 one {
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Scale (Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		/// <summary>
		/// From a at t 0 to b at t 1.
		/// </summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t= Mathf.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
		public static Quaternion identity {
			get { return new Quaternion(); }
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r= r;
			this.g= g;
			this.b= b;
			this.a= a;
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f, 1f); }
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random {
		static System.Random generator= new System.Random();

		/// <summary>
		/// Seeds the generator, so that a run can be repeated.
		/// </summary>
		public static int seed {
			set { generator= new System.Random(value); }
		}

		/// <summary>
		/// From min to max, max excluded.
		/// </summary>
		public static int Range (int min, int max) {
			return generator.Next(min, max);
		}
	}
}
