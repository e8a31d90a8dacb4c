/// <summary>
/// Gives global access to the Model component on the scene object named "Model". On first use it
/// loads mainLang from PlayerPrefs, defaulting to the system language name, and SetLang saves
/// changes.
/// </summary>
public class Model : UnityEngine.MonoBehaviour {
    private static Model instance = null;
    public static Model Instance
    {
        get
        {
            if (!isInited)
            {
                instance = UnityEngine.GameObject.Find("Model").GetComponent<Model>();
                instance.Init();
            }
           
            return instance;
        }
    }

    private static bool isInited = false;
    
	[UnityEngine.HideInInspector]
	public string mainLang;

	
	private void Init () {
        isInited = (this);
		mainLang = UnityEngine.PlayerPrefs.GetString("lang", UnityEngine.Application.systemLanguage.ToString());
	}


    public void SetLang(string lang)
    {
        UnityEngine.PlayerPrefs.SetString("lang", lang);
        mainLang = lang;
    }
}
