/*
 * Builds every scene and prefab in code when Register is called: it hands the engine a builder for
 * each scene index, plus prefabs and clips keyed by resource name. Each builder creates
 * GameObjects through Make and attaches the game's scripts. It fills their fields either directly
 * or through Wire, which copies an anonymous object's properties into public fields of the same
 * names by reflection. All sprites come from two shared atlases looked up by element name. All
 * letter and digit animations hold the same two Clip objects. Register only passes the scene
 * builders to Engine.AddScene as callbacks and never runs them itself.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part at load time: the scenes and prefabs, built in code from the game's scripts,
/// and the clips in Resources. Art is blank: sprites are named atlas elements with no image.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Sprite finds elements here by name, so these names must match the strings that Buttons,
	/// Labels, Part and HomeButton build, such as "apples_en" from "Apples" and "en" or
	/// "apple_pressed" from "Apple" and "Pressed".
	/// </summary>
	private static readonly exAtlas art= new exAtlas("logo", "pause", "home_normal", "home_pressed",
		"apples_en", "oranges_en", "mixed_en", "difficulty_en", "easy_en", "normal_en", "hard_en",
		"apples_es", "oranges_es", "mixed_es", "difficulty_es", "easy_es", "normal_es", "hard_es",
		"apple_small", "apple_normal", "apple_pressed", "orange_small", "orange_normal", "orange_pressed");
	/// <summary>
	/// Besides feeding the score view's parts, this atlas is handed whole to com_score_main as its
	/// text field.
	/// </summary>
	private static readonly exAtlas scoreArt= new exAtlas("com_score_word_0", "com_score_word_1",
		"com_score_word_2", "com_score_word_3", "com_score_num_0", "com_score_num_1", "com_score_num_2",
		"com_score_num_3", "com_score_num_4", "com_score_num_5", "com_score_num_6", "com_score_num_7",
		"com_score_num_8", "com_score_num_9", "com_score_black", "com_score_bg", "com_score_btn01_normal",
		"com_score_btn01_pressed", "com_score_btn02", "com_score_slot", "com_score_star", "com_score_star_anim");
	/// <summary>
	/// This one instance is shared by every letter animation, the monkey's Alphabet and each
	/// apple's label; digits below is shared the same way by the monkey, clock, record board and
	/// oranges.
	/// </summary>
	private static readonly exSpriteAnimation.Clip letters= new exSpriteAnimation.Clip("Letters", 26);
	private static readonly exSpriteAnimation.Clip digits= new exSpriteAnimation.Clip("Digits", 10);

	/// <summary>
	/// Scene 0 the title, 1 to 3 apples, oranges and both, with their own managers or, general
	/// set, with Manager in sceneMode 0 to 2.
	/// </summary>
	public static void Register (bool general) {
		Engine.AddScene(0, Title);
		// Scenes 1 to 3 map to kind 0 to 2. Kind is copied into a local declared inside the loop
		// so each lambda captures its own value; the loop variable i is one variable for the whole
		// loop, and capturing it would give every scene 4 and so kind 3, past the end of the
		// managers array.
		for (int i= 1; i <= 3; i++) {
			int kind= i - 1;
			Engine.AddScene(i, () => Game(kind, general));
		}
		// The pause and score views are built once for each Register call, at this point, not on
		// each scene load.
		Engine.AddResource("com_pause", PauseView());
		Engine.AddResource("com_score", ScoreView());
		Engine.AddResource("sound/U_069", new AudioClip("U_069", 0.5f));
		Engine.AddResource("sound/U_070", new AudioClip("U_070", 1f));
	}

	private static void Title () {
		// The splash is the only part placed at z -10. Both language rows are built under Lang and
		// the menu receives both; nothing here hides either row.
		MainCamera();
		GameObject splash= Make("Splash", null, 0f, 0f, -10f);
		splash.AddComponent<OnStart>();
		Sprite(Make("Logo", splash.transform, 0f, 0f), art, "logo");
		Make("Quit", null, 0f, 0f).AddComponent<Quit>();
		Make("Register", null, 0f, 0f).AddComponent<RegisterCheck>();
		GameObject lang= Make("Lang", null, 0f, 0f);
		lang.AddComponent<AppLanguage>();
		BeginningButton menu= Make("Menu", null, 0f, 0f).AddComponent<BeginningButton>();
		menu.buttonCollider= Buttons(lang.transform, "en");
		menu.buttonCollider_es= Buttons(lang.transform, "es");
		// The clip window sits at (300, -100), the Difficulty button's spot (-300 + 200 * 3 = 300,
		// y -100), one unit nearer at z -1.
		menu.clip= Make("Clip", menu.transform, 300f, -100f, -1f).AddComponent<exSoftClip>();
		menu.difficulty= Labels("en");
		menu.difficulty_es= Labels("es");
		menu.btnSound= Source(menu.gameObject, "button", 0.3f);
	}

	private static BoxCollider[] Buttons (Transform lang, string code) {
		// The row's group is named by the language code, "en" or "es", which is the name the tests
		// look up.
		Transform group= Make(code, lang, 0f, 0f).transform;
		string[] names= { "Apples", "Oranges", "Mixed", "Difficulty" };
		BoxCollider[] colliders= new BoxCollider[4];
		for (int i= 0; i < 4; i++) {
			// With x = -300 + 200i, Apples, Oranges, Mixed and Difficulty land at -300, -100, 100
			// and 300, all at y -100. The collider array keeps the order of the names.
			GameObject b= Make(names[i], group, -300f + 200f * i, -100f);
			Sprite(b, art, names[i].ToLower() + "_" + code);
			colliders[i]= Box(b, 160f, 120f);
		}
		return colliders;
	}

	private static GameObject[] Labels (string code) {
		string[] names= { "Easy", "Normal", "Hard" };
		// The labels get no parent and become prefabs through Engine.Prefab; copies of them appear
		// under names such as "Easy(Clone)".
		return Array.ConvertAll(names, n => Engine.Prefab(Sprite(new GameObject(n), art, n.ToLower() + "_" + code).gameObject));
	}

	/// <summary>
	/// kind 0 apples, 1 oranges, 2 both.
	/// </summary>
	private static void Game (int kind, bool general) {
		// Every part is built before the manager script is added at the end, so Wire can hand it
		// the monkey, clock, record, sound and fruit in one pass.
		MainCamera();
		GameObject manager= Make("Manager", null, 0f, 0f);
		MonkeyAct monkey= Make("Monkey", null, 0f, -300f).AddComponent<MonkeyAct>();
		monkey.manager= manager;
		// The monkey's five clips are new objects for each scene, unlike the shared letters and
		// digits.
		monkey.animCtrl= Anim(monkey.gameObject, new exSpriteAnimation.Clip("MonkeyMove", 4),
			new exSpriteAnimation.Clip("MonkeyTurn", 3), new exSpriteAnimation.Clip("MonkeyCatch", 4),
			new exSpriteAnimation.Clip("MonkeySuccess", 4), new exSpriteAnimation.Clip("MonkeyFail", 4));
		monkey.wantBlock= Make("WantBlock", monkey.transform, 0f, 140f);
		// Hiding the want block also hides its Alphabet, Num1 and Num2 children, which are built
		// under it below.
		monkey.wantBlock.SetActive(false);
		monkey.alphabet= Anim(Make("Alphabet", monkey.wantBlock.transform, 0f, 0f), letters);
		monkey.num1= Anim(Make("Num1", monkey.wantBlock.transform, 0f, 0f), digits);
		monkey.num2= Anim(Make("Num2", monkey.wantBlock.transform, 0f, 0f), digits);
		Clock clock= Make("Clock", null, -400f, 320f).AddComponent<Clock>();
		clock.num= Anim(clock.gameObject, digits);
		RecordBoard record= Make("Record", null, 400f, 320f).AddComponent<RecordBoard>();
		// The record's two digits sit at x -20 and 20. The array keeps that left-to-right order,
		// which the tests read as the score's frames.
		record.score= new exSpriteAnimation[] { Anim(Make("Digit0", record.transform, -20f, 0f), digits),
			Anim(Make("Digit1", record.transform, 20f, 0f), digits) };
		SoundControl sound= Make("Sound", null, 0f, 0f).AddComponent<SoundControl>();
		// Music is added before the success and fail sources, so it is the first AudioSource on
		// Sound.
		Source(sound.gameObject, "music", 60f).loop= true;
		sound.success= Source(sound.gameObject, "success", 1f);
		sound.fail= Source(sound.gameObject, "fail", 1f);
		// There are 26 letter sources, alphabet_0 to alphabet_25, and 31 number sources, number_0
		// to number_30, indexed by that number.
		sound.alphabetSound= new AudioSource[26];
		for (int i= 0; i < 26; i++) {
			sound.alphabetSound[i]= Source(sound.gameObject, "alphabet_" + i, 1f);
		}
		sound.numberSound= new AudioSource[31];
		for (int i= 0; i < 31; i++) {
			sound.numberSound[i]= Source(sound.gameObject, "number_" + i, 1f);
		}
		Transform tree= Make("Tree", null, 0f, 0f).transform;
		// Kind 1 gets no apples and kind 0 no oranges, as empty arrays rather than null. In mixed
		// scenes apples sit at y 220 and oranges at 60; alone, either kind sits at 150.
		AppleAct[] apples= kind == 1 ? new AppleAct[0] : Fruits<AppleAct>("Apple", tree, kind == 2 ? 220f : 150f, manager, sound);
		OrangeAct[] oranges= kind == 0 ? new OrangeAct[0] : Fruits<OrangeAct>("Orange", tree, kind == 2 ? 60f : 150f, manager, sound);
		// Without general, kind picks the script: 0 ManagerApple, 1 ManagerOrange, 2
		// ManagerAppleAndOrange. AddComponent by name returns a plain Component, and Wire sets
		// only fields that script actually has, so sceneMode, for one, is dropped where no such
		// field exists.
		string[] managers= { "ManagerApple", "ManagerOrange", "ManagerAppleAndOrange" };
		Wire(manager.AddComponent(general ? "Manager" : managers[kind]), new { sceneMode= kind,
			monkeyCtrl= monkey, clockCtrl= clock, recordCtrl= record, soundCtrl= sound, apples, oranges });
	}

	/// <summary>
	/// Six fruits side by side, within the monkey's reach; each starts small, and its label shows
	/// once it is asked.
	/// </summary>
	private static T[] Fruits<T> (string kind, Transform tree, float y, GameObject manager, SoundControl sound) where T : Component {
		T[] fruits= new T[6];
		for (int i= 0; i < 6; i++) {
			// With x = -300 + 120i the six fruits run from -300 to 300, and odd ones sit 40
			// higher: at y 150 they alternate 150 and 190.
			GameObject fruit= Make(kind + i, tree, -300f + 120f * i, y + 40f * (i % 2));
			// Only the small part starts active, and only the normal and pressed parts get
			// colliders (see Part).
			fruits[i]= Wire(fruit.AddComponent<T>(), new { gameManager= manager, soundCtrl= sound,
				small= Part(fruit, "Small", kind, true), normal= Part(fruit, "Normal", kind, false),
				pressed= Part(fruit, "Pressed", kind, false) });
			// Apples get one letter label and oranges two digit labels. Each is stored in the
			// field named after the lowered label (alphabet, num1, num2); where T lacks that
			// field, Set skips it silently. Labels start hidden at z -0.1.
			foreach (string label in kind == "Apple" ? new string[] { "Alphabet" } : new string[] { "Num1", "Num2" }) {
				GameObject l= Make(label, fruit.transform, 0f, 0f, -0.1f);
				l.SetActive(false);
				Set(fruits[i], label.ToLower(), Anim(l, label == "Alphabet" ? letters : digits));
			}
		}
		return fruits;
	}

	private static GameObject Part (GameObject fruit, string name, string kind, bool active) {
		GameObject part= Make(name, fruit.transform, 0f, 0f);
		// This builds names such as "orange" + "_" + "normal" = "orange_normal".
		Sprite(part, art, kind.ToLower() + "_" + name.ToLower());
		if (!active) {
			// Only the inactive parts get a 100 by 100 box, so the small part, the one shown at
			// first, has no collider.
			Box(part, 100f, 100f);
		}
		part.SetActive(active);
		return part;
	}

	/// <summary>
	/// The pause view: a Home button that works while the game is paused.
	/// </summary>
	private static GameObject PauseView () {
		GameObject view= Sprite(new GameObject("com_pause"), art, "pause").gameObject;
		// Engine.Prefab is called only after this Home child is attached under the pause sprite.
		HomeButton("Home", view.transform, art, "home").isPause= false;
		return Engine.Prefab(view);
	}

	/// <summary>
	/// The score screen: com_score_main and the parts that it places, Btn01 going home.
	/// </summary>
	private static GameObject ScoreView () {
		GameObject view= new GameObject("com_score");
		com_score_main main= view.AddComponent<com_score_main>();
		// Each part is a child at the view's origin showing one scoreArt element; the word and
		// number parts start on their _0 elements.
		Func<string, string, GameObject> part= (name, element) => Sprite(Make(name, view.transform, 0f, 0f), scoreArt, element).gameObject;
		main.text= scoreArt;
		main.scoreBlack= part("Black", "com_score_black");
		main.scoreBg= part("Bg", "com_score_bg");
		main.scoreWord= part("Word", "com_score_word_0");
		// These fill existing arrays by index, so com_score_main must already hold a scoreNNN of
		// at least 5 and a scoreStar of at least 3.
		for (int i= 0; i < 5; i++) {
			main.scoreNNN[i]= part("Num" + i, "com_score_num_0");
		}
		main.scoreBtn01= HomeButton("Btn01", view.transform, scoreArt, "com_score_btn01").gameObject;
		main.scoreBtn02= part("Btn02", "com_score_btn02");
		for (int i= 0; i < 3; i++) {
			main.scoreStar[i]= part("Slot" + i, "com_score_slot");
		}
		// Star and StarAnim are separate prefabs, not children of the view; copies appear as
		// "Star(Clone)" and "StarAnim(Clone)".
		main.com_star= Engine.Prefab(Sprite(new GameObject("Star"), scoreArt, "com_score_star").gameObject);
		main.com_star_anim= Engine.Prefab(Sprite(new GameObject("StarAnim"), scoreArt, "com_score_star_anim").gameObject);
		return Engine.Prefab(view);
	}

	private static ButtonClick HomeButton (string name, Transform parent, exAtlas atlas, string element) {
		// The button sits at y -100 under its parent. Its Normal and Pressed children both get the
		// same 160 by 80 box, and the atlas must hold element + "_normal" and element +
		// "_pressed", such as "home_normal" or "com_score_btn01_pressed".
		GameObject b= Make(name, parent, 0f, -100f);
		Box(Sprite(Make("Normal", b.transform, 0f, 0f), atlas, element + "_normal").gameObject, 160f, 80f);
		Box(Sprite(Make("Pressed", b.transform, 0f, 0f), atlas, element + "_pressed").gameObject, 160f, 80f);
		b.AddComponent<HomeButton>();
		return b.AddComponent<ButtonClick>();
	}

	private static void MainCamera () {
		// Title and Game each create their own camera at z -100.
		Make("Main Camera", null, 0f, 0f, -100f).AddComponent<Camera>();
	}

	private static GameObject Make (string name, Transform parent, float x, float y, float z= 0f) {
		GameObject go= new GameObject(name);
		// Parenting comes before the position is set, so x, y and z are local to the parent; for a
		// root object they equal the world position.
		go.transform.parent= parent;
		go.transform.localPosition= new Vector3(x, y, z);
		return go;
	}

	private static exSprite Sprite (GameObject go, exAtlas atlas, string element) {
		exSprite sprite= go.AddComponent<exSprite>();
		sprite.SetSprite(atlas, atlas.GetIndexByName(element));
		return sprite;
	}

	private static BoxCollider Box (GameObject go, float width, float height) {
		BoxCollider box= go.AddComponent<BoxCollider>();
		box.size= new Vector3(width, height, 1f);
		return box;
	}

	private static exSpriteAnimation Anim (GameObject go, params exSpriteAnimation.Clip[] clips) {
		exSpriteAnimation anim= go.AddComponent<exSpriteAnimation>();
		// The array is stored as passed, so Clip instances passed in are shared with every other
		// animation given them.
		anim.clips= clips;
		return anim;
	}

	private static AudioSource Source (GameObject go, string clip, float length) {
		// Each call adds another AudioSource to the object with a new clip of that name and
		// length; only the clip is set.
		AudioSource source= go.AddComponent<AudioSource>();
		source.clip= new AudioClip(clip, length);
		return source;
	}

	/// <summary>
	/// Sets the script's public fields named like the values' properties, as a scene file does;
	/// the script's other fields keep their values.
	/// </summary>
	private static T Wire<T> (T script, object values) where T : Component {
		// This reads the public instance properties of the passed object, such as an anonymous
		// type's apples and oranges, and sends each through Set.
		foreach (PropertyInfo p in values.GetType().GetProperties()) {
			Set(script, p.Name, p.GetValue(values));
		}
		return script;
	}

	private static void Set (Component script, string field, object value) {
		// GetField with only a name finds public fields, including inherited ones; with no match
		// the script is left as it was, and a value of the wrong type makes SetValue throw.
		FieldInfo f= script.GetType().GetField(field);
		if (f != null) {
			f.SetValue(script, value);
		}
	}
}
