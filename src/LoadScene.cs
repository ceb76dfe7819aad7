using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {
	// Start is called before the first frame update
	void Start() {
		// Loads the scene named in GlobalVariables.nextLevelName as soon as this object starts.
		SceneManager.LoadSceneAsync(GlobalVariables.nextLevelName);
	}

	// Update is called once per frame
	void Update() {

	}
}
