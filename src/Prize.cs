/*
 * Climbs like a balloon. A tap scores 500, leaves a parachute where it was, triggers the
 * controller's BigBang and removes the prize.
 */
using UnityEngine;

public class Prize : UnityEngine.MonoBehaviour {

	public float speed = 1f;
	public GameObject parashutePrefab;

	void Update () {
		transform.position += Vector3.up * speed * Time.deltaTime;
	}

	void OnMouseDown(){
		// The parachute's popup says 500.
		GameController.instance.AddScore(500);
		Instantiate(parashutePrefab, transform.position, transform.rotation);
		GameController.instance.BigBang();
		Bang();
	}

	void Bang(){
		Destroy(gameObject);
	}
}
