/*
 * Climbs at speed units a second. A tap reports it to the game controller, adds its score and
 * time, then leaves a burst in its place.
 */
using UnityEngine;

public class Ballon : UnityEngine.MonoBehaviour {

	public float speed = 1f;
	public int score = 100;
	public GameObject bangPrefab;

	void Update () {
		transform.position += Vector3.up * speed * Time.deltaTime;
	}

	void OnMouseDown(){
		GameController.instance.OnImemPressed(gameObject);
		GameController.instance.AddScore(score);
		GameController.instance.AddTime();
		Bang();
	}

	void Bang(){
		Instantiate(bangPrefab, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
