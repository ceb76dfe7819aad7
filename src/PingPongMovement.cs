/*
 * Shuttles a platform between two points offset from its start, waits waitingTime at each end, and
 * carries a recorded player along. Platform calls SetPositions on enable and sets canMove once the
 * platform has risen. While it moves, the platform is unwalkable, the player is frozen and
 * kinematic, and both fall colliders are off. On arrival the player is released and the fall
 * collider named for the reached end is switched on. The FMOD parameter PlatMove is 1 while
 * moving, 2 on arrival and 0 one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PingPongMovement : MonoBehaviour {

	public bool canMove = false;
	public Platform platformComp;

	public Vector3 aPositionFromStartPoint = new Vector3(0, 0, 0);
	[HideInInspector]
	public Vector3 aPosition = new Vector3(0, 0, 0);
	public Vector3 bPositionFromStartPoint = new Vector3(0, 0, 0);
	[HideInInspector]
	public Vector3 bPosition = new Vector3(0, 0, 0);

	/// <summary>
	/// Wie lange wartet die Platte bis der Spieler läuft.
	/// </summary>
	public float waitingTime = 2;
	public float movementSpeed = 3;

	float startWaitingTime = 0;

	float nextMovingTime = 0;

	[HideInInspector]
	public Vector3 targetPoint = new Vector3(0, 0, 0);

	public GameObject playerObject = null;

	public GameObject aFallCollider, bFallCollider;

	public FMODUnity.StudioEventEmitter soundEmitter;


	/// <summary>
	/// Offsets are added to the position at call time; the first move goes toward b after one full
	/// waitingTime.
	/// </summary>
	public void SetPositions() {
		aPosition = gameObject.transform.position + aPositionFromStartPoint;
		bPosition = gameObject.transform.position + bPositionFromStartPoint;
		nextMovingTime = Time.time + waitingTime;
		transform.position = aPosition;
		targetPoint = bPosition;
	}


	private void FixedUpdate() {
		if(platformComp == null || !canMove) {
			return;
		}
		if(nextMovingTime <= Time.time) {
			platformComp.isWalkable = false;
			if(playerObject != null) {
				playerObject.GetComponent<Player>().canMove = false;
				playerObject.GetComponent<Rigidbody>().isKinematic = true;
				if(aFallCollider && bFallCollider) {
					aFallCollider.SetActive(false);
					bFallCollider.SetActive(false);
				}
			}

			Vector3 currentPos = gameObject.transform.position;
			float distance = Vector3.Distance(targetPoint, currentPos);
			Vector3 direction = targetPoint - currentPos;
			direction = direction.normalized * movementSpeed;
			// The step length is compared with the remaining distance. With speed 3 and deltaTime
			// 0.02 the step is 0.06, so a remaining 0.05 snaps to the target.
			Vector3 approximatePos = currentPos + direction * Time.deltaTime;
			float approximateDistance = Vector3.Distance(approximatePos, currentPos);
			if(distance > approximateDistance && distance > 0.01f) {
				PlateMoveStart();
				gameObject.transform.position += direction * Time.deltaTime;
				if(playerObject != null) {
					playerObject.transform.position += direction * Time.deltaTime;
				}
			}else {
				PlateMoveEnd();
				gameObject.transform.position = targetPoint;
				if(playerObject) {
					Vector3 playerEndPos = targetPoint;
					playerEndPos.y = playerObject.transform.position.y;
					playerObject.transform.position = playerEndPos;
				}
				nextMovingTime = Time.time + waitingTime;
				// wenn ein Spieler auf der Plattform steht, wird kurzer gestoppt damit sich die Plattformen nicht übereinander bewegen
				platformComp.isWalkable = true;
				if(playerObject != null) {
					playerObject.GetComponent<Player>().canMove = true;
					playerObject.GetComponent<Rigidbody>().isKinematic = false;
				}
				// Targets alternate: after arriving at a the next target is b, and the reverse.
				if(targetPoint == aPosition) {
					targetPoint = bPosition;
					if(aFallCollider && bFallCollider && playerObject != null) {
						aFallCollider.SetActive(true);
						bFallCollider.SetActive(false);
					}
				}else if(targetPoint == bPosition) {
					targetPoint = aPosition;
					if(aFallCollider && bFallCollider && playerObject) {
						aFallCollider.SetActive(false);
						bFallCollider.SetActive(true);
					}
				}
			}
		}
	}

	private void OnCollisionEnter(Collision other) {
		Player playerComp = other.gameObject.GetComponent(typeof(Player)) as Player;
		if(playerComp && platformComp.isWalkable) {
			// A first player landing on an idle platform cuts a longer remaining wait to 0.3
			// seconds. For example, with waitingTime 2 and 1.5 seconds left, the move starts 0.3
			// seconds later.
			if(playerObject == null && waitingTime > .3f && nextMovingTime > (Time.time + .3f)) {
				nextMovingTime = Time.time + .3f;
			}
			playerObject = other.gameObject;
		}
	}
	private void OnCollisionExit(Collision other) {
		// While moving, isWalkable is false, so the player stays recorded even if contact breaks
		// during transport.
		if(platformComp.isWalkable) {
			playerObject = null;
		}
	}

	// sound
	public void PlateMoveStart() {
		if(soundEmitter != null) {
			soundEmitter.SetParameter("PlatMove", 1);
		}
	}
	public void PlateMoveEnd() {
		if(soundEmitter != null) {
			soundEmitter.SetParameter("PlatMove", 2);
		}
		StartCoroutine(SetPlateMoveBack());
	}

	IEnumerator SetPlateMoveBack() {
		yield return new WaitForSeconds(1);
		if(soundEmitter != null) {
			soundEmitter.SetParameter("PlatMove", 0);
		}
	}
}
