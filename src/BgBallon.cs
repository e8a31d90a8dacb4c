/*
 * Drifts a background balloon upward at a speed randomized by 0.5 to 1.5 times, with a small sine
 * sway, and wraps it back down past the top.
 */
using UnityEngine;

public class BgBallon : UnityEngine.MonoBehaviour {
	public float speed = 1f;
	public float halphSize = 1f;

	GameObject fx;

	float rundomStart;
	Animator anim;
	void Start () {
		rundomStart = Random.value * 10;
		speed *= Random.Range(0.5f, 1.5f);

	}

	void Update () {

		transform.localPosition += Vector3.up * Time.deltaTime * speed
						+ Vector3.right * Mathf.Sin(rundomStart+Time.time * 1f) * 0.01f;

		if(transform.localPosition.y > 5 + halphSize ){
			// Above 5 + halphSize the balloon drops by 10 + halphSize, so with halphSize 1 it
			// wraps from just over 6 to about -5.
			transform.localPosition -= Vector3.up * (10 + halphSize);
		}

	}



}
