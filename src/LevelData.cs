using UnityEngine;

/// <summary>
/// Main
/// </summary>
public class LevelData : MonoBehaviour {

	public static LevelData Instance;

	/// <summary>
	/// welche Welt es ist
	/// </summary>
	public int worldIndex = 0;

	/// <summary>
	/// Wird für das geschriebene Level und neutral einmalig geladenes Level benötigt
	/// </summary>
	public int nextLevelCounter = 1;
	/// <summary>
	/// Level soll die Farben von der Welt.xml übernehmen.
	/// </summary>
	public bool getLevelColorFromData = true;

	bool colorAreNewSeted = false;

	public Color levelColor = Color.blue;

	public Color backgroundLevelColor;
	public MeshRenderer backgroundPlaneRenderer;

	/// <summary>
	/// Plattformen bauen höher/schneller. 2 für 2* schneller bauen.
	/// </summary>
	public float buildingSpeedMultiplier = 1;

	#region set in runtime Variables
	public Player targetPlayer;

	public FallCollider targetRespawnFallCollider;
	#endregion

	/// <summary>
	/// Lvl-Objekt wird in Schritte zerlegt
	/// </summary>
	[System.Serializable]
	public class LevelBuildSteps {
		public GameObject[] obj;
	}

	/// <summary>
	/// Lvl-Objekt, dass im FallCollider genutzt wird um geladene Objekt "neu zu bauen"
	/// </summary>
	public LevelBuildSteps[] levelBuildSteps;

	void OnEnable() {
		// The enabled LevelData becomes the static Instance; the last one enabled wins.
		Instance = this;
		// Colours are read from Scores only once; GetLevelColor may already have loaded them
		// before OnEnable.
		if(!colorAreNewSeted && getLevelColorFromData) {
			// Info: allow Level selection from main menu in editor
			GetColorFromData();
		}

		SetBackgroundLevelColor();

		if(SoundManager.Instance != null) {
			// Background music values change only for a negative worldIndex.
			if(worldIndex < 0) {
				SoundManager.Instance.ChangeBackGroundMusicValues(worldIndex);
			}
			SoundManager.Instance.LevelStart();
		}
	}


	private void SetBackgroundLevelColor() {
		if(backgroundPlaneRenderer != null) {
			// color variable icht straight to material, there for begin and end color will be the same.
			// This because there was a strange color change from material to lvl price
			backgroundPlaneRenderer.material.color = backgroundLevelColor;
		}
	}

	/// <summary>
	/// Farben laden
	/// </summary>
	void GetColorFromData() {
		if(Scores.Instance != null) {
			// A negative worldIndex uses the general colours of Scores instead of a world entry; a
			// non-negative one must be a valid index into worlds.
			if(worldIndex >= 0) {
				levelColor = Scores.Instance.worlds[worldIndex].mainColor;
				backgroundLevelColor = Scores.Instance.worlds[worldIndex].groundColor;
				colorAreNewSeted = true;
			}else {
				levelColor = Scores.Instance.mainColor;
				backgroundLevelColor = Scores.Instance.groundColor;
				colorAreNewSeted = true;
			}
		}
	}

	public Color GetLevelColor() {
		if(!colorAreNewSeted && getLevelColorFromData) {
			GetColorFromData();
		}
		return levelColor;
	}

}
