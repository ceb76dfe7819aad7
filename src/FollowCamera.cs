using UnityEngine;

/// <summary>
/// Mit der Kamera dem Player folgen.
/// </summary>
public class FollowCamera : MonoBehaviour {

	/// <summary>
	/// Objekt, dem die Kamera folgt. Ohne Zuweisung wird der Spieler gesucht.
	/// </summary>
	public GameObject followingObject;

	// Wie lange benötigt die Kamera um sich zu dem folgenden Objekt zu bewegen
	public float movementSpeed = 1;

	// Position vom Ziel.
	Vector3 followObjPos;
	// Position von diesem Objekt
	Vector3 objectPos;


	/// <summary>
	/// Found by tag in OnEnable when not assigned.
	/// </summary>
	public LevelTime levelTimeComp = null;

	bool isTrigger = false;

	private void OnEnable() {
		if(followingObject == null) {
			followingObject = GameObject.FindGameObjectWithTag("player");
		}
		if(levelTimeComp == null) {
			GameObject timerControllerObj = GameObject.FindGameObjectWithTag("TimeController");
			if(timerControllerObj != null) {
				levelTimeComp = timerControllerObj.GetComponent(typeof(LevelTime)) as LevelTime;
			}
		}
	}

	void FixedUpdate() {
		if(followingObject == null) {
			return;
		}

		followObjPos = followingObject.transform.position;

		objectPos = gameObject.transform.position;

		float distance = Vector3.Distance(followObjPos, objectPos);
		// Distance is never negative, so this branch always runs.
		if(distance >= 0) {

			Vector3 direction = followingObject.transform.position - gameObject.transform.position;
			direction = direction.normalized * movementSpeed;

			Vector3 approximatePos = gameObject.transform.position + direction * Time.deltaTime;
			float approximateDistance = Vector3.Distance(approximatePos, objectPos);
			// Snaps onto the target when one step would overshoot it, so the camera does not
			// oscillate around it.
			if(distance > approximateDistance) {
				gameObject.transform.position += direction * Time.deltaTime;
			}else {
				gameObject.transform.position = followObjPos;
			}

		}
	}

	/// <summary>
	/// The first time the followed player reaches the camera trigger, movement, gravity and the
	/// level timer start; later entries are ignored.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		if(isTrigger) {
			return;
		}
		if(followingObject != null && followingObject == other.gameObject) {
			Player playerComp = followingObject.GetComponent(typeof(Player)) as Player;
			if(playerComp) {
				playerComp.canMove = true;
				playerComp.ActivatePlayerGravity();
			}
			if(levelTimeComp) {
				levelTimeComp.startTimer = true;
				// Truncated to whole seconds, matching how LevelTime counts.
				levelTimeComp.startLevelTime = (int)Time.time;
			}
			isTrigger = true;
		}
	}
}
