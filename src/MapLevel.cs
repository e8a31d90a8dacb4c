/*
 * Holds one map entry's UI parts and reports its levelIndex through OnSelect when pressed. While
 * enabled, a coroutine checks every 0.2 s and hides content when the world y leaves -1000 to 1000,
 * showing it again on return.
 */
using UnityEngine;
using System.Collections;

public class MapLevel : UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject[] stars;
	public UnityEngine.UI.Text levelName;
	public UnityEngine.UI.Button button;
	public UnityEngine.GameObject lockIcon;
	public int levelIndex;
	public UnityEngine.GameObject content;
	public System.Action<int> OnSelect;

	public void OnPress(){
		
		OnSelect(levelIndex);
	}

	void OnEnable(){
		// Stopping first keeps re-enabling from running two loops at once.
		StopCoroutine("SlowUpdate");
		StartCoroutine("SlowUpdate");
	}

	IEnumerator SlowUpdate(){

		while(true){
			bool isVisible = transform.position.y > -1000 &&  transform.position.y < 1000;
			if(!isVisible && content.activeSelf){
				content.SetActive(false);
			}else if(isVisible && !content.activeSelf){
				content.SetActive(true);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
}
