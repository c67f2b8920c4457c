// Stand-in for the game engine: the application, the screen and the resources. The host sets the
// platform and the language, and puts the resources in.
using System;

namespace UnityEngine {
	public enum RuntimePlatform {
		WindowsPlayer,
		WindowsEditor,
		OSXEditor,
		Android,
		IPhonePlayer,
	}

	public enum SystemLanguage {
		English,
		Spanish,
	}

	public static class Application {
		public static RuntimePlatform platform= RuntimePlatform.WindowsPlayer;
		public static SystemLanguage systemLanguage= SystemLanguage.English;
		public static int targetFrameRate;

		/// <summary>
		/// At the end of the frame the scene is replaced by the host's scene of that index.
		/// </summary>
		public static void LoadLevel (int index) {
			Engine.levelToLoad= index;
		}

		public static void Quit () {
			Console.WriteLine("[quit]");
			Engine.hasQuit= true;
		}
	}

	public static class Screen {
		public static int width {
			get { return 1024; }
		}

		public static int height {
			get { return 768; }
		}
	}

	public static class Resources {
		/// <summary>
		/// What the host put under that path, or null.
		/// </summary>
		public static Object Load (string path, Type systemTypeInstance) {
			Object found;
			return Engine.resources.TryGetValue(path, out found) && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}
	}
}
