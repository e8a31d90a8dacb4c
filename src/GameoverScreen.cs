/// <summary>
/// On showing, saves the round's score under the PlayerPrefs key "Best" when none is stored or it
/// beats the stored value, then shows the best and current scores.
/// </summary>
public class GameoverScreen : ScreenBase {
    public UnityEngine.UI.Text best;
    public UnityEngine.UI.Text result;

    public override void Show()
    {
        base.Show();

        if(!UnityEngine.PlayerPrefs.HasKey("Best"))
        {
            UnityEngine.PlayerPrefs.SetInt("Best", GameController.instance.score);
        }else if(UnityEngine.PlayerPrefs.GetInt("Best") < GameController.instance.score)
        {
            UnityEngine.PlayerPrefs.SetInt("Best", GameController.instance.score);
        }

        best.text = "BEST " + UnityEngine.PlayerPrefs.GetInt("Best").ToString();

        result.text = GameController.instance.score.ToString();
    }

    void Update()
    {

    }

}
