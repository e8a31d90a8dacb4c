// Stand-in for the analytics service, which can't be reached here: a hit is only logged through Debug.Log.
public class Analytics {
	public static Analytics gua = new Analytics();

	public void sendEventHit(string category, string action, string label, int value) {
		UnityEngine.Debug.Log("Analytics event " + category + "/" + action + " " + label + " " + value);
	}
}
