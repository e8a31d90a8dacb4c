/*
 * While isActive, moves the object vertically and reverses speed past maxY going up or past minY
 * going down, so it bobs between the two limits.
 */
using UnityEngine;

public class GameBG : UnityEngine.MonoBehaviour {

    public float speed = 1f;

    public float minY;
    public float maxY;

    UnityEngine.Transform _tr;

    public bool isActive;

	// Use this for initialization
	void Start () {
        _tr = transform;
	}
	
	// Update is called once per frame
	void Update () {

        if (!isActive)
            return;

        _tr.position += UnityEngine.Vector3.up * speed * Time.deltaTime;

        // Tying each bound to the direction of travel keeps speed from flipping every frame while
        // the object is still past a limit.
        if(_tr.position.y > maxY && speed > 0)
        {
            speed *= -1;
        }
        else if (_tr.position.y < minY && speed < 0)
        {
            speed *= -1;
        }
	}
}
