/*
 * Level-select platform. On enable, its second material is swapped for the locked material or
 * tinted with the world's main color, depending on progress. A player landing on it is centered on
 * it and the level load button is shown; leaving hides the button.
 */
using UnityEngine;

public class LevelPlatform : MonoBehaviour {

	/// <summary>
	/// Zuweisen für das BasicUI Objekt in diesem Level
	/// </summary>
	public BasicUI basicUIComp;
	/// <summary>
	/// world Index
	/// </summary>
	public int worldIndex;
	public int levelUnlockValue;

	public MeshRenderer platformMesh;
	public Material lockedMaterial;


	private void OnEnable() {
		if(platformMesh != null && lockedMaterial != null && Scores.Instance != null) {
			// Locked when the required value exceeds the world's level counter. For example,
			// unlock value 3 with counter 2 is locked, while 2 with counter 2 is unlocked.
			if(levelUnlockValue > Scores.Instance.worlds[worldIndex].levelCounter) {
				Material[] mats = platformMesh.materials;
				mats[1] = lockedMaterial;
				platformMesh.materials = mats;
			}else {
				Material[] mats = platformMesh.materials;
				mats[1].color = Scores.Instance.worlds[worldIndex].mainColor;
				platformMesh.materials = mats;
			}
		}
	}

	/// <summary>
	/// Spieler steht auf der Plattform
	/// </summary>
	/// <param name="other"></param>
	private void OnCollisionEnter(Collision other) {
		Player playerComp = other.gameObject.GetComponent(typeof(Player)) as Player;
		// setTargetPos limits this to the first landing; x and z take the platform's values, and
		// the player keeps its own height.
		if(playerComp != null && !playerComp.setTargetPos) {
			playerComp.setTargetPos = true;
			Vector3 newPos = gameObject.transform.position;
			newPos.y = other.gameObject.transform.position.y;
			other.gameObject.transform.position = newPos;
		}
		if(basicUIComp != null)
			basicUIComp.ActivateLevelLoadButton(worldIndex, levelUnlockValue);
	}
	private void OnCollisionExit(Collision other) {
		if(basicUIComp != null)
			basicUIComp.HideLodeLevelButton();
	}
}
