/*
 * Level tile the player must land on. It starts lowered to levelPlatformDownYPos and rises when
 * building starts. Each landing is then judged by the player's color and shape: a good landing
 * marks it hited and, on the end platform, triggers the win. A bad landing asks the level's
 * respawn FallCollider to restart. Leaving a hited tile lowers it, and Reactivate raises it again.
 * With a PingPongMovement attached, the heights come from its points, and the tile is released to
 * shuttle once it has risen.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

	/// <summary>
	/// Welche Farbe muss auf der Plattform sein
	/// </summary>
	public Player.ColorEnum platformColor = Player.ColorEnum.white;
	/// <summary>
	/// Welcher Form muss auf der Plattform sein
	/// </summary>
	public Player.ShapeEnum platformShape = Player.ShapeEnum.cube;

	public Renderer renderComp;

	public int hitedMaterialIndex = 0;


	/// <summary>
	/// Info: used in LevelData to build the level
	/// </summary>
	public bool hited = false;

	public BasicUI basicUIComp = null;


	/// <summary>
	/// Endzeil in einem Level, danach kommt ein Sieges-Interface
	/// </summary>
	public bool endPlatform = false;
	public GameObject endPointObject = null;

	public bool isWalkable = true;

	Vector3 currentPosTarget;
	bool isHighMoving;
	Vector3 downPos, normalPos;

	PingPongMovement pingPongMovementComponent;

	public void OnEnable() {
		pingPongMovementComponent = gameObject.GetComponent(typeof(PingPongMovement)) as PingPongMovement;
		if(pingPongMovementComponent != null) {
			pingPongMovementComponent.SetPositions();
			// Platforms start lowered at levelPlatformDownYPos and rise during the build;
			// shuttling ones start under point a.
			Vector3 newPos = pingPongMovementComponent.aPosition;
			newPos.y = GlobalVariables.levelPlatformDownYPos;
			gameObject.transform.position = newPos;
		}else {
			// normalPos keeps the placed position as the target for rising; downPos is the same x
			// and z at the lowered height.
			normalPos = gameObject.transform.position;
			downPos = gameObject.transform.position;
			downPos.y = GlobalVariables.levelPlatformDownYPos;
			gameObject.transform.position = downPos;
		}
		SetMaterialColorToLevelColor();
	}


	// Update is called once per frame
	void FixedUpdate() {
		// Moves at platformYMovingSpeed until within 0.05, then snaps. At 2 units per second and
		// deltaTime 0.02 it moves 0.04 per step.
		if(isHighMoving) {
			Vector3 direction = currentPosTarget - gameObject.transform.position;
			direction = direction.normalized;
			float distance = Vector3.Distance(currentPosTarget, gameObject.transform.position);
			if(distance > 0.05f) {
				gameObject.transform.position += direction * GlobalVariables.platformYMovingSpeed * Time.deltaTime;
			}else {
				// Shuttling starts only when a tile that has not been hit finishes rising.
				if(pingPongMovementComponent && !hited) {
					pingPongMovementComponent.canMove = true;
				}
				gameObject.transform.position = currentPosTarget;
				isHighMoving = false;
			}
		}

	}

	/// <summary>
	/// Colider mit dem Spieler
	/// </summary>
	/// <param name="other"></param>
	public void OnCollisionEnter(Collision other) {
		Player playerComp = other.gameObject.GetComponent(typeof(Player)) as Player;
		if(playerComp != null && playerComp.canMove) {
			// Centers the player once on x and z; the end platform leaves the player where it
			// landed.
			if(!playerComp.setTargetPos && !endPlatform) {
				playerComp.setTargetPos = true;
				Vector3 newPos = gameObject.transform.position;
				newPos.y = other.gameObject.transform.position.y;
				other.gameObject.transform.position = newPos;
			}

			if(!hited) {
				// The landing passes when color and shape both match or both differ. On a white
				// cube tile, a white cube or a black sphere passes, but a white sphere fails. Any
				// landing while isWalkable is false goes to the miss branch.
				if(platformColor == playerComp.playerColor && platformShape == playerComp.playerShape && isWalkable
					|| platformColor != playerComp.playerColor && platformShape != playerComp.playerShape && isWalkable) {
					// add Particle
					playerComp.AddCollisionParticle(this, true);
					// hited stops further judging, and the FallCollider rebuild looks for it to
					// decide what to raise.
					hited = true;
					// A win needs both endPlatform and an assigned basicUIComp.
					if(endPlatform && basicUIComp != null) {
						if(endPointObject) {
							Destroy(endPointObject);
						}
						playerComp.AddEndParticle(this);
						if(SoundManager.Instance != null) {
							SoundManager.Instance.Win();
						}
						if(LevelData.Instance != null) {
							basicUIComp.YouWin(LevelData.Instance.nextLevelCounter, LevelData.Instance.worldIndex);
						}
					}
				}else {
					playerComp.AddCollisionParticle(this, false);
					//Nach einem Fehler misslingt das Level und wird aus den Ursprungspunkt direkt  neu geladen
					if(LevelData.Instance.targetRespawnFallCollider != null) {
						LevelData.Instance.targetRespawnFallCollider.ActivateRestartLevel(playerComp);
					}
				}
			}
		}
	}

	public void OnCollisionExit(Collision other) {
		if(hited) {
			// A shuttling tile is lowered only while walkable with a recorded player; canMove is
			// cleared first so it stops shuttling.
			if(pingPongMovementComponent && isWalkable && pingPongMovementComponent.playerObject != null) {
				pingPongMovementComponent.canMove = false;
				MoveDown();
			}else if(pingPongMovementComponent == null) {
				MoveDown();
			}
		}
	}

	/// <summary>
	/// hochfahren
	/// </summary>
	public void MoveUp() {
		if(SoundManager.Instance != null) {
			SoundManager.Instance.PillarRise();
		}
		if(pingPongMovementComponent != null) {
			isHighMoving = true;
			currentPosTarget = pingPongMovementComponent.aPosition;

		}else {
			isHighMoving = true;
			currentPosTarget = normalPos;
		}
	}

	/// <summary>
	/// Platte wieder runterfahren
	/// </summary>
	public void MoveDown() {
		if(SoundManager.Instance != null) {
			SoundManager.Instance.PillarFall();
		}
		if(pingPongMovementComponent != null) {
			isHighMoving = true;
			// targetPoint already names the next end, so a target of a means the tile sits at b
			// and sinks there.
			if(pingPongMovementComponent.targetPoint == pingPongMovementComponent.aPosition) {
				currentPosTarget = pingPongMovementComponent.bPosition;
				currentPosTarget.y = GlobalVariables.levelPlatformDownYPos;

			}else if(pingPongMovementComponent.targetPoint == pingPongMovementComponent.bPosition) {
				currentPosTarget = pingPongMovementComponent.aPosition;
				currentPosTarget.y = GlobalVariables.levelPlatformDownYPos;
			}

		}else {
			isHighMoving = true;
			currentPosTarget = downPos;
		}
	}


	public void StartBuilding() {
		MoveUp();
	}


	/// <summary>
	/// An unhit shuttling tile is only moved back to point a. A hit tile is reset to unhit and
	/// walkable, then raised.
	/// </summary>
	public void Reactivate() {
		if(!hited && pingPongMovementComponent != null) {
			gameObject.transform.position = pingPongMovementComponent.aPosition;
		}
		if(!hited) {
			return;
		}
		hited = false;
		isWalkable = true;
		MoveUp();
	}

	public void SetMaterialColorToLevelColor() {
		if(renderComp != null) {
			Material[] materials = renderComp.materials;
			// Tints the material at hitedMaterialIndex with the level color, looking up the object
			// tagged levelData on each call.
			materials[hitedMaterialIndex].color = GameObject.FindGameObjectWithTag("levelData").GetComponent<LevelData>().GetLevelColor();
			renderComp.materials = materials;
		}
	}

}
