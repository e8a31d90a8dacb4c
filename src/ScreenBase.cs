/// <summary>
/// A screen that Show simply turns on; subclasses may override Show.
/// </summary>
public class ScreenBase : UnityEngine.MonoBehaviour {

	public virtual void Show(){
		gameObject.SetActive(true);
	}
}
