/*
 * Runs the game through the example host under xUnit. Each test's constructor wipes saved
 * preferences, fixes the random seed and loads the scene. The test then issues Program.Run
 * commands, lets time pass with Engine.Step, and reads objects, PlayerPrefs and the on-screen log.
 * Items are the transforms under the game controller apart from its own. Round plays level 1 to
 * its game over screen and serves the map and best-score checks.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test loads the example's scene afresh and drives it as the example does.
public class GameTests {

	static GameController Game => GameController.instance;
	static UIController UI => UIController.instance;
	static string Log => GameObject.Find("Log").GetComponent<Text>().text;

	public GameTests() {
		// DeleteAll also removes PlayerPrefs.txt, so levels, stars, best score and language saved
		// by an earlier test don't leak in.
		PlayerPrefs.DeleteAll();
		// Seeding before the load makes the game's random draws repeat on every run.
		Random.InitState(7);
		Program.Start();
	}

	static Transform[] Items() => Game.GetComponentsInChildren<Transform>().Where(t => t != Game.transform).ToArray();
	static MapLevel Level(int index) => Program.Levels().Single(l => l.levelIndex == index);
	static int Stars(int index) => Level(index).stars.Count(star => star.activeSelf);

	// Plays level 1, tapping balloons until the score is reached, to its game over screen.
	static string Round(int score) {
		Program.Run("level 1");
		// Each pass lets 0.5 s go by and taps the lowest balloon, so Round(200) taps twice at 100
		// points. The final 30 s run the timer out.
		while (Game.score < score && !Game.isGameStoped) {
			Engine.Step(0.5f);
			Program.Run("tap");
		}
		Engine.Step(30);
		return UI.gameoverScreen.best.text + ", " + UI.gameoverScreen.result.text;
	}

	[Fact]
	public void RoundSpawnsEverySecondPlaysTheClockBelowAQuarterAndEnds() {
		Program.Run("level 1");
		Assert.Equal("0", Game.scoreText.text);
		Assert.True(Game.scoreText.gameObject.activeSelf);
		Engine.Step(2);
		Assert.Equal(3, Items().Length);
		Assert.All(Items(), item => Assert.InRange(item.position.x, -2f, 2f));
		Assert.InRange(Items().Min(item => item.position.y), -6f, -5.9f);
		// Two seconds into a 20 s round, the bar is near 1 - 2/20 = 0.9.
		Assert.InRange(UI.timerBar.localScale.x, 0.88f, 0.92f);
		AudioSource clock = SoundsController.instance.clock;
		// About 14.8 s into the round, the bar is near 0.26, just above a quarter, so the clock is
		// silent. It is near 0.24 after 0.4 s more, and the clock plays.
		Engine.Step(12.8f);
		Assert.False(clock.isPlaying);
		Engine.Step(0.4f);
		Assert.True(clock.isPlaying);
		Program.Run("tap");
		Assert.True(clock.isPlaying);
		Program.Run("tap");
		Assert.False(clock.isPlaying);
		Engine.Step(10);
		Assert.True(UI.gameoverScreen.gameObject.activeSelf);
		Assert.False(Game.scoreText.gameObject.activeSelf);
		Assert.Empty(Items());
		Assert.False(clock.isPlaying);
		Assert.True(SoundsController.instance.gameover.isPlaying);
		// The two taps of 100 give 200. The double space fits the analytics line, with an empty
		// label between action and value.
		Assert.Contains("GAME/END  200", Log);
	}

	[Fact]
	public void TappedBalloonScoresAddsTimeOnlyWhileBelowFullAndBursts() {
		Program.Run("level 1");
		Program.Run("tap");
		Assert.Equal("100", Game.scoreText.text);
		// The template's emitter sits under the inactive Prefabs object, so Single sees only the
		// burst just made.
		ParticleEmitter emitter = Object.FindObjectsOfType<ParticleEmitter>().Single();
		Assert.False(emitter.emit);
		Engine.Step(0.1f);
		Assert.True(emitter.emit);
		Engine.Step(0.1f);
		Assert.False(emitter.emit);
		Engine.Step(0.8f);
		Program.Run("tap");
		Engine.Step(2.1f);
		Assert.Single(Object.FindObjectsOfType<ParticleEmitter>());
		// Only the first tap, below full, added 0.1: the round lasts 22 s.
		Engine.Step(18.5f);
		Assert.False(UI.gameoverScreen.gameObject.activeSelf);
		Engine.Step(1);
		Assert.True(UI.gameoverScreen.gameObject.activeSelf);
	}

	[Fact]
	public void PopBringsAnExtraBalloonToTheCentreFourTimesInTen() {
		Program.Run("level 1");
		// Calls the handler directly 1000 times with no object. Four in ten would bring about 400
		// extras, so 360 to 440 allows for chance.
		for (int i = 0; i < 1000; i++) Game.OnImemPressed(null);
		Engine.Step(0.5f);
		Transform[] extra = Items().Where(item => item.position.y > -5).ToArray();
		Assert.InRange(extra.Length, 360, 440);
		Assert.All(extra, item => Assert.InRange(item.position.y, -3f, 1f));
	}

	[Fact]
	public void PrizePopsEveryBalloonCutsTheTimeShakesAndDropsAParachute() {
		Program.Run("level 1");
		for (int i = 0; i < 10 && Object.FindObjectsOfType<Prize>().Length == 0; i++) Engine.Step(1);
		float y = Object.FindObjectsOfType<Prize>().Single().transform.position.y;
		// The round began at 0.02 s, when the level was pressed after the loading frame. So left
		// is the share of its 20 s still to run.
		float left = 1 - (Time.time - 0.02f) / 20;
		Program.Run("prize");
		Assert.Equal("500", Game.scoreText.text);
		Assert.Empty(Object.FindObjectsOfType<Ballon>());
		Text popup = Object.FindObjectsOfType<AnimEventDestroy>().Single().GetComponent<Text>();
		Assert.Equal("500", popup.text);
		Assert.Equal(Color.green, popup.color);
		bool shook = false;
		for (int i = 0; i < 24; i++) {
			Engine.Step(0.02f);
			shook |= Camera.main.transform.position.x != 0;
		}
		Assert.True(shook);
		Assert.Equal(y + 77, Object.FindObjectsOfType<Parashute>().Single().transform.position.y, 0.01);
		// The prize divides the time left by 1.75, so a bar at 0.9 drops to about 0.51. The 0.04
		// margin covers the frames stepped since.
		Assert.InRange(UI.timerBar.localScale.x, left / 1.75f - 0.04f, left / 1.75f);
		Engine.Step(0.7f);
		Assert.Empty(Object.FindObjectsOfType<AnimEventDestroy>());
		Assert.Equal("(0.00, 0.00, -10.00)", Camera.main.transform.position.ToString());
		Assert.Contains("Handheld.Vibrate", Log);
		Engine.Step(6);
		Assert.Empty(Object.FindObjectsOfType<Parashute>());
	}

	[Fact]
	public void GameOverShowsTheResultAndReplacesBestOnlyWithAHigherScore() {
		Assert.Equal("BEST 200, 200", Round(200));
		Assert.Equal("BEST 200, 100", Round(100));
		Assert.Equal("BEST 300, 300", Round(300));
	}

	[Fact]
	public void MapStartsUnlockedLevelsKeepsTheBestStarsAndUnlocksTheNextLevel() {
		Assert.Equal(50, Program.Levels().Length);
		Assert.True(Level(0).button.gameObject.activeSelf);
		Assert.True(Level(1).lockIcon.activeSelf);
		Assert.StartsWith("level 2 is locked", Program.Run("level 2"));
		Assert.True(Game.isGameStoped);
		// At 1000 points a star, 2000 points give 2 stars. Since level 0 was the opened one, level
		// 1 opens.
		Round(2000);
		int stars = PlayerPrefs.GetInt("levelStars_+0");
		Assert.Equal(2, stars);
		Assert.Equal(stars, Stars(0));
		Assert.Equal(1, PlayerPrefs.GetInt("openedLevel"));
		Assert.True(Level(1).button.gameObject.activeSelf);
		Assert.False(Level(1).lockIcon.activeSelf);
		// One star is not more than two, and level 0 is no longer the opened one, so nothing saved
		// changes.
		Round(1000);
		Assert.Equal(1000, Game.score);
		Assert.Equal(stars, PlayerPrefs.GetInt("levelStars_+0"));
		Assert.Equal(1, PlayerPrefs.GetInt("openedLevel"));
	}

	[Fact]
	public void MapRestoresSavedLevelsScrollsToTheOpenedOneAndHidesFarContent() {
		PlayerPrefs.SetInt("openedLevel", 3);
		PlayerPrefs.SetInt("levelStars_+1", 2);
		Program.Start();
		Engine.Step(3);
		Assert.Equal(53, Program.Levels().Length);
		Assert.Equal(2, Stars(1));
		Assert.False(Level(3).lockIcon.activeSelf);
		Assert.False(Level(4).button.gameObject.activeSelf);
		Assert.Equal(Level(52).transform.position.y, UI.map.lockZoneClouds.position.y);
		Assert.Equal(-100, Level(3).transform.position.y, 0.01);
		Assert.True(Level(3).content.activeSelf);
		Assert.False(Level(20).content.activeSelf);
	}

	[Fact]
	public void LanguageIsSavedAndTextsFallBackToTheFirstEntry() {
		Program.Run("lang French");
		Assert.Equal("French", PlayerPrefs.GetString("lang"));
		Program.Start();
		Assert.StartsWith("title: Crevez les ballons, logo: logo_fr", Program.Run("look"));
		// An unknown name falls back to the first entry of each list, the English one.
		Program.Run("lang Klingon");
		Program.Start();
		Assert.StartsWith("title: Pop the balloons, logo: logo_en", Program.Run("look"));
	}

	/// <summary>
	/// Its Start throws, to show that the engine logs an exception with its stack and goes on.
	/// </summary>
	class Thrower : MonoBehaviour {
		void Start() {
			throw new System.InvalidOperationException("boom");
		}
	}

	[Fact]
	public void LogKeepsMaxLinesCutsLongLinesAtAWordAndAddsAnExceptionsStack() {
		for (int i = 0; i < 40; i++) Debug.Log("line " + i + " is long enough to be cut at a word near fifty characters");
		new GameObject("Thrower").AddComponent<Thrower>();
		Engine.Step(0.4f);
		Assert.Equal(28, Regex.Matches(Log, @"\[Log\] : line").Count);
		Assert.Contains("[Log] : line 39 is long enough to be cut at a...", Log);
		Assert.Contains("[Exception] : InvalidOperationException: boom", Log);
		Assert.Contains("Thrower.Start", Log);
		// With a limit of 5, "ab cd ef" breaks at the space after cd, a word without spaces is cut
		// hard after five letters, and a short string comes back without dots.
		Assert.Equal("ab cd...", MyLog.TruncateAtWord("ab cd ef", 5));
		Assert.Equal("abcde...", MyLog.TruncateAtWord("abcdefgh", 5));
		Assert.Equal("ab", MyLog.TruncateAtWord("ab", 5));
	}

	[Fact]
	public void BackgroundBalloonRisesAndWrapsCloudsWrapBothWaysAndTheBackgroundBounces() {
		Transform[] moving = new[] { "BgBallon", "CloudRight", "CloudLeft", "GameBG" }.Select(name => GameObject.Find(name).transform).ToArray();
		float[][] seen = Enumerable.Range(0, 1500).Select(i => {
			Engine.Step(0.02f);
			return new[] { moving[0].position.y, moving[1].position.x, moving[2].position.x, moving[3].position.y };
		}).ToArray();
		Assert.True(seen[10][0] > seen[0][0] && seen[10][1] > seen[0][1] && seen[10][2] < seen[0][2]);
		Assert.InRange(seen.Min(s => s[0]), -5.1f, -4.8f);
		Assert.InRange(seen.Max(s => s[0]), 5.9f, 6.1f);
		for (int cloud = 1; cloud <= 2; cloud++) {
			Assert.InRange(seen.Min(s => s[cloud]), -4.7f, -4.5f);
			Assert.InRange(seen.Max(s => s[cloud]), 4.5f, 4.7f);
		}
		Assert.InRange(seen.Min(s => s[3]), -0.52f, -0.48f);
		Assert.InRange(seen.Max(s => s[3]), 0.48f, 0.52f);
	}

	[Fact]
	public void TimerBarAlignsToTheCameraAtStartAndWhileSelectedWithDebug() {
		AlignOnStart align = Object.FindObjectsOfType<AlignOnStart>().Single();
		Assert.Equal("(0.00, 4.50, 0.00)", align.transform.position.ToString());
		Camera.main.transform.position = new Vector3(1, 1, -10);
		align.SendMessage("OnDrawGizmosSelected");
		Assert.Equal("(0.00, 4.50, 0.00)", align.transform.position.ToString());
		align.isDebug = true;
		// With isDebug set, the bar realigns: the camera at (1, 1) plus the offset (0, 4.5) gives
		// (1, 5.5).
		align.SendMessage("OnDrawGizmosSelected");
		Assert.Equal("(1.00, 5.50, 0.00)", align.transform.position.ToString());
	}
}
