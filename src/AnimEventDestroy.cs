/*
 * Destroys this object's parent when an animation event calls OnKill.
 */
using UnityEngine;

public class AnimEventDestroy : MonoBehaviour {


	void OnKill(){
		Destroy(transform.parent.gameObject);
	}



}
