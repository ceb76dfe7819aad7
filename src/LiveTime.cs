using UnityEngine;

public class LiveTime : MonoBehaviour {


	public float liveTime = 1;
	float startLiveTime = 0;

	private void OnEnable() {
		startLiveTime = Time.time;
	}

	// Update is called once per frame
	void Update() {
		// Destroys the object liveTime seconds after it was enabled.
		if(startLiveTime + liveTime <= Time.time) {
			Destroy(gameObject);
		}
	}
}
