/*
 * Keeps one persistent holder of per-world progress and settings. On enable it registers itself as
 * Instance, seeds the next-level colors, survives scene loads, reads saved scores and settings
 * from PlayerPrefs and then switches to build index 1. SaveGame and LoadGame walk the worlds and
 * their scores in the same order and build the same keys from the array positions. Settings use
 * their own marker key and are written separately from scores.
 */
using UnityEngine;

/// <summary>
/// Save the best Score, the level state (locked or not) from the Levels in the Mulitplayer Mode or Singleplayer Mode.
/// </summary>
public class Scores : MonoBehaviour
{
	public static Scores Instance = null;

    public Color mainColor;
    public Color groundColor;

    [SerializeField]
    public WorldInfo[] worlds;

    /// <summary>
    /// Setup the global variables
    /// </summary>
    void OnEnable()
    {
        Instance = this;

        GlobalVariables.nextLevelMainColor = mainColor;
        GlobalVariables.nextLevelGroundColor = groundColor;

        // Kept across scene loads so the worlds array filled by LoadGame stays readable from later
        // scenes.
        DontDestroyOnLoad(gameObject);
        LoadGame();
        LoadSettings();
        // Loading happens before the scene switch, so buttons in the next scene that read Instance
        // see the saved counters and times.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Delet all levelScores and level state (unlocked or not)
    /// </summary>
    public void DeletPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        // After the wipe the current settings are written back, so only scores and level counters
        // are lost.
        SaveSettings();
    }    

    /// <summary>
    /// Save best scores
    /// </summary>
    public void SaveGame()
    {
        // Only the presence of this key matters; LoadGame checks it to know a save exists.
        PlayerPrefs.SetInt("saved", 0);

        int worldIndex = 0;

        foreach (WorldInfo world in worlds)
        {
            // Example: world 1, level 2 gives the keys "world1-level2-bestTime" and
            // "world1-level2-maxTime". Indexes come from array order, so reordering worlds or
            // scores in the inspector makes saved values land on other levels.
            PlayerPrefs.SetInt("world" + worldIndex + "-levelCounter", world.levelCounter);

            int levelIndex = 0;

            foreach (ScoreTimes scoreTime in world.scores)
            {
                PlayerPrefs.SetInt("world" + worldIndex + "-level" + levelIndex + "-bestTime", scoreTime.bestTime);
                PlayerPrefs.SetInt("world" + worldIndex + "-level" + levelIndex + "-maxTime", scoreTime.maxTime);
                levelIndex++;
            }

            worldIndex++;
        }

        PlayerPrefs.Save(); // end save all
    }

    /// <summary>
    /// Load best scores
    /// </summary>
    public void LoadGame()
    {
        if (PlayerPrefs.HasKey("saved"))
        {
            int worldIndex = 0;

            foreach (WorldInfo world in worlds)
            {
                // A key that was never saved, such as for a world added later, reads as 0.
                world.levelCounter = PlayerPrefs.GetInt("world" + worldIndex + "-levelCounter");                

                int levelIndex = 0;

                foreach (ScoreTimes scoreTime in world.scores)
                {
                    scoreTime.bestTime = PlayerPrefs.GetInt("world" + worldIndex + "-level" + levelIndex + "-bestTime");
                    scoreTime.maxTime = PlayerPrefs.GetInt("world" + worldIndex + "-level" + levelIndex + "-maxTime");
                    levelIndex++;
                }

                worldIndex++;
            }
        }
    }

    /// <summary>
    /// Save the Settings
    /// </summary>
    public void SaveSettings()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.UpdateVolume();
        }

        PlayerPrefs.SetInt("Settings", 0);
        PlayerPrefs.SetInt("LanguageIndex", GlobalVariables.languagesIndex);
        PlayerPrefs.SetFloat("MusicVolume", GlobalVariables.musicVolume);
        PlayerPrefs.SetFloat("SoundFXVolume", GlobalVariables.soundFXVolume);

        PlayerPrefs.Save(); // end save all
    }

    /// <summary>
    /// Load the Settings
    /// </summary>
    public void LoadSettings()
    {
        // Without the marker the GlobalVariables defaults are kept; the sound manager is refreshed
        // either way.
        if (PlayerPrefs.HasKey("Settings"))
        {
            GlobalVariables.languagesIndex = PlayerPrefs.GetInt("LanguageIndex");
            GlobalVariables.musicVolume = PlayerPrefs.GetFloat("MusicVolume");
            GlobalVariables.soundFXVolume = PlayerPrefs.GetFloat("SoundFXVolume");
        }

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.UpdateVolume();
        }
    }

    /// <summary>
    /// One entry per world; a level whose index is greater than levelCounter shows as locked, and
    /// world buttons compare the previous world's levelCounter against their thresholds.
    /// </summary>
    [System.Serializable]
    public class WorldInfo
    {
        public Color mainColor;
        public Color groundColor;

        public int levelCounter;
        public ScoreTimes[] scores;
    }

    [System.Serializable]
    public class ScoreTimes
    {
        /// <summary>
        /// A bestTime of 0 is read by the level and world buttons as an unplayed level.
        /// </summary>
        public int bestTime;
        public int maxTime;
    }
}
