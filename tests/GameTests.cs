/*
 * Drives the game headless through the Play helper. Each test starts the title or loads a game
 * scene, then feeds scripted taps, key presses and waits. It then checks scene objects, script
 * fields and the printed markers such as "[scene N]", "[sound name]" and "[java ...]". Many checks
 * read statics (Manager.mode, Difficulty.difficulty, Time.timeScale), so every test first calls
 * Play.Start or Play.Game.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TitleTests {
	[Fact]
	public void SplashFadesOnFirstLoadOnlyAndLanguagePicksTheButtons () {
		// At 0.7 s the logo is mid-fade, with alpha strictly between 0.1 and 0.9, and by 1.1 s it
		// is gone. Coming back through escape and Home must not show the splash again, and a
		// Spanish start builds no English row.
		Play.Start();
		Play.Run("wait 0.7");
		float alpha= Play.Get<exSprite>("Logo").color.a;
		Assert.InRange(alpha, 0.1f, 0.9f);
		Play.Run("wait 0.4");
		Assert.Null(Play.Find("Logo"));
		Assert.True(Play.Find("en").activeSelf);
		Assert.Null(Play.Find("es"));
		Assert.NotNull(Play.Find("Easy(Clone)"));
		Play.Run("tap Apples", "key escape", "tap Home", "wait 0.1");
		Assert.Null(Play.Find("Logo"));

		Play.Start("--lang", "es");
		Assert.Null(Play.Find("en"));
		Assert.Contains("[scene 3]", Play.Run("tap Mixed", "wait 0.1"));
	}

	[Fact]
	public void DifficultyRollsToNormalHardEasy () {
		Play.Start();
		string[] labels= { "Normal", "Hard", "Easy" };
		// A tap leaves the difficulty unchanged while both old and new labels sit in Clip. After
		// 0.5 s one label remains at y -100 and the difficulty has stepped to (i + 1) % 3, so 0
		// goes to 1, 2, then 0.
		for (int i= 0; i < 3; i++) {
			int before= Difficulty.difficulty;
			Play.Run("tap Difficulty");
			Assert.Equal(before, Difficulty.difficulty);
			Assert.Equal(2, Play.Find("Clip").transform.Cast<Transform>().Count());
			Play.Run("wait 0.5");
			Assert.Equal((i + 1) % 3, Difficulty.difficulty);
			Transform label= Assert.Single(Play.Find("Clip").transform.Cast<Transform>());
			Assert.Equal(labels[i] + "(Clone)", label.name);
			Assert.Equal(-100f, label.position.y);
		}
		// At 21 frames a second the old label arrives a frame before the new one.
		Play.Run("tap Difficulty");
		// The 21 steps of 1/21 s add up to one second, past the 0.5 s roll, with no pointer held;
		// the roll must still end on Normal, difficulty 1.
		for (int i= 0; i < 21; i++) {
			Engine.Step(1f / 21f, false, new Vector3(0f, 0f, 0f), false);
		}
		Assert.Equal(1, Difficulty.difficulty);
		Assert.Equal("Normal(Clone)", Assert.Single(Play.Find("Clip").transform.Cast<Transform>()).name);
	}

	[Fact]
	public void ApplesLoadsTheAppleGame () {
		Play.Start();
		Assert.Contains("[scene 1]", Play.Run("tap Apples", "wait 0.1"));
		Assert.NotNull(Play.Get<ManagerApple>("Manager"));
	}

	[Fact]
	public void EscapeQuits () {
		Play.Start();
		Assert.Contains("[quit]", Play.Run("key escape"));
		Assert.True(Engine.hasQuit);
	}

	[Fact]
	public void RegistersWithTheServiceOnAndroidOnly () {
		// Only an Android start makes the bridge call; a plain start prints no "[java" marker at
		// all.
		Play.Start("--android");
		Assert.Contains("[java com.talrito.registerlib.Pelrolia_ServiceConnect.ConnectionFromService(com.unity3d.player.UnityPlayer.currentActivity)]", Play.Output);
		Play.Start();
		Assert.DoesNotContain("[java", Play.Output);
	}
}

public class GameTests {
	static int Fallen (string[] fruits) {
		// A fruit counts as fallen when it no longer exists or sits at z -5.
		return fruits.Count(n => Play.Find(n) == null || Play.Find(n).transform.position.z == -5f);
	}

	[Fact]
	public void RightAppleIsCaught () {
		Play.Game("1");
		string apple= Play.Right("Apple");
		float x= Play.Find(apple).transform.position.x;
		// After the catch the monkey stands exactly 80 from the apple's x, and the record's two
		// digits read 0 and 2.
		Play.Run("tap " + apple);
		MonkeyAct monkey= Play.Get<MonkeyAct>("Monkey");
		Assert.Equal("MonkeyCatch", monkey.animCtrl.GetCurrentAnimation().name);
		Play.Until(() => Manager.mode == Manager.RunningMode.Running);
		Assert.Equal(80f, System.Math.Abs(monkey.transform.position.x - x));
		Assert.Contains("[sound success]", Play.Output);
		Assert.Equal(new[] { 0, 2 }, Play.Get<RecordBoard>("Record").score.Select(s => s.frame));
	}

	[Fact]
	public void WrongAppleDropsAllThreeWithTheFailSound () {
		Play.Game("1");
		string[] apples= Play.Labelled("Apple");
		// A tap on any labelled apple whose shown value differs from the asked one must drop all
		// three within 0.5 s, with one fail sound and no success sound.
		Play.Run("tap " + apples.First(n => Play.Shown(n) != Play.Asked("Apple")), "wait 0.5");
		Assert.Equal(3, Fallen(apples));
		Play.Until(() => Manager.mode == Manager.RunningMode.Running);
		Assert.Single(Regex.Matches(Play.Output, @"\[sound fail\]"));
		Assert.DoesNotContain("[sound success]", Play.Output);
	}

	[Fact]
	public void TimeoutDropsTheApples () {
		Play.Game("1");
		string[] apples= Play.Labelled("Apple");
		// Nothing has fallen at 7.9 s and all three have by 8.1 s, which pins the round's time
		// limit between them.
		Play.Run("wait 7.9");
		Assert.Equal(0, Fallen(apples));
		Play.Run("wait 0.2");
		Assert.Equal(3, Fallen(apples));
		Assert.Equal("MonkeyFail", Play.Get<MonkeyAct>("Monkey").animCtrl.GetCurrentAnimation().name);
	}

	[Theory]
	[InlineData("Apple", "1")]
	[InlineData("Orange", "2")]
	[InlineData("Apple", "3")]
	[InlineData("Apple", "1 --manager")]
	public void TimeoutAfterARightAnswerPlaysTheFailSound (string kind, string scene) {
		// Splitting the string lets one case carry an extra flag, as in "1 --manager". The output
		// is measured only from after the right answer, so the one fail sound must come from the
		// following timeout drop.
		Play.Game(scene.Split(' '));
		Play.Answer(kind, true);
		int from= Play.Output.Length;
		Play.Until(() => Manager.mode == Manager.RunningMode.Dropping);
		Play.Until(() => Manager.mode != Manager.RunningMode.Dropping);
		Assert.Single(Regex.Matches(Play.Output.Substring(from), @"\[sound fail\]"));
	}

	[Fact]
	public void TwoDigitOrangeShowsAndIsCaught () {
		Play.Game("2");
		// The test answers until an orange asks 10 or more, then reads the number from the last
		// number sound; for 27 the monkey shows 2 and 7, and the right orange's digits sit at x
		// -20 and 20.
		while (Play.Asked("Orange") < 10) {
			Play.Answer("Orange", true);
		}
		int asked= int.Parse(Regex.Matches(Play.Output, @"\[sound number_(\d+)\]").Last().Groups[1].Value);
		MonkeyAct monkey= Play.Get<MonkeyAct>("Monkey");
		Assert.Equal(new[] { asked / 10, asked % 10 }, new[] { monkey.num1.frame, monkey.num2.frame });
		OrangeAct orange= Play.Get<OrangeAct>(Play.Right("Orange"));
		Assert.Equal(new[] { -20f, 20f }, new[] { orange.num1.transform.localPosition.x, orange.num2.transform.localPosition.x });
		Play.Run("tap " + orange.name);
		Assert.Equal(Manager.RunningMode.Catching, Manager.mode);
	}

	[Fact]
	public void MixedRoundsAlternateFourFruitsEach () {
		Play.Game("3");
		// The kinds alternate apple, orange, apple, each round with four labelled fruits of that
		// kind and none of the other.
		foreach (string kind in new[] { "Apple", "Orange", "Apple" }) {
			Assert.Equal(4, Play.Labelled(kind).Length);
			Assert.Empty(Play.Labelled(kind == "Apple" ? "Orange" : "Apple"));
			Play.Answer(kind, true);
		}
	}

	[Fact]
	public void GeneralManagerAsksLetterThenNumberWithTheChosenTime () {
		Play.Start("--manager", "--seed", "1");
		// Two rolls reach Hard before Mixed. The letter sound must come before the number sound,
		// with music allowed between them. The clock starts at 4, the orange labels stay after a
		// right apple, and the drop comes between 3.8 and 4.1 s.
		Play.Run("tap Difficulty", "wait 0.5", "tap Difficulty", "wait 0.5", "tap Mixed");
		Play.Until(() => Manager.mode == Manager.RunningMode.Running);
		Assert.Matches(@"\[sound alphabet_\d+\]\s+(\[sound music\]\s+)?\[sound number_\d+\]", Play.Output);
		Assert.Equal(3, Play.Labelled("Apple").Length);
		Assert.Equal(3, Play.Labelled("Orange").Length);
		Assert.Equal(4, Play.Get<Clock>("Clock").num.frame);
		Play.Answer("Apple", true);
		Assert.Equal(3, Play.Labelled("Orange").Length);
		Play.Run("wait 3.8");
		Assert.Equal(Manager.RunningMode.Running, Manager.mode);
		Play.Run("wait 0.3");
		Assert.Equal(Manager.RunningMode.Dropping, Manager.mode);
	}

	[Fact]
	public void GeneralManagerGameEndStopsTheMusic () {
		Play.Game("1", "--manager");
		Play.Until(() => Manager.mode == Manager.RunningMode.LevelComplete, 400f);
		Play.Run("wait 1");
		Assert.False(Play.Get<AudioSource>("Sound").isPlaying);
	}

	[Fact]
	public void RightThroughoutEndsOnTopWordThreeStarsAnd10000 () {
		Play.Game("1");
		// On each StarAnim copy's position lies a Star copy, whose scale must have settled at one.
		Assert.Equal("com_score_word_3 3 10000", Play.AppleGame(30));
		foreach (GameObject anim in Engine.Objects.Where(go => go.name == "StarAnim(Clone)")) {
			Transform star= Engine.Objects.Single(go => go.name == "Star(Clone)" && go.transform.position.Equals(anim.transform.position)).transform;
			Assert.Equal(Vector3.one, star.localScale);
		}
	}

	[Theory]
	[InlineData(8, "com_score_word_1 1 2600")]
	[InlineData(9, "com_score_word_2 2 3000")]
	[InlineData(23, "com_score_word_2 2 7600")]
	[InlineData(24, "com_score_word_3 3 8000")]
	public void StarsFollowTheRate (int right, string score) {
		Play.Game("1");
		// These cases pin the star steps: 8 right gives one star, 9 and 23 give two, and 24 gives
		// three.
		Assert.Equal(score, Play.AppleGame(right));
	}

	[Fact]
	public void TimeoutsEndOnNoStarAndZeroAndBtn01GoesHome () {
		Play.Game("1");
		// A game of only timeouts ends on word 0, no stars and 0, with timeScale at 0 until Btn01
		// loads the title and restores 1.
		Play.Until(() => Manager.mode == Manager.RunningMode.LevelComplete, 400f);
		Play.Run("wait 3");
		Assert.Equal("com_score_word_0 0 0", Play.Score());
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("[scene 0]", Play.Run("tap Btn01", "wait 0.1"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EscapePausesAndResumes () {
		Play.Game("1");
		Play.Run("key escape");
		Vector3 monkey= Play.Find("Monkey").transform.position;
		AudioSource music= Play.Get<AudioSource>("Sound");
		// While paused, a tap and a second's wait change nothing: mode stays Running, the monkey
		// stays put, the clock stays at 8 and the music stops. A second escape removes the pause
		// view and brings back both music and taps.
		Play.Run("tap " + Play.Right("Apple"), "wait 1");
		Assert.Equal(Manager.RunningMode.Running, Manager.mode);
		Assert.Equal(monkey, Play.Find("Monkey").transform.position);
		Assert.Equal(8, Play.Get<Clock>("Clock").num.frame);
		Assert.False(music.isPlaying);
		Play.Run("key escape", "wait 0.1");
		Assert.Null(Play.Find("com_pause(Clone)"));
		Assert.True(music.isPlaying);
		Play.Run("tap " + Play.Right("Apple"));
		Assert.Equal(Manager.RunningMode.Catching, Manager.mode);
	}

	[Fact]
	public void HomeOnThePauseViewGoesToAWorkingTitle () {
		Play.Game("1");
		// The title reached from the pause view must run at timeScale 1, with its Oranges button
		// still loading scene 2.
		Assert.Contains("[scene 0]", Play.Run("key escape", "tap Home", "wait 0.1"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[scene 2]", Play.Run("tap Oranges", "wait 0.1"));
	}
}

public class PartTests {
	[Fact]
	public void ButtonClickClicksOnReleaseOnItOnly () {
		Play.Game("1");
		Play.Run("key escape");
		// ButtonClick fires only on release over the button it was pressed on. A release over
		// Clock fires nothing, and other presses in between still end in exactly one scene 0.
		Assert.DoesNotContain("[scene", Play.Run("press Home", "release Clock", "wait 0.1"));
		string output= Play.Run("press Home", "press Clock", "press Home", "release Home", "wait 0.1");
		Assert.Single(Regex.Matches(output, @"\[scene 0\]"));
	}

	[Fact]
	public void SpgButtonSwapsItsImageWhileHeldOnIt () {
		Play.Game("1");
		// The button is built by hand at y -100 with elements "up" (index 0) and "down". It shows
		// down only while pressed on itself, and once the state is GameNothing a press no longer
		// swaps it.
		GameObject go= new GameObject("Spg");
		go.transform.position= new Vector3(0f, -100f, 0f);
		go.AddComponent<BoxCollider>().size= new Vector3(50f, 50f, 1f);
		exSprite sprite= go.AddComponent<exSprite>();
		sprite.SetSprite(new exAtlas("up", "down"), 0);
		go.AddComponent<SPG_Button>().RegisterEvent("down");
		string[] seen= new[] { "press Spg", "press Clock", "press Spg", "release Spg" }
			.Select(c => { Play.Run(c); return sprite.GetCurrentElement().name; }).ToArray();
		Assert.Equal(new[] { "down", "up", "down", "up" }, seen);
		SPG_TouchUpdate.setGameState(SPG_GameState.GameNothing);
		Play.Run("press Spg");
		Assert.Equal("up", sprite.GetCurrentElement().name);
	}

	[Fact]
	public void ComSoundPlaysAResourceClip () {
		Play.Start();
		// The return value is the clip's length: 0.5 for U_069 and 0 for an unknown name. The
		// common_sound object it leaves is gone after 1.6 s.
		Assert.Equal(0.5f, com_sound.common_PlaySound("U_069"));
		Assert.Contains("[sound U_069]", Play.Output);
		Assert.Equal(0f, com_sound.common_PlaySound("U_000"));
		Assert.NotNull(Play.Find("common_sound"));
		Play.Run("wait 1.6");
		Assert.Null(Play.Find("common_sound"));
	}
}
