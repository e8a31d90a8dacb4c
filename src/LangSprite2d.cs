/// <summary>
/// Picks the sprite for the current language. It starts with the first entry's sprite and switches
/// to any entry whose SystemLanguage name equals Model's mainLang, the last match winning.
/// </summary>
public class LangSprite2d : UnityEngine.MonoBehaviour {

    public LangPrefs[] langs;


	// Use this for initialization
	void Start () {

        GetComponent<UnityEngine.SpriteRenderer>().sprite = langs[0].sprite;

        foreach (LangPrefs lang in langs)
        {
            if (Model.Instance.mainLang == lang.lang.ToString())
            {
                GetComponent<UnityEngine.SpriteRenderer>().sprite = lang.sprite;
            }
        }

	}

    // Update is called once per frame
    void Update()
    {

    }

}


[System.Serializable]
public class LangPrefs
{
    public UnityEngine.SystemLanguage lang;
    public UnityEngine.Sprite sprite;
}
