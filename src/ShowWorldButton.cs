/*
 * Decides whether a world button is open: world 0 always is, any other only once the previous
 * world's levelCounter reaches 3. An open button appends the count of levels with a nonzero
 * bestTime over the world's total; a press loads loadLevelName directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowWorldButton : MonoBehaviour, IPointerDownHandler
{
	public Text textObj = null;
	public int worldIndex = 0;
	public string loadLevelName = string.Empty;
	private bool worldLocked = false;
	private string label = null;

	void OnEnable()
	{
		if (Scores.Instance != null)
		{
			if(worldIndex == 0)
			{
				worldLocked = false;
			}
			else if(3 > Scores.Instance.worlds[worldIndex-1].levelCounter)
			{
				worldLocked = true;
			}

			if (worldLocked && textObj != null)
			{
				textObj.text = "Locked";
			}
			else if (!worldLocked && textObj != null)
			{
				int levelCounter = 0;

				foreach(Scores.ScoreTimes scoreTimes in Scores.Instance.worlds[worldIndex].scores)
				{
					if(scoreTimes.bestTime != 0)
						levelCounter++;
				}

				// The count follows the button's own text, kept from the first enable.
				if (label == null)
					label = textObj.text;
				textObj.text = label + " " + levelCounter + "/" + Scores.Instance.worlds[worldIndex].scores.Length;
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(!worldLocked)
		{
            Time.timeScale = 1f;
            SceneManager.LoadScene(loadLevelName);
		}
    }
}
