/*
 * Scrolls a cloud sideways and wraps it to the opposite border once it passes leftBorder or
 * rightBorder by halphSize. Start passes each cloud to the static OnInit, so that delegate needs a
 * subscriber before any cloud starts.
 */
using UnityEngine;

public class BgCloud : UnityEngine.MonoBehaviour {

	public UnityEngine.Transform rightBorder;
	public UnityEngine.Transform leftBorder;

	public float speed = 1f;
	public float halphSize = 1.6f;

	UnityEngine.Transform _tr;

	public static System.Action<BgCloud> OnInit;
	// Use this for initialization
	void Start () {
		_tr = transform;
		OnInit(this);
	}

	// Update is called once per frame
	void Update () {

		// Clouds at world y 600 or above don't move or wrap.
		if(_tr.position.y < 600 ){
			_tr.localPosition += Vector3.right * Time.deltaTime * speed;
			if(speed > 0){
				if( _tr.position.x > rightBorder.position.x + halphSize ){
					_tr.position = new Vector3(leftBorder.position.x - halphSize, transform.position.y, transform.position.z);
				}
			}

			if(speed < 0){
				if( _tr.position.x < leftBorder.position.x - halphSize ){
					_tr.position = new Vector3(rightBorder.position.x + halphSize, transform.position.y, transform.position.z);
				}
			}
		}
	}
}
