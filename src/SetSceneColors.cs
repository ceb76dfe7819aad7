/*
 * Colors material slot 1 of the main renderer and the ground renderer's material with the colors
 * GlobalVariables holds for the next level; nothing changes unless both renderers are set.
 */
using UnityEngine;

public class SetSceneColors : MonoBehaviour
{
    public MeshRenderer mainColorRenderer;
    public MeshRenderer groundColorRenderer;

    void Start()
    {
        if (mainColorRenderer != null && groundColorRenderer != null)
        {
            Material[] tempMatArray = mainColorRenderer.materials;
            tempMatArray[1].color = GlobalVariables.nextLevelMainColor; // the main side to have a backgorund color
            mainColorRenderer.materials = tempMatArray;

            groundColorRenderer.material.color = GlobalVariables.nextLevelGroundColor;
        }
    }
}
