using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part at run time: frames of 1/30 s, with input from typed commands.
/// </summary>
public static class Host {
	public const float frameTime= 1f / 30f;
	private static bool held= false;
	private static Vector3 pointer;

	/// <summary>
	/// Registers the scenes, sets the platform, the language and the seed, and loads the scene.
	/// </summary>
	public static void Start (string[] args) {
		int scene= 0;
		bool general= false;
		Application.platform= RuntimePlatform.WindowsPlayer;
		Application.systemLanguage= SystemLanguage.English;
		for (int i= 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--manager": general= true; break;
			case "--android": Application.platform= RuntimePlatform.Android; break;
			case "--lang": Application.systemLanguage= args[++i] == "es" ? SystemLanguage.Spanish : SystemLanguage.English; break;
			case "--seed": UnityEngine.Random.seed= int.Parse(args[++i]); break;
			default: scene= int.Parse(args[i]); break;
			}
		}
		Scenes.Register(general);
		Engine.hasQuit= false;
		held= false;
		Application.LoadLevel(scene);
		Step();
	}

	public static void Step (bool escape= false) {
		Engine.Step(frameTime, held, pointer, escape);
	}

	/// <summary>
	/// tap NAME, press NAME, release NAME, key escape, wait SECONDS, show.
	/// </summary>
	public static void Run (string line) {
		string[] words= line.Trim().Split(' ', 2);
		string arg= words.Length > 1 ? words[1].Trim() : "";
		float seconds;
		switch (words[0]) {
		case "tap":
			if (Point(arg)) {
				held= true;
				Step();
				held= false;
				Step();
			}
			break;
		case "press":
		case "release":
			if (Point(arg)) {
				held= words[0] == "press";
				Step();
			}
			break;
		case "key":
			if (arg == "escape") {
				Step(true);
			} else {
				Console.WriteLine("error: no key " + arg);
			}
			break;
		case "wait":
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				Console.WriteLine("error: wait takes seconds, not " + arg);
			}
			for (int i= (int)Math.Round(seconds / frameTime); i > 0; i--) {
				Step();
			}
			break;
		case "show":
			foreach (GameObject go in Engine.Objects) {
				if (go.transform.parent == null) {
					Show(go.transform, "");
				}
			}
			break;
		case "":
			break;
		default:
			Console.WriteLine("error: unknown command " + words[0]);
			break;
		}
	}

	/// <summary>
	/// Moves the pointer to the screen point of the live object of that name.
	/// </summary>
	private static bool Point (string name) {
		GameObject go= GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("error: no object " + name);
			return false;
		}
		pointer= Camera.main.WorldToScreenPoint(go.transform.position);
		return true;
	}

	private static void Show (Transform t, string indent) {
		if (!t.gameObject.activeSelf) {
			return;
		}
		Vector3 p= t.position;
		StringBuilder line= new StringBuilder(indent + t.name);
		line.AppendFormat(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#}, {2:0.#})", p.x, p.y, p.z);
		foreach (Component c in t.gameObject.GetComponents<Component>()) {
			string state= Describe(c);
			if (state != null) {
				line.Append(" " + state);
			}
		}
		Console.WriteLine(line);
		foreach (Transform child in t) {
			Show(child, indent + "  ");
		}
	}

	/// <summary>
	/// A sprite's element, an animation's clip and frame, a playing sound, a script's name.
	/// </summary>
	private static string Describe (Component c) {
		exSprite sprite= c as exSprite;
		exSpriteAnimation anim= c as exSpriteAnimation;
		AudioSource source= c as AudioSource;
		string state= null;
		if (sprite != null) {
			state= "sprite " + sprite.GetCurrentElement().name;
			if (sprite.color.a < 1f) {
				state+= " alpha " + sprite.color.a.ToString("0.00", CultureInfo.InvariantCulture);
			}
		} else if (anim != null) {
			state= anim.GetCurrentAnimation().name + " " + anim.frame;
		} else if (source != null) {
			return source.isPlaying ? "playing " + (source.clip != null ? source.clip.name : "") : null;
		} else if (c is MonoBehaviour) {
			state= c.GetType().Name;
		}
		return state != null && !((Behaviour)c).enabled ? state + " disabled" : state;
	}
}
