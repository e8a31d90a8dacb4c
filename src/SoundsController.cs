/// <summary>
/// Holds the clock and game over sounds, reachable through instance once Awake has run.
/// </summary>
public class SoundsController : UnityEngine.MonoBehaviour {

	public static SoundsController instance;

	public UnityEngine.AudioSource clock;
	public UnityEngine.AudioSource gameover;

	void Awake(){
		instance = this;
	}
}
