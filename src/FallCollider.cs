using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger volume that restarts the level when the player falls in; it can hand the restart on to
/// another FallCollider given in reactivateFallCollider.
/// </summary>
public class FallCollider : MonoBehaviour {

	public GameObject respawnPlatform;

	Player player;

	public float waitingTime = 0.5f;

	float startFallTime = 0;

	bool startTimer = false;

	public GameObject reactivateFallCollider;

	FallCollider reactivateFallColiderComp;

	/// <summary>
	/// Level-Knopf gedrückt -> andere Kollider löschen
	/// </summary>
	bool isActive = false;

	/// <summary>
	/// Wird für Zeit nullsetzen benötigt
	/// </summary>
	LevelTime timer;

	/// <summary>
	/// Um alle Plattformen in diesem Level wieder zu aktivieren oder zu bauen
	/// </summary>
	LevelData data;


	private void Start() {
		// The most recently started FallCollider becomes the one LevelTime and Platform use for
		// restarts.
		LevelData.Instance.targetRespawnFallCollider = this;
		isActive = true;
		GameObject timerObj = GameObject.FindGameObjectWithTag("TimeController");
		if(timerObj != null)
			timer = timerObj.GetComponent(typeof(LevelTime)) as LevelTime;
		GameObject levelDataObj = GameObject.FindGameObjectWithTag("levelData");
		if(levelDataObj != null)
			data = levelDataObj.GetComponent(typeof(LevelData)) as LevelData;
		// Only a collider without a forwarding target builds the level at start, so a level with a
		// chain of colliders builds once.
		if(reactivateFallCollider != null) {
			reactivateFallColiderComp = reactivateFallCollider.GetComponent(typeof(FallCollider)) as FallCollider;
		}else {
			StartCoroutine(StartLevelBuilding());
		}

	}


	// Update is called once per frame
	void Update() {
		if(!isActive) {
			return;
		}
		// ReplacePlayer runs once, waitingTime seconds after Restart, to put the player back
		// before the rebuild coroutine places it again.
		if(startTimer && startFallTime + waitingTime <= Time.time) {
			ReplacePlayer(player);
			startTimer = false;
		}
	}

	/// <summary>
	/// when player in Trigger
	/// </summary>
	/// <param name="other">Player Collider</param>
	public void OnTriggerEnter(Collider other) {
		print(gameObject.name);
		if(!isActive) {
			return;
		}
		// While a restart is pending, further entries are ignored so the level is not rebuilt
		// twice.
		if(respawnPlatform && !startTimer) {
			player = other.gameObject.GetComponent(typeof(Player)) as Player;
			if(player != null) {
				ActivateRestartLevel(player);
			}
		}
	}

	/// <summary>
	/// Level nach fehler neu laden
	/// </summary>
	/// <param name="player"></param>
	public void ActivateRestartLevel(Player player) {
		// Forwarding activates the target collider and lets it run the restart, then disables this
		// one, so only one collider stays live.
		if(reactivateFallCollider != null && reactivateFallColiderComp != null) {
			reactivateFallCollider.SetActive(true);
			reactivateFallColiderComp.Restart(player);
			gameObject.SetActive(false);
		}else {
			Restart(player);
		}
	}

	/// <summary>
	/// Level Neu laden.
	/// Spieler in die Mitte setzen, Plattformen neu bauen, Spieler setzen & Timer neu starten
	/// </summary>
	/// <param name="player"></param>
	public void Restart(Player player) {
		// While this collider's restart is pending, a second one (handed on by another collider) is
		// ignored.
		if(startTimer) {
			return;
		}
		// A negative worldIndex skips the wrong-step sound.
		if(SoundManager.Instance != null && LevelData.Instance.worldIndex >= 0) {
			SoundManager.Instance.Wrong();
		}
		this.player = player;
		// The player is frozen and the level timer stopped until the rebuild coroutine releases
		// both.
		this.player.canMove = false;
		startTimer = true;
		startFallTime = Time.time;
		if(timer != null)
			timer.startTimer = false;
		// A target that forwarding has just activated has not run Start yet, so its data is
		// looked up here.
		if(data == null)
			data = LevelData.Instance;
		StartCoroutine(ReActivateAllPlatforms());
	}

