/// <summary>
/// Sets the attached Text to the entry whose SystemLanguage name matches Model's mainLang, falling
/// back to the entry at defLangIndex. Awake caches the Text so Start can use it.
/// </summary>
public class LangTextUI : UnityEngine.MonoBehaviour {

    UnityEngine.UI.Text nameTF;
    public LangTextUIPrefs[] langs;

    int defLangIndex = 0;

    void Awake()
    {
        nameTF = GetComponent<UnityEngine.UI.Text>();
    }
    // Use this for initialization
    void Start()
    {
         nameTF.text = langs[defLangIndex].text;

        foreach (LangTextUIPrefs lang in langs)
        {
            if (Model.Instance.mainLang == lang.lang.ToString())
            {
                nameTF.text = lang.text;
            }
        }
    }
}

[System.Serializable]
public class LangTextUIPrefs
{ 
    public string text;
    public UnityEngine.SystemLanguage lang;
}
