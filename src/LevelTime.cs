using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelTime : MonoBehaviour {


	/// <summary>
	/// Zeit welche die Spieler haben, um ein Level erfolgreich zu beenden
	/// </summary>
	public int totalPlayTime = 30;

	/// <summary>
	/// Aktuell verbleibende Zeit der Spieler, um das Level erfolgreich zu beenden
	/// </summary>
	[HideInInspector]
	public int currentPlayTime = 0;

	/// <summary>
	/// Startzeit vom Levelstart
	/// </summary>
	[HideInInspector]
	public int startLevelTime = 0;

	/// <summary>
	/// Referenz für den widergabe Zeit/Score -> im Level und endScreen-
	/// </summary>
	public BasicUI guiCanvas = null;

	bool youLose = false;


	/// <summary>
	/// Stoppt den Timer während einer startphase (Platformen bauhen sich auf)
	/// </summary>
	public bool startTimer = false;

	/// <summary>
	/// Level start
	/// </summary>
	public void OnEnable() {
		startLevelTime = (int)Time.time;
		currentPlayTime = totalPlayTime;
		if(guiCanvas && guiCanvas.timeText) {
			guiCanvas.timeText.text = currentPlayTime.ToString();
		}
	}

	// Update is called once per frame
	void Update() {
		if(!startTimer) {
			return;
		}
		// Remaining time in whole seconds: with 30 s total, started at 100 and now 112.7, it is 30
		// - 12 = 18.
		currentPlayTime = totalPlayTime - ((int)Time.time - startLevelTime);

		// Text update
		if(guiCanvas && guiCanvas.timeText && guiCanvas.timeRingImage) {
			guiCanvas.timeText.text = currentPlayTime.ToString();
			guiCanvas.timeRingImage.fillAmount = (float)currentPlayTime / (float)totalPlayTime;
		}

		// Zeit vorbei & Spieler ist noch in der Scene
		if(currentPlayTime <= 0 && guiCanvas && !youLose) {
			if(LevelData.Instance.targetRespawnFallCollider != null) {
				LevelData.Instance.targetRespawnFallCollider.ActivateRestartLevel(LevelData.Instance.targetPlayer);
			}
			youLose = true;
		}
		if(SoundManager.Instance != null) {
			SoundManager.Instance.SetMusicTimerValue(currentPlayTime, totalPlayTime);
		}
	}

	/// <summary>
	/// Score-Wert berechen
	/// </summary>
	/// <returns></returns>
	public int GetScore() {
		// Score is the elapsed whole seconds since the timer last started.
		return (int)Time.time - startLevelTime;
	}

	public void RestartTimer() {
		youLose = false;
		startTimer = true;
		startLevelTime = (int)Time.time;
		currentPlayTime = totalPlayTime;
	}
}
