/*
 * Static fields that keep values across scene loads: the next level's colors, world index and
 * scene name, the platform build height and speed, the language list with its selected index, and
 * volumes.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour {

	public static Color nextLevelMainColor;
	public static Color nextLevelGroundColor;

	public static float nextLevelWorldIndex;

	/// <summary>
	/// LoadScene loads the scene named here asynchronously, so this must be set before that scene
	/// starts.
	/// </summary>
	public static string nextLevelName = string.Empty;

	// X,Z bleiben, Y wird nicht beachtet
	public static float levelPlatformDownYPos = -1.6f;

	// Geschwindigkeit wie schnell gebeut wird.
	public static float platformYMovingSpeed = 2.0f;

	public static string[] languages = new string[] { "English" , "Deutsch" };
	public static int languagesIndex = 0;

	[Range(0, 1)]
	public static float musicVolume = 1.0f;
	[Range(0, 1)]
	public static float soundFXVolume = 1.0f;
}
