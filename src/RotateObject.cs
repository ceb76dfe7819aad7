/*
 * Spins the object about its own Y axis on every physics step and, when setLevelMaterialColor is
 * on, tints one material slot with the level color once each time it is enabled.
 */
using UnityEngine;

/// <summary>
/// This script give every object an rotation
/// </summary>
public class RotateObject : MonoBehaviour
{
	public float rotationSpeed = 2f;
    public bool setLevelMaterialColor = false;
    public int levelMaterialColorIndex = 0;

    void OnEnable()
    {
        SetMaterialColorToLevelColor();
    }

    void FixedUpdate ()
	{
		// Inside FixedUpdate deltaTime is the fixed step, so the default speed of 2 turns 20
		// degrees per second.
		transform.Rotate (0, 10 * rotationSpeed * Time.deltaTime, 0);
	}

    public void SetMaterialColorToLevelColor()
    {
        if (!setLevelMaterialColor)
        {
            return;
        }

        Renderer renderer = gameObject.GetComponent(typeof(Renderer)) as Renderer;

        if (renderer != null)
        {
            Material[] tempMatArray = renderer.materials;
            tempMatArray[levelMaterialColorIndex].color = GameObject.FindGameObjectWithTag("levelData").GetComponent<LevelData>().GetLevelColor();
            renderer.materials = tempMatArray;
        }
    }
}
