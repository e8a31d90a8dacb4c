/*
 * Shows a green "500" effect at spawn, lifts the object, then drops it with a sideways sway until
 * it goes below y -320.
 */
using UnityEngine;
using UnityEngine.UI;

public class Parashute : MonoBehaviour
{
   private float rundomStart;
	public float speed = 1;
	public GameObject startFX;
	bool isFaling;

	// Use this for initialization
    void Start()
    {
        GameObject go = Instantiate( startFX, transform.position, transform.rotation ) as GameObject;
        go.GetComponentInChildren<Text>().text = "500";
        go.GetComponentInChildren<Text>().color = Color.green;
        rundomStart = Random.value;

        // With the default speed of 1, this gives a speed between 7.5 and 22.5.
        speed *= Random.Range( 0.5f, 1.5f ) * 15f;

		iTween.MoveBy(gameObject,Vector3.up*77f,0.5f);
		// Falling waits for the 0.5 s rise to finish.
		Invoke("StartFall", 0.5f);

    }

    void StartFall()
    {
		isFaling = true;
    }
		
	void FixedUpdate () 
	{
		if(!isFaling)
			return;
		
		// The random phase from rundomStart keeps parachutes from swaying in step.
		transform.position -= (Vector3.up * Time.deltaTime * speed * 10) + (Vector3.right * Mathf.Sin(rundomStart + Time.time * 1) * 0.01f) ;

		if(transform.position.y < -320)
			Destroy(gameObject);
	
	}
}
