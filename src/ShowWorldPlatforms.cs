/*
 * Hides its own object when the previous world's levelCounter is below 5 and shows it otherwise;
 * world 0 is always shown and nothing changes without Scores.
 */
using UnityEngine;

public class ShowWorldPlatforms : MonoBehaviour
{
    public int worldIndex = 0;
    private bool worldLocked = false;

    void OnEnable()
    {
        if (Scores.Instance != null)
        {
            if (worldIndex == 0)
            {
                worldLocked = false;
            }
            else if (5 > Scores.Instance.worlds[worldIndex - 1].levelCounter)
            {
                worldLocked = true;
            }

            if (worldLocked)
            {
                gameObject.SetActive(false);
            }
            else if (!worldLocked)
            {
                gameObject.SetActive(true);
            }
        }
    }
}
