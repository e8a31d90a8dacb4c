// Working replacement of the iTween plug-in, which can't be had here: MoveTo and MoveBy really move the
// object over the given time, with only the arguments that the scripts pass.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutQuart }

	Vector3 distance;
	float? y;
	float time, delay, elapsed, done;
	bool isLocal;
	EaseType easeType;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.y = System.Convert.ToSingle(args["y"]);
		tween.time = System.Convert.ToSingle(args["time"]);
		tween.delay = System.Convert.ToSingle(args["delay"]);
		tween.isLocal = args["isLocal"] is true;
		tween.easeType = (EaseType)(args["easetype"] ?? EaseType.linear);
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time) {
		iTween tween = target.AddComponent<iTween>();
		tween.distance = amount;
		tween.time = time;
	}

	Vector3 Position {
		get => isLocal ? transform.localPosition : transform.position;
		set {
			if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	// Moves by the share of the distance that the eased time gained this frame.
	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (y.HasValue) distance = Vector3.up * (y.Value - Position.y);
		y = null;
		float t = Mathf.Min(1f, (elapsed - delay) / time);
		if (easeType == EaseType.easeInOutQuart) t = t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (1 - t) * (1 - t) * (1 - t) * (1 - t);
		Position += distance * (t - done);
		done = t;
		if (elapsed - delay >= time) Destroy(this);
	}
}
