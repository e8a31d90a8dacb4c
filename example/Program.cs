// The start: loads the scene, runs one frame so that every Start has run, then plays the host's part for
// the typed commands, one a line, with a status line after each.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Printed once at start, and given back for any command that is not understood, such as an
	/// empty line or an unknown word.
	/// </summary>
	const string Commands = "commands: level N, tap, prize, wait S, lang NAME, look, quit";

	static void Main() {
		Start();
		System.Console.WriteLine(Commands + "\n" + Status());
		// Reading stops at the end of input or at a line that is "quit" after trimming. Every
		// other line, empty ones included, goes through Run.
		for (string line; (line = System.Console.ReadLine()) != null && line.Trim() != "quit";)
			System.Console.WriteLine(Run(line));
	}

	public static void Start() {
		Scene.Load();
		Engine.Step(Time.deltaTime);
	}

	public static string Run(string line) {
		// Runs of spaces give no empty words, so "  wait   2 " yields wait and 2. Any words after
		// the second are ignored.
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		string arg = words.Length > 1 ? words[1] : "";
		string answer = "";
		if (command == "level" && int.TryParse(arg, out int n)) answer = PressLevel(n);
		else if (command == "tap") answer = Tap(Object.FindObjectsOfType<Ballon>(), "balloon");
		else if (command == "prize") answer = Tap(Object.FindObjectsOfType<Prize>(), "prize");
		else if (command == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0) Engine.Step(seconds);
		else if (command == "lang" && arg != "") {
			Model.Instance.SetLang(arg);
			answer = "language " + arg + ", shown from the next start";
		} else if (command == "look") answer = Look();
		else if (command == "level" || command == "wait") answer = "not a number: " + arg;
		else answer = Commands;
		return (answer == "" ? "" : answer + "\n") + Status();
	}

	// Unity delivers a tap within a frame, so one frame runs after it.
	static string PressLevel(int n) {
		// Players count levels from 1 and levelIndex counts from 0, so "level 1" looks for index
		// 0. When no level matches, the result is null.
		MapLevel level = Levels().FirstOrDefault(l => l.levelIndex == n - 1);
		if (level == null) return "no level " + n + " on the map";
		if (!level.button.gameObject.activeSelf) return "level " + n + " is locked: it has no button";
		level.button.Press();
		Engine.Step(Time.deltaTime);
		return "pressed level " + n;
	}

	static string Tap(Component[] items, string what) {
		// Sorts by world y and taps the lowest item. An empty array gives null, which leads to the
		// none-up answer.
		Component lowest = items.OrderBy(item => item.transform.position.y).FirstOrDefault();
		if (lowest == null) return "no " + what + " up";
		// The message reaches the item's OnMouseDown, as a click would in Unity.
		lowest.SendMessage("OnMouseDown");
		Engine.Step(Time.deltaTime);
		return "tapped a " + what;
	}

	public static MapLevel[] Levels() => UIController.instance.map.conteiner.GetComponentsInChildren<MapLevel>();

	static string Look() {
		string text = "title: " + GameObject.Find("Title").GetComponent<Text>().text + ", logo: " + GameObject.Find("Logo").GetComponent<SpriteRenderer>().sprite.name;
		// A level counts as unlocked when its lock icon is hidden. Its stars are the star objects
		// that are active.
		foreach (MapLevel level in Levels().Where(l => !l.lockIcon.activeSelf))
			text += "\nlevel " + (level.levelIndex + 1) + ": " + level.stars.Count(star => star.activeSelf) + " stars";
		text += "\nbackground: balloon " + Position("BgBallon") + ", clouds " + Position("CloudRight") + " " + Position("CloudLeft") + ", bg " + Position("GameBG");
		return text + "\nlog:" + GameObject.Find("Log").GetComponent<Text>().text;
	}

	static string Position(string name) => GameObject.Find(name).transform.position.ToString();

	static string Status() {
		GameController game = GameController.instance;
		UIController ui = UIController.instance;
		GameoverScreen gameover = ui.gameoverScreen;
		// Numbers use the invariant culture, so decimals print with a point. The score reads
		// "hidden" while its text object is off, and the timer is the bar's x scale.
		return string.Format(CultureInfo.InvariantCulture, "[{0:0.00} s] score {1} | timer {2:0.00} | balloons {3}, prizes {4}, parachutes {5} | camera {6} | screens:{7}{8}",
			Time.time, game.scoreText.gameObject.activeSelf ? game.scoreText.text : "hidden", ui.timerBar.localScale.x,
			Object.FindObjectsOfType<Ballon>().Length, Object.FindObjectsOfType<Prize>().Length, Object.FindObjectsOfType<Parashute>().Length,
			Camera.main.transform.position, ui.map.gameObject.activeSelf ? " map" : "",
			gameover.gameObject.activeSelf ? " game over (" + gameover.best.text + ", result " + gameover.result.text + ")" : "");
	}
}
