/*
 * Ties the game controller to the map, the game over screen and the timer bar. Timer updates set
 * the bar's x scale, and starting a level hides both screens. At game over it passes a higher star
 * count to the map, unlocks the next level when this was the latest opened one and earned a star,
 * then shows both screens.
 */
using UnityEngine;

public class UIController : UnityEngine.MonoBehaviour {

	public static UIController instance;

	public Map map;
	public GameoverScreen gameoverScreen;
	public Transform timerBar;
	public int scorePerStar = 1000;

	int level;

	void Awake(){
		instance = this;
		BgCloud.OnInit = delegate(BgCloud cloud) {
			cloud.leftBorder = GameController.instance.leftBorder;
			cloud.rightBorder = GameController.instance.rightBorder;
		};
	}

	void Start () {
		GameController.instance.OnGameOver += OnGameOver;
		GameController.instance.OnTimerUpdate += OnTimerUpdate;
	}

	void OnTimerUpdate(float value){
		timerBar.localScale = new Vector3(value, timerBar.localScale.y, timerBar.localScale.z);
	}

	public void OnStartLevel(int level){
		this.level = level;
		map.gameObject.SetActive(false);
		gameoverScreen.gameObject.SetActive(false);
		GameController.instance.StartGame();
	}

	void OnGameOver(){
		// Stars come in whole thousands at the default: 2500 points give 2 stars, and 5000 give 3.
		int stars = Mathf.Min(GameController.instance.score / scorePerStar, 3);
		if(stars > PlayerPrefs.GetInt("levelStars_+" + level, 0)){
			map.SetStars(level, stars);
		}
		// Map.UnlockLevel reads openedLevel, so it is saved first.
		if(stars > 0 && level == PlayerPrefs.GetInt("openedLevel", 0)){
			PlayerPrefs.SetInt("openedLevel", level + 1);
			map.UnlockLevel(level + 1);
		}
		map.gameObject.SetActive(true);
		gameoverScreen.Show();
	}
}