	/// <summary>
	/// Player Objekt neu spawnen
	/// Gravity zurücksetzen. 
	/// </summary>
	/// <param name="player"></param>
	public void ReplacePlayer(Player player) {
		// Gravity stays off until ReActivateAllPlatforms turns it back on, so the player does not
		// drop while tiles are still rising.
		player.DeactivatePlayerGravity();
		if(player.playerShape == Player.ShapeEnum.sphere) {
			player.SwitchShape();
		}
		if(player.playerColor == Player.ColorEnum.black) {
			player.SwitchColor();
		}

		Vector3 newPos = respawnPlatform.transform.position;
		Platform platformComp = respawnPlatform.GetComponent(typeof(Platform)) as Platform;
		// A Platform target spawns at a fixed height of 0.5 because the platform may still be
		// rising; any other object spawns 0.5 above its current height.
		if(platformComp != null) {
			newPos.y = 0.5f;
		}else {
			newPos.y = newPos.y + 0.5f;
		}
		player.gameObject.transform.position = newPos;
		player.rotatorObject.transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Alle Plattformen wieder aktivieren
	/// </summary>
	/// <returns></returns>
	IEnumerator ReActivateAllPlatforms() {
		bool wait = false;
		// Only used tiles and inactive colour switches are rebuilt; a step with nothing to rebuild
		// adds no delay. With buildingSpeedMultiplier 2, each step waits 0.1 s.
		foreach(LevelData.LevelBuildSteps steps in data.levelBuildSteps) {
			wait = false;
			foreach(GameObject obj in steps.obj) {
				AnimatedPlatform animatedPlatformComp = obj.GetComponent(typeof(AnimatedPlatform)) as AnimatedPlatform;
				if(animatedPlatformComp != null && animatedPlatformComp.hited) {
					animatedPlatformComp.ReactivateAnimation();
					wait = true;
				}else {
					Platform platformComp = obj.GetComponent(typeof(Platform)) as Platform;
					if(platformComp != null && platformComp.hited) {
						platformComp.Reactivate();
						wait = true;
					}else {
						SwitchColor switchColor = obj.GetComponent(typeof(SwitchColor)) as SwitchColor;
						if(switchColor != null && !switchColor.isActive) {
							switchColor.Reactivate();
							wait = true;
						}
					}
				}
			}
			if(wait) {
				yield return new WaitForSeconds(0.05f * data.buildingSpeedMultiplier);
			}
		}

		// A 0.5 s pause after the last step before the timer restarts and the player is placed.
		yield return new WaitForSeconds(0.5f);
		if(timer != null) {
			timer.RestartTimer();
		}
		// Player neue platzieren
		ReplacePlayer(player);
		player.canMove = true;
		if(player.playerShape == Player.ShapeEnum.sphere) {
			player.SwitchShape();
		}
		player.ActivatePlayerGravity();
		player.rotatorObject.transform.rotation = Quaternion.identity;
		// Clearing player lets the next OnTriggerEnter pick up a fresh Player reference.
		player = null;
	}

	IEnumerator StartLevelBuilding() {
		// Every step waits, even an empty one; each object is built by the first of
		// AnimatedPlatform, Platform or SwitchColor it carries.
		foreach(LevelData.LevelBuildSteps steps in data.levelBuildSteps) {
			foreach(GameObject obj in steps.obj) {
				AnimatedPlatform animatedPlatformComp = obj.GetComponent(typeof(AnimatedPlatform)) as AnimatedPlatform;
				if(animatedPlatformComp != null) {
					animatedPlatformComp.StartBuilding();
				}else {
					Platform platformComp = obj.GetComponent(typeof(Platform)) as Platform;
					if(platformComp != null) {
						platformComp.StartBuilding();
					}else {
						SwitchColor switchColor = obj.GetComponent(typeof(SwitchColor)) as SwitchColor;
						if(switchColor != null) {
							switchColor.StartBuilding();
						}
					}
				}
			}
			yield return new WaitForSeconds(0.05f * data.buildingSpeedMultiplier);
		}

	}
}
