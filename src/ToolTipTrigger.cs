/*
 * Shows a tooltip image through guiCanvas when a collider enters the trigger, and hides it on exit
 * or when the trigger is disabled. Each show or hide sets the tooltip sound to 3 or 0. On enable
 * the trigger turns itself off once the saved level counter for the current world has reached
 * LevelData.nextLevelCounter, using world 0 when worldIndex is negative. The static
 * showAllwaysToolTip overrides that choice for every instance.
 */
using UnityEngine;

public class ToolTipTrigger : MonoBehaviour {

    public string[] texts = new string[2];
    public BasicUI guiCanvas = null;
    bool active = true;
    public GameObject toolTipImg = null;

    static bool showAllwaysToolTip = false;

    void OnEnable()
    {
        // If either singleton is missing, active keeps its current value.
        if (LevelData.Instance && Scores.Instance)
        {
            if (LevelData.Instance.worldIndex < 0)
            {
                if (Scores.Instance.worlds[0].levelCounter >= LevelData.Instance.nextLevelCounter)
                    active = false;
            }
            else
            {
                if (Scores.Instance.worlds[LevelData.Instance.worldIndex].levelCounter >= LevelData.Instance.nextLevelCounter)
                    active = false;
            }
        }
    }

    void OnDisable()
    {
        if (!guiCanvas)
            return;

        // This condition is the same as showAllwaysToolTip || active.
        if (showAllwaysToolTip || (active && !showAllwaysToolTip))
        {
            guiCanvas.HideToolTip(toolTipImg);

			if (SoundManager.Instance != null)
			{
				SoundManager.Instance.ToolTipInfoInOut(0);
			}
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!guiCanvas)
            return;

        if (showAllwaysToolTip || (active && !showAllwaysToolTip))
        {
            guiCanvas.ShowToolTip(toolTipImg);

			if (SoundManager.Instance != null)
			{
				// SoundManager resets this value to 1.5 after 0.1 s.
				SoundManager.Instance.ToolTipInfoInOut(3);
			}
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (!guiCanvas)
            return;

        if (showAllwaysToolTip || (active && !showAllwaysToolTip))
        {
            guiCanvas.HideToolTip(toolTipImg);

			if (SoundManager.Instance != null)
			{
				SoundManager.Instance.ToolTipInfoInOut(0);
			}
        }
    }
}
