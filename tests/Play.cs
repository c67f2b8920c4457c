using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One engine a process, and the scripts keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that example/ builds, through its commands, from a fresh start each time.
/// </summary>
static class Play {
	static StringWriter output;

	/// <summary>
	/// The scripts' static state as a new process has it, then the start with these arguments.
	/// </summary>
	public static void Start (params string[] args) {
		typeof(OnStart).GetField("isStartUp", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		Difficulty.difficulty= 0;
		Manager.mode= Manager.RunningMode.Waiting;
		com_public.setTimeOne();
		com_public.setGameResume();
		output= new StringWriter();
		Console.SetOut(output);
		Host.Start(args);
	}

	/// <summary>
	/// A game scene from its start to its first question.
	/// </summary>
	public static void Game (params string[] args) {
		Start(args.Concat(new[] { "--seed", "1" }).ToArray());
		Until(() => Manager.mode == Manager.RunningMode.Running);
	}

	/// <summary>
	/// What the commands print.
	/// </summary>
	public static string Run (params string[] commands) {
		int from= output.GetStringBuilder().Length;
		foreach (string c in commands) {
			Host.Run(c);
		}
		return output.ToString().Substring(from);
	}

	public static string Output {
		get { return output.ToString(); }
	}

	public static void Until (Func<bool> condition, float seconds= 30f) {
		for (float t= 0f; !condition(); t+= Host.frameTime) {
			Assert.True(t < seconds, "not within " + seconds + " s");
			Host.Step();
		}
	}

	public static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	public static T Get<T> (string name) where T : Component {
		return Find(name).GetComponent<T>();
	}

	static int Value (exSpriteAnimation one, exSpriteAnimation two) {
		if (!one.gameObject.activeSelf) {
			return -1;
		}
		return two != null && two.gameObject.activeSelf ? one.frame * 10 + two.frame : one.frame;
	}

	/// <summary>
	/// The letter that the monkey asked for last, or the number.
	/// </summary>
	public static int Asked (string kind) {
		MonkeyAct m= Get<MonkeyAct>("Monkey");
		return kind == "Apple" ? m.alphabet.frame : Value(m.num1, m.num2);
	}

	/// <summary>
	/// What a fruit shows, -1 for none.
	/// </summary>
	public static int Shown (string name) {
		GameObject fruit= Find(name);
		if (fruit == null) {
			return -1;
		}
		AppleAct apple= fruit.GetComponent<AppleAct>();
		OrangeAct orange= fruit.GetComponent<OrangeAct>();
		return apple != null ? Value(apple.alphabet, null) : Value(orange.num1, orange.num2);
	}

	public static string[] Labelled (string kind) {
		return Enumerable.Range(0, 6).Select(i => kind + i).Where(n => Shown(n) >= 0).ToArray();
	}

	public static string Right (string kind) {
		return Labelled(kind).First(n => Shown(n) == Asked(kind));
	}

	/// <summary>
	/// Taps the right or a wrong fruit, then waits for the next question or the score screen.
	/// </summary>
	public static void Answer (string kind, bool right) {
		Run("tap " + (right ? Right(kind) : Labelled(kind).First(n => Shown(n) != Asked(kind))));
		Until(() => Manager.mode == Manager.RunningMode.Running || Manager.mode == Manager.RunningMode.LevelComplete);
	}

	/// <summary>
	/// An apple game to its end, the first rounds answered right and the others wrong; then the
	/// score screen's word, stars and shown digits.
	/// </summary>
	public static string AppleGame (int right) {
		for (int round= 0; Manager.mode != Manager.RunningMode.LevelComplete; round++) {
			Answer("Apple", round < right);
		}
		Run("wait 3");
		return Score();
	}

	public static string Score () {
		com_score_main score= Get<com_score_main>("com_score(Clone)");
		string digits= "";
		foreach (GameObject n in score.scoreNNN) {
			exSprite sprite= n.GetComponent<exSprite>();
			digits+= sprite.enabled ? sprite.GetCurrentElement().name.Substring("com_score_num_".Length) : "";
		}
		int stars= Engine.Objects.Count(go => go.name == "StarAnim(Clone)");
		return score.scoreWord.GetComponent<exSprite>().GetCurrentElement().name + " " + stars + " " + digits;
	}
}
