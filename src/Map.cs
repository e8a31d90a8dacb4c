/*
 * Builds a scrolling level map. Init fills conteiner with one MapLevel per level, 50 beyond the
 * opened level stored in PlayerPrefs. Unlocked levels show saved stars and locked ones hide their
 * button. Each level's OnSelect forwards its index to UIController. Start scrolls toward the
 * opened level; SetStars saves stars and UnlockLevel reveals a level, rebuilding the map when the
 * index lies past the list.
 */
using UnityEngine;

public class Map : UnityEngine.MonoBehaviour {

	public UnityEngine.GameObject levleItemPrefab;
	public UnityEngine.Transform conteiner;
	public UnityEngine.Transform startPoint;
	public UnityEngine.Transform lockZoneClouds;

	int levelsAmount = 100;
	float itemHeight = 200f;

	System.Collections.Generic.List<MapLevel> levelList = new System.Collections.Generic.List<MapLevel>();

	// Use this for initialization
	void Start () {
		Init();
		// For opened level 3 there are 53 levels, so the scroll target is (26.5 - 3 - 1) * 200 =
		// 4500.
		if(UnityEngine.PlayerPrefs.GetInt("openedLevel", 0) > 0)
			iTween.MoveTo(conteiner.gameObject, iTween.Hash("y", (levelsAmount/2f -  UnityEngine.PlayerPrefs.GetInt("openedLevel", 0) - 1f)* itemHeight, "time", 2f, "isLocal", true, "easetype", iTween.EaseType.easeInOutQuart, "delay", 0.5f));
		
	}


	void OnEnable(){
	}

	public void Init(){
		levelsAmount = UnityEngine.PlayerPrefs.GetInt("openedLevel", 0) + 50;

		// Rebuilding destroys the previous entries first so repeated Init calls don't stack
		// duplicates.
		foreach(MapLevel level in levelList){
			Destroy(level.gameObject);
		}
		levelList.Clear();
		UnityEngine.RectTransform rectTransform = conteiner.GetComponent<UnityEngine.RectTransform>();
		rectTransform.offsetMin = new Vector2(0,0);
		// The container is tall enough for levelsAmount + 1 rows of 200, so 50 levels give 10200.
		rectTransform.offsetMax = new Vector2(1000,(levelsAmount + 1)* itemHeight);


		MapLevel lastLevel = null;
		for(int index = 0; index < levelsAmount; index ++){
			
			GameObject newObject = Instantiate(levleItemPrefab) as GameObject;
			lastLevel = newObject.GetComponent<MapLevel>();
			levelList.Add(lastLevel);

			newObject.transform.SetParent(conteiner);
			// Levels zigzag on a cosine of index/2 times 300 in x and rise 200 per index, centred
			// on the container. With 50 levels, index 0 sits at y -4900.
			newObject.transform.localPosition = Vector3.right * Mathf.Cos(index/2f) * 300 + Vector3.up * (index*itemHeight - (levelsAmount/2f*itemHeight) +itemHeight/2 );
			newObject.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
			lastLevel.levelName.text = (index+1).ToString();


			lastLevel.levelIndex = index;

			lastLevel.OnSelect = delegate(int selectedIndex) {
				print(selectedIndex);
				UIController.instance.OnStartLevel(selectedIndex);
			};

			if(index <= UnityEngine.PlayerPrefs.GetInt("openedLevel", 0)){
				lastLevel.lockIcon.SetActive(false);
				// Stars are read under "levelStars_+" plus the index, the same key SetStars
				// writes.
				for (int i = 0; i < UnityEngine.PlayerPrefs.GetInt("levelStars_+"+index, 0); i++)
				{
					lastLevel.stars[i].SetActive(true);
				}
			}else{
				lastLevel.lockIcon.SetActive(true);
				lastLevel.button.gameObject.SetActive(false);
			}
		}

		lockZoneClouds.SetParent(lastLevel.transform.parent);
		lockZoneClouds.localPosition = new Vector3(0, lastLevel.transform.localPosition.y, lockZoneClouds.localPosition.z);

		conteiner.transform.localPosition = Vector3.up * (levelsAmount/2f * itemHeight);

		

	}

    public void SetStars(int level, int stars)
    {
        for (int i = 0; i < stars; i++)
        {
            levelList[level].stars[i].SetActive(true);
            UnityEngine.PlayerPrefs.SetInt("levelStars_+" + level, stars);
        }
    }

    public void UnlockLevel(int level){

		// The rebuild sizes the list from the saved openedLevel, so the index must stay below that
		// value plus 50.
		if(level > levelList.Count - 1){
			Init();
			conteiner.transform.localPosition = Vector3.up * (levelsAmount/2f - UnityEngine.PlayerPrefs.GetInt("openedLevel", 0) - 1f)* itemHeight;
		}

		levelList[level].button.gameObject.SetActive(true);
		levelList[level].lockIcon.SetActive(false);
	}
}
