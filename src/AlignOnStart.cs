/*
 * Places this object at centerTarget's x and y plus offset, keeping its own z. It does this once
 * at start and, while isDebug is on, whenever the object is selected in the editor.
 */
using UnityEngine;

public class AlignOnStart : MonoBehaviour {

	public Transform centerTarget;
	public Vector2 offset;
	public bool isDebug;

	// Use this for initialization
	void Start () {
		transform.position = new Vector3(centerTarget.position.x, centerTarget.position.y, transform.position.z) + (Vector3)offset;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnDrawGizmosSelected(){
		if(isDebug){
			transform.position = new Vector3(centerTarget.position.x, centerTarget.position.y, transform.position.z) + (Vector3)offset;
		}
	}


}
