// Stand-in for the engine's Java bridge: no Java runs here. Each call is recorded and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public static readonly List<string> calls= new List<string>();
		protected string reference;

		protected AndroidJavaObject () {
		}

		public AndroidJavaObject (string className, params object[] args) {
			reference= className;
			Record("new " + className + "(" + string.Join(", ", args) + ")");
		}

		/// <summary>
		/// GetStatic reads no Java field here, unlike Unity; it returns an object named after the
		/// field, so T must accept an AndroidJavaObject.
		/// </summary>
		public T GetStatic<T> (string fieldName) {
			Record(reference + "." + fieldName);
			AndroidJavaObject field= new AndroidJavaObject();
			field.reference= reference + "." + fieldName;
			return (T)(object)field;
		}

		public void Call (string methodName, params object[] args) {
			Record(reference + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public override string ToString () {
			return reference;
		}

		public void Dispose () {
		}

		static void Record (string call) {
			calls.Add(call);
			Console.WriteLine("[java " + call + "]");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) {
			reference= className;
		}
	}
}
