/*
 * Sets up one level-select button from the saved progress in Scores. On Awake the level is locked
 * when levelUnlockValue exceeds the world's levelCounter; a locked button gets the locked
 * material, a locked label and hidden stars, an open one gets its label and zero to three stars. A
 * press on an open button stores the scene name and loads the loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowLevelButton : MonoBehaviour, IPointerDownHandler
{
	public Text textObj = null;
	public int worldIndex = 0;
	public int levelUnlockValue = 0;
	public string loadLevelName = string.Empty;
	private bool levelLocked = false;

	public Image[] scoreImages = null;
	public Sprite scoreFullSprite = null;


	public bool alwaysLocked = false;

	public MeshRenderer platformMesh = null;
	public Material lockedMaterial = null;

	void Awake ()
	{
		if (Scores.Instance != null)
		{
			// Example: with levelCounter 2 the levels with indexes 0 to 2 are open and index 3 is
			// locked.
			if(levelUnlockValue > Scores.Instance.worlds[worldIndex].levelCounter)
			{
				levelLocked = true;
			}

			// && binds tighter than ||, so alwaysLocked alone forces the locked view, while a
			// locked level without textObj takes neither branch.
			if (levelLocked && textObj != null || alwaysLocked)
			{
                if (platformMesh != null && lockedMaterial != null)
                {
                    // The materials array is edited as a copy and assigned back so the renderer
                    // picks up the replaced slot.
                    Material[] tempMatArray = platformMesh.materials;
                    tempMatArray[1] = lockedMaterial;
                    platformMesh.materials = tempMatArray;
                }

				if (textObj != null)
				{
					// Indexes are shown one-based: world 0, level 2 reads "Level 1-3".
					textObj.text = "Level " + (worldIndex + 1) + "-" + (levelUnlockValue + 1) + "\nLocked";
				}
				HideScoreImages();
			}
			else if (!levelLocked)
			{
				textObj.text = "Level " + (worldIndex + 1) + "-" + (levelUnlockValue + 1);
				// The fraction of maxTime saved. Example: maxTime 60 and bestTime 20 give 0.67,
				// which earns two stars. A bestTime of 0 counts as unplayed and shows no stars.
				float score = Scores.Instance.worlds[worldIndex].scores[levelUnlockValue].bestTime == 0 ? 0 : (float)(Scores.Instance.worlds[worldIndex].scores[levelUnlockValue].maxTime - Scores.Instance.worlds[worldIndex].scores[levelUnlockValue].bestTime) / (float)Scores.Instance.worlds[worldIndex].scores[levelUnlockValue].maxTime;
				ShowScoreImages(score);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (!levelLocked && !alwaysLocked) // if the level is unlocked we load the level
		{
            // Time scale is set back to 1 so the loaded scene runs at normal speed whatever it was
            // before.
            Time.timeScale = 1f;
            GlobalVariables.nextLevelName = "World" + worldIndex + "-" + loadLevelName;
			SceneManager.LoadScene("loadingScene");
		}
	}

	private void ShowScoreImages(float score)
	{
        if (scoreImages.Length != 3 || scoreFullSprite == null)
        {
            return;
        }

        // Stars fill in a chain: above 0 one, above 0.4 two, above 0.7 three; a null image stops
        // the chain at that star.
        if (score > 0 && scoreImages[0] != null)
        {
            scoreImages[0].sprite = scoreFullSprite;

            if (score > 0.4f && scoreImages[1] != null)
            {
                scoreImages[1].sprite = scoreFullSprite;

                if (score > 0.7f && scoreImages[2] != null)
                {
                    scoreImages[2].sprite = scoreFullSprite;
                }
            }
        }
    }

    private void HideScoreImages()
	{
        if (scoreImages.Length != 3)
        {
            return;
        }

        foreach (Image i in scoreImages)
        {
            i.gameObject.SetActive(false);
        }
    }
}
