// The host's part: builds what the game's scene holds, under an inactive root that is then activated,
// as Unity loads a scene. Prefabs sit under an inactive object, so they get no calls.
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

	public static void Load() {
		// Clearing first lets Load run again, as the tests do, without the previous scene's
		// objects, routines or frame count.
		Engine.Clear();
		GameObject root = new GameObject("Scene");
		// While the root is inactive, no Awake or OnEnable runs, so every reference set below is
		// in place before the first call.
		root.SetActive(false);
		GameObject prefabs = Child("Prefabs", root);
		// Prefabs stays inactive after the root wakes. Find and FindObjectsOfType therefore skip
		// these templates, and the example's counts see only clones.
		prefabs.SetActive(false);

		Bang_fx_1 bang = Child("Bang", prefabs).AddComponent<Bang_fx_1>();
		bang.gameObject.AddComponent<ParticleEmitter>();
		Ballon balloon = Child("Balloon", prefabs).AddComponent<Ballon>();
		// Instantiate redirects only references that point into the copied tree, so each balloon
		// clone keeps pointing at this bang template.
		balloon.bangPrefab = bang.gameObject;
		GameObject popup = Child("Popup", prefabs);
		GameObject popupLabel = Child("Label", popup);
		popupLabel.AddComponent<Text>();
		// One second after it starts, the Animator sends OnKill to each component on the label.
		popupLabel.AddComponent<Animator>().endEvent = "OnKill";
		popupLabel.AddComponent<AnimEventDestroy>();
		Parashute parachute = Child("Parachute", prefabs).AddComponent<Parashute>();
		parachute.startFX = popup;
		Prize prize = Child("Prize", prefabs).AddComponent<Prize>();
		prize.parashutePrefab = parachute.gameObject;

		MapLevel level = Child("Level", prefabs).AddComponent<MapLevel>();
		level.content = Child("Content", level.gameObject);
		level.stars = new GameObject[3];
		for (int i = 0; i < level.stars.Length; i++) {
			level.stars[i] = Child("Star", level.content);
			level.stars[i].SetActive(false);
		}
		level.levelName = Child("Label", level.content).AddComponent<Text>();
		level.button = Child("Button", level.content).AddComponent<Button>();
		// Pressing the button calls OnPress on this MapLevel by name, which is what
		// Program.PressLevel triggers.
		level.button.target = level;
		level.button.method = "OnPress";
		level.lockIcon = Child("Lock", level.content);

		Child("Model", root).AddComponent<Model>();
		Transform camera = Child("Main Camera", root).AddComponent<Camera>().transform;
		camera.position = new Vector3(0, 0, -10);

		GameController game = Child("GameController", root).AddComponent<GameController>();
		game.balloonsPrefabs = new GameObject[] { balloon.gameObject, balloon.gameObject, balloon.gameObject, prize.gameObject };
		game.leftBorder = Child("LeftBorder", root).transform;
		// The borders sit at x -3 and 3. UIController hands them to each cloud through
		// BgCloud.OnInit.
		game.leftBorder.position = new Vector3(-3, 0, 0);
		game.rightBorder = Child("RightBorder", root).transform;
		game.rightBorder.position = new Vector3(3, 0, 0);
		game.scoreText = Child("Score", root).AddComponent<Text>();
		game.scoreText.gameObject.SetActive(false);

		SoundsController sounds = Child("SoundsController", root).AddComponent<SoundsController>();
		sounds.clock = Child("Clock", sounds.gameObject).AddComponent<AudioSource>();
		sounds.gameover = Child("Gameover", sounds.gameObject).AddComponent<AudioSource>();

		Map map = Child("Map", root).AddComponent<Map>();
		map.levleItemPrefab = level.gameObject;
		// Adding a RectTransform replaces the object's Transform and moves its position, scale,
		// parent and children over.
		map.conteiner = Child("Container", map.gameObject).AddComponent<RectTransform>();
		map.startPoint = Child("StartPoint", map.gameObject).transform;
		map.lockZoneClouds = Child("LockClouds", map.gameObject).transform;

		GameoverScreen gameover = Child("GameoverScreen", root).AddComponent<GameoverScreen>();
		gameover.best = Child("Best", gameover.gameObject).AddComponent<Text>();
		gameover.result = Child("Result", gameover.gameObject).AddComponent<Text>();
		// The game over screen starts off; ScreenBase.Show turns it on at game over.
		gameover.gameObject.SetActive(false);

		AlignOnStart timerBar = Child("TimerBar", root).AddComponent<AlignOnStart>();
		timerBar.centerTarget = camera;
		// Once the scene has started, the tests read the bar at (0.00, 4.50, 0.00).
		timerBar.offset = new Vector2(0, 4.5f);

		UIController ui = Child("UIController", root).AddComponent<UIController>();
		ui.map = map;
		ui.gameoverScreen = gameover;
		ui.timerBar = timerBar.transform;

		Child("BgBallon", root).AddComponent<BgBallon>();
		Child("CloudRight", root).AddComponent<BgCloud>().transform.position = new Vector3(0, 3, 0);
		BgCloud cloudLeft = Child("CloudLeft", root).AddComponent<BgCloud>();
		// A negative speed sends this cloud the other way. The tests see it move left while
		// CloudRight moves right.
		cloudLeft.speed = -1f;
		cloudLeft.transform.position = new Vector3(0, 2, 0);
		GameBG background = Child("GameBG", root).AddComponent<GameBG>();
		background.speed = 0.5f;
		background.minY = -0.5f;
		background.maxY = 0.5f;
		background.isActive = true;

		GameObject log = Child("Log", root);
		// MyLog's lines go into the Text on the same object, which Program.Look and the tests
		// read.
		log.AddComponent<MyLog>().textft = log.AddComponent<Text>();
		GameObject title = Child("Title", root);
		title.AddComponent<Text>();
		title.AddComponent<LangTextUI>().langs = new LangTextUIPrefs[] {
			new LangTextUIPrefs { lang = SystemLanguage.English, text = "Pop the balloons" },
			new LangTextUIPrefs { lang = SystemLanguage.French, text = "Crevez les ballons" } };
		GameObject logo = Child("Logo", root);
		logo.AddComponent<SpriteRenderer>();
		logo.AddComponent<LangSprite2d>().langs = new LangPrefs[] {
			new LangPrefs { lang = SystemLanguage.English, sprite = new Sprite { name = "logo_en" } },
			new LangPrefs { lang = SystemLanguage.French, sprite = new Sprite { name = "logo_fr" } } };

		root.SetActive(true);
	}

	/// <summary>
	/// The child is parented before anything is added to it, so components added under the inactive
	/// root are not woken at once. Every parent is still at the origin when its child is attached
	/// here, so local and world positions start equal.
	/// </summary>
	static GameObject Child(string name, GameObject parent) {
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}
}
