/*
 * Runs a timed balloon-popping round. StartGame resets the score and the 0 to 1 timer and spawns a
 * balloon each second. FixedUpdate drains the timer, reports a smoothed copy through OnTimerUpdate
 * and calls GameOver below zero. Pops go through OnImemPressed, which may add a balloon near the
 * centre, while AddTime and BigBang raise or cut the timer. Other scripts reach this component
 * through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;

public class GameController : UnityEngine.MonoBehaviour {

	public static GameController instance;

	public GameObject[] balloonsPrefabs;
	public Transform leftBorder;
	public Transform rightBorder;
	

	public UnityEngine.UI.Text scoreText;
	public int score;
 

	private bool isGameStarted;
    [HideInInspector]
    public bool isGameStoped = true;

	float curTimeVal = 1;
	float totalTime = 20;
	float timerSmoothval = 0;
	float plusTime = 0.1f;
	float startTimeVal = 1;

	int addedItem = 0;
	int poppedItem = 0;

    public System.Action OnGameOver;
	public System.Action<float> OnTimerUpdate;

	void Awake(){
		instance = this;
	}
	

    void FixedUpdate()
    {

        if (isGameStoped)
            return;
        
		
		// Eases the shown value one eighth of the gap per step, so moving from 0 toward 1 it reads
		// 0.125, then about 0.234.
		timerSmoothval = timerSmoothval + (( curTimeVal - timerSmoothval)/8);
		OnTimerUpdate(timerSmoothval);
		

		// With totalTime 20, a full timer of 1 empties after 20 seconds of fixed steps.
		curTimeVal -= Time.deltaTime/totalTime;
		
		if(curTimeVal < 0){
			print("GameOver()");
			GameOver();
		}

		// The clock sound starts below 0.25 and stops only above 0.35, so it doesn't toggle around
		// a single threshold.
		if(!isGameStoped && curTimeVal < 0.25f && !SoundsController.instance.clock.isPlaying){
			print("clock.Play");
            SoundsController.instance.clock.Play();
		}else if(!isGameStoped && curTimeVal > 0.35f && SoundsController.instance.clock.isPlaying){
            SoundsController.instance.clock.Stop();
			print("clock.Stop");
		}

    }


	void GameOver(){
		Analytics.gua.sendEventHit("GAME", "END", null, score);
		StopGame();
        print("clock.Stop");
        SoundsController.instance.clock.Stop();
		SoundsController.instance.gameover.Play();
        OnGameOver();

    }
	

	public void OnImemPressed(GameObject ballon){
		poppedItem++;

		// Random.Range(0,10) yields 0 to 9, so 6 to 9 schedules an extra centre balloon about four
		// times in ten.
		if(!isGameStoped && Random.Range(0,10) >= 6 ){
			Invoke("LateAddinToCenter", 0.5f);
		}
	}

	public void StopGame(){
        isGameStoped = true;
		foreach(Ballon item in GetComponentsInChildren<Ballon>()){
			item.SendMessage("Bang");
		}

		foreach(Prize item in GetComponentsInChildren<Prize>()){
			item.SendMessage("Bang");
		}

		StopCoroutine("GeneratingItems");
		scoreText.gameObject.SetActive(false);
	}


	void SetScore(int value){
		score = value;
		scoreText.text = score.ToString();
	}

	public void AddScore(int val){
		score += val;
		scoreText.text = score.ToString();
	}

	public void AddTime(){
		if(curTimeVal < 1){
			curTimeVal += plusTime;
		}
	}

	public void StartGame(){

        isGameStoped = false;
		SetScore(0);
		curTimeVal = startTimeVal;
		print("Start game");
		StartCoroutine("GeneratingItems");
		scoreText.gameObject.SetActive(true);
		

	}


	IEnumerator GeneratingItems(){

		while(true){
			
			AddItem();
			
			yield return new WaitForSeconds(1f);
		}


	}

	void LateAddinToCenter(){
		AddItem(true);
	}

	void AddItem(bool inCenter = false){
		if(isGameStoped)
			return;
		
		addedItem++;

		UnityEngine.GameObject item = Instantiate(balloonsPrefabs[Random.Range(0, balloonsPrefabs.Length)]) as UnityEngine.GameObject;
		// Normal spawns start at y -6, one unit inside each border. Centre spawns pick y between
		// -3 and 1.
		item.transform.position = new Vector3(Random.Range(leftBorder.position.x+1, rightBorder.position.x-1), inCenter ? Random.Range(1f,-3f) : -6, 0);
		item.transform.parent = transform;


	}

	public void BigBang(){

		foreach(Ballon item in GetComponentsInChildren<Ballon>()){
			OnImemPressed(item.gameObject);
			item.SendMessage("Bang");
		}

		// Dividing by 1.75 cuts the remaining time, so 0.7 becomes 0.4.
		curTimeVal = curTimeVal/1.75f;
		Handheld.Vibrate();
		StopCoroutine("ShakingCamera");
		StartCoroutine("ShakingCamera");
	}

	IEnumerator ShakingCamera(){
		int i = 0;
		while(i < 10){
			// Each of ten steps, 0.05 s apart, offsets the camera by up to 0.1 on x and y, rounded
			// to hundredths. The camera is then reset to the origin.
			Camera.main.transform.position = new Vector3(Mathf.RoundToInt(Random .Range(-0.1f, 0.1f)*100)/100f, Mathf.RoundToInt(Random .Range(-0.1f, 0.1f)*100)/100f, Camera.main.transform.position.z);
			yield return new WaitForSeconds(0.05f);
			i++;
		}

		Camera.main.transform.position = new Vector3(0,0, Camera.main.transform.position.z);
	}
}
