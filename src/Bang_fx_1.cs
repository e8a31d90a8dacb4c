/// <summary>
/// Plays a short particle burst. Emission turns on after delay, turns off 0.1 s later, and the
/// object is destroyed delay + 3 s after start.
/// </summary>
public class Bang_fx_1 : UnityEngine.MonoBehaviour {
	public float delay = 0.1f;
	
	void Start () {
		Invoke("StartFX", delay);
		Invoke("Stop", delay+0.1f);
		Invoke("Remove", delay + 3f);
	}

	void StartFX(){
		particleEmitter.emit = true;
	}

	void Stop(){
		particleEmitter.emit = false;
	}

	void Remove(){
		Destroy(gameObject);
	}
}
