/*
 * Drives the in-game and menu UI: it switches between the play, pause, lose, win, settings, delete
 * and language panels, and loads scenes by writing the target into GlobalVariables before loading
 * "loadingScene". On a win it stops the timer, waits, compares the run with the level's record in
 * Scores, writes the record back and saves, then fills up to three score images one after another.
 * In the level menu it shows a load button for the selected level, locked when the level index is
 * above the world's levelCounter. Language and volume changes go into GlobalVariables and are
 * saved through Scores.SaveSettings.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class BasicUI : MonoBehaviour {

	public GameObject playGUI = null;
	public GameObject pauseGUI = null;
	public GameObject loseGUI = null;
	public GameObject settingsGUI = null;
	public GameObject deletPrefsUI = null;
	public GameObject languageUI = null;

	public Text loseTextInfo;

	public GameObject winGUI = null;
	public Text winText = null;
	public Image[] scoreImages; 
	public Sprite scroeEmpthySpriteWhite = null;
	public Sprite scoreFullSpriteWhite = null;
	public Sprite scoreFullSpriteBlack = null;

	public Image timeRingImage;
	public Text timeText;
	public Text toolTipText = null;

	public GameObject levelLoadButtonObj;
	public Text levelLoadText;
	/// <summary>
	/// Zero-based world index of the level the load button currently points at; LoadLevelMenuButton
	/// and UpdateLevelLoadButton read it.
	/// </summary>
	private int levelLoadWorldIndex;
	/// <summary>
	/// Zero-based level index inside that world; it is shown and loaded as this value plus one.
	/// </summary>
	private int levelUnlockIndex;
	private float score;
	private bool levelLocked = false;

	public Text settingsLanguageText;

	public Slider musicVolumeSlider;
	public Slider soundFXVolumeSlider;

	public Text deletPrefText;

	/// <summary>
	/// Looked up on first use from the object tagged player, then reused.
	/// </summary>
	private Player targetPlayer;

	/// <summary>
	/// True while the load button is shown; LoadLevelMenuButton ignores clicks otherwise.
	/// </summary>
	private bool levelButtonActive;

	void OnEnable(){
		
		if(Scores.Instance != null){
			ShowLanguageUI();
		}
	
	}

	public void RestartLevel(){
		// Time scale is global and survives scene loads, so it is reset here in case a pause or a
		// loss set it to 0.
		Time.timeScale = 1;

		if(SoundManager.Instance != null){
			SoundManager.Instance.SetMusicTimerValue(1f, 1f);
			SoundManager.Instance.SetWinBack();
		}

		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void LoadLevel(string name){
		Time.timeScale = 1;
		GlobalVariables.nextLevelName = name;

		// Menu scenes take the global colours from Scores and world index 0, while
		// LoadLevelMenuButton passes a world's own colours and its index plus one.
		if(name == "menu" || name == "levels_new"){
			GlobalVariables.nextLevelMainColor = Scores.Instance.mainColor;
			GlobalVariables.nextLevelGroundColor = Scores.Instance.groundColor;
			GlobalVariables.nextLevelWorldIndex = 0;
		}

		SceneManager.LoadScene("loadingScene");

		if(SoundManager.Instance != null){
			SoundManager.Instance.SetMusicTimerValue(1f, 1f);
			SoundManager.Instance.SetWinBack();
		}
	}

	public void YouLose(string[] loseInfo){
		// Freezes the game even when the lose panel references are missing.
		Time.timeScale = 0;

		if(playGUI && loseGUI && loseTextInfo){
			playGUI.SetActive(false);
			loseGUI.SetActive(true);

			// loseInfo holds one message per language and is indexed by the current language, so
			// index 1 picks the second entry.
			loseTextInfo.text = loseInfo[GlobalVariables.languagesIndex];

			if(SoundManager.Instance != null){
				SoundManager.Instance.Wrong();
			}
		}
	}

	public void YouWin(int levelNumber, int worldIndex){
		// Time must run at normal scale here because ShowWinUI waits with WaitForSeconds, which
		// uses scaled time and would never finish at scale 0.
		Time.timeScale = 1;

		// Stops player movement while the win sequence plays.
		GameObject.FindGameObjectWithTag("player").GetComponent<Player>().canMove = false;

		if(playGUI != null && winGUI != null){

			playGUI.SetActive(false);

			LevelTime timeController = GameObject.FindGameObjectWithTag("TimeController").GetComponent<LevelTime>();

			if(timeController != null){
				if(SoundManager.Instance != null){
					SoundManager.Instance.ChangeBackGroundMusicValues(LevelData.Instance.worldIndex);
				}
					
				// The timer is stopped before ShowWinUI reads the time values a second later.
				timeController.startTimer = false;
				StartCoroutine(ShowWinUI(levelNumber, worldIndex, timeController));
			}
		}	
	}

	IEnumerator ShowWinUI(int levelNumber, int worldIndex, LevelTime timeController)
	{
		yield return new WaitForSeconds(1);

		winGUI.SetActive(true);


		if(Scores.Instance != null && winText){
			string[] levelString = {"complete", "beendet"};
			// levelNumber is one-based here, so worldIndex 0 with levelNumber 3 reads "Level 1-3
			// complete".
			winText.text = "Level " + (worldIndex + 1) + "-" + levelNumber + " " + levelString[GlobalVariables.languagesIndex];
			

			// We do not have a bestScore
			if((Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].bestTime == 0 && Scores.Instance.worlds[worldIndex].levelCounter < levelNumber) || Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].maxTime != timeController.totalPlayTime){
				// This branch runs when there is no stored time and the level was never counted as
				// won, or when the stored maxTime differs from this level's totalPlayTime; the run
				// is then written as the new record.
				string[] bestTimeString = {"Used time:", "Gebrauchte Zeit:"};
				winText.text += "\n" + bestTimeString[GlobalVariables.languagesIndex] + " " + timeController.GetScore();
				// This is the share of the level time left over: 30 out of 60 gives 0.5, which is
				// enough for two score images.
				float scoreValue = (timeController.currentPlayTime / (float)timeController.totalPlayTime);

				ShowScoreImages(scoreValue);

				// The counter only grows, so winning an earlier level again locks no later one.
				if(Scores.Instance.worlds[worldIndex].levelCounter < levelNumber){
					Scores.Instance.worlds[worldIndex].levelCounter = levelNumber;
				}
				Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].bestTime = timeController.GetScore();
				Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].maxTime = timeController.totalPlayTime;

			// We won the game first time
			}else if(Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].bestTime > timeController.GetScore()){
				string[] wintTimeString = {"New best time:", "Neue Bestzeit:"};
				winText.text += "\n" + wintTimeString[GlobalVariables.languagesIndex] + " " + timeController.GetScore();
				float scoreValue =  (timeController.currentPlayTime / (float)timeController.totalPlayTime);

				ShowScoreImages(scoreValue);


				// update bestTime
				Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].bestTime = timeController.GetScore();
				// update maxTime - we should never get here in the same level
				if( Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].maxTime != timeController.totalPlayTime){
					Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].maxTime = timeController.totalPlayTime;
				}

			// we were slower than our best time
			}else{
				string[] usedTimeString = {"Used time:", "Gebrauchte Zeit:"};
				string[] bestTimeString = {"Best time:", "Bestzeit:"};
				winText.text += "\n" + usedTimeString[GlobalVariables.languagesIndex] + " " + timeController.GetScore() + " " + bestTimeString[GlobalVariables.languagesIndex] + " " + Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].bestTime;

				// Here the stars come from the stored best time rather than from this run: with
				// totalPlayTime 60 and bestTime 20, (60 - 20) / 60 is about 0.67, which fills all
				// three images.
				float scoreValue = ( (timeController.totalPlayTime - Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].bestTime ) / (float)timeController.totalPlayTime);

				// Maybe the previous Score was fake and we need to update it
				if( Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].maxTime != timeController.totalPlayTime){
					Scores.Instance.worlds[worldIndex].scores[levelNumber - 1].maxTime = timeController.totalPlayTime;
				}

				ShowScoreImages(scoreValue);
			}

			// Every branch above ends here, so the levelCounter, bestTime and maxTime changes are
			// saved together.
			Scores.Instance.SaveGame();
		}
	}


	void ShowScoreImages(float score){
		// Exactly three images are required; the empty sprite is not checked because this path
		// only swaps in full sprites.
		if(scoreImages.Length != 3 || scoreFullSpriteWhite == null || scoreFullSpriteBlack == null){
			return;
		}


		// show first point
		if(score > 0 && scoreImages[0] != null){

			if (targetPlayer == null){
				targetPlayer = GameObject.FindGameObjectWithTag("player").GetComponent(typeof(Player)) as Player;
			}

			if (targetPlayer != null){
				Sprite targetSprite = scoreFullSpriteWhite;

				// A black player gets the black full sprite, and every other colour gets the white
				// one.
				if(targetPlayer.playerColor == Player.ColorEnum.black){
					targetSprite = scoreFullSpriteBlack;
				}

				StartCoroutine(ShowFirstScorePoint(score, targetSprite));
			}
		}
	}

	/// <summary>
	/// Each image appears 0.5 seconds after the previous one; the thresholds are above 0, above
	/// 0.33 and above 0.66, so a score of 0.5 fills two.
	/// </summary>
	IEnumerator ShowFirstScorePoint(float score, Sprite scoreSprite){
		yield return new WaitForSeconds(0.5f);

		if(SoundManager.Instance != null){
			SoundManager.Instance.Complete(score);
		}

		scoreImages[0].sprite = scoreSprite;


		// show second score point
		if(score > 0.33f && scoreImages[1] != null){
			yield return new WaitForSeconds(0.5f);

			scoreImages[1].sprite = scoreSprite;
			
			// show third score point
			if(score > 0.66f && scoreImages[2] != null){
				yield return new WaitForSeconds(0.5f);
				scoreImages[2].sprite = scoreSprite;
			}
		}
	}

	public void PausePlay(){
		if(pauseGUI && playGUI){
			// The current time scale decides the direction: any value other than 0 pauses, and 0
			// resumes.
			if(Time.timeScale != 0){
				
				playGUI.SetActive(false);
				pauseGUI.SetActive(true);
				Time.timeScale = 0;
			}else{
				playGUI.SetActive(true);
				pauseGUI.SetActive(false);
				Time.timeScale = 1;
			}
		}
	}

	public void ShowToolTip(GameObject toolTipImg){
		toolTipImg.SetActive(true);
		// The parent is switched together with the image, so toolTipImg must have a parent.
		toolTipImg.gameObject.transform.parent.gameObject.SetActive(true);
	}

	public void HideToolTip(GameObject toolTipImg){
		toolTipImg.SetActive(false);
		toolTipImg.gameObject.transform.parent.gameObject.SetActive(false);
	}
		
	public void QuitGame(){
		Application.Quit();
	}
	
	public void TogglePlayerShape(){

		if(targetPlayer == null){
			targetPlayer = GameObject.FindGameObjectWithTag("player").GetComponent(typeof(Player)) as Player;
		}

		// The Player decides whether a button press may switch its shape at this moment.
		if(targetPlayer != null && targetPlayer.CanSwitchShapeByButtonInput()){
			targetPlayer.SwitchShape();
		}

	}

	public void ActivateLevelLoadButton(int worldIndex, int levelIndex){
		levelLoadWorldIndex = worldIndex;
		levelUnlockIndex = levelIndex;
		levelLocked = false;

		if(levelLoadButtonObj != null){
			levelLoadButtonObj.SetActive(true);
			levelButtonActive = true;
			if(Scores.Instance != null){
				// levelCounter holds the highest one-based level won, so with levelCounter 2 the
				// zero-based index 2 (level 3) is open and index 3 is locked.
				if(levelUnlockIndex > Scores.Instance.worlds[levelLoadWorldIndex].levelCounter){
					levelLocked = true;
				}

				if(levelLocked && levelLoadText != null){
					string[] st = new string[] { "Locked", "gesperrt" };
					levelLoadText.text = "Level " + (levelLoadWorldIndex + 1) + "-" + (levelUnlockIndex + 1) + "\n" + st[GlobalVariables.languagesIndex];


					HideMenuScoreImages();
				}else if(!levelLocked){
					levelLoadText.text = "Level " + (levelLoadWorldIndex + 1) + "-" + (levelUnlockIndex + 1);

					// Score is the share of maxTime saved against the best time; a bestTime of 0
					// counts as unplayed and gives no stars.
					float score = Scores.Instance.worlds[levelLoadWorldIndex].scores[levelUnlockIndex].bestTime == 0 ? 0 : ((float)(Scores.Instance.worlds[levelLoadWorldIndex].scores[levelUnlockIndex].maxTime - Scores.Instance.worlds[levelLoadWorldIndex].scores[levelUnlockIndex].bestTime) / (float) Scores.Instance.worlds[levelLoadWorldIndex].scores[levelUnlockIndex].maxTime); 
					// With maxTime 60 and bestTime 20 the score is about 0.67, and all three
					// images fill.
					ShowMenuScoreImages(score);
				}
			}
		
		}
		

	}

	public void UpdateLevelLoadButton(){

		// Only a locked button is refreshed, so that its text follows a language change;
		// ChangeTextLanguage calls this from OnEnable.
		if(Scores.Instance != null && levelLocked && levelLoadText != null){
			string[] st = new string[] {"Locked", "gesperrt"};
			levelLoadText.text = "Level " + (levelLoadWorldIndex + 1) + "-" + (levelUnlockIndex + 1) + "\n" + st[GlobalVariables.languagesIndex];
			HideMenuScoreImages();
		}
	}

	void ShowMenuScoreImages(float score){
		if(scoreImages.Length != 3 || scoreFullSpriteWhite == null){
			return;
		}

		// Every image is shown and reset to the empty sprite first, so stars from a previously
		// selected level do not remain.
		foreach(Image img in scoreImages){
			img.gameObject.SetActive(true);
			img.sprite = scroeEmpthySpriteWhite;
		}
		
		// show first point
		if(score > 0 && scoreImages[0] != null){
			scoreImages[0].sprite = scoreFullSpriteWhite;
			
			
			// show second score point
			if(score > 0.33f && scoreImages[1] != null){				
				scoreImages[1].sprite = scoreFullSpriteWhite;
				
				// show third score point
				if(score > 0.66f && scoreImages[2] != null){
					scoreImages[2].sprite = scoreFullSpriteWhite;
				}
			}
		}
	}

	void HideMenuScoreImages(){
		if(scoreImages.Length != 3){
			return;
		}

		foreach(Image img in scoreImages){
			img.gameObject.SetActive(false);
		}
	}

	public void HideLodeLevelButton(){
		if(levelLoadButtonObj != null){
			levelLoadButtonObj.SetActive(false);
			levelButtonActive = false;
		}		
	}

	public void LoadLevelMenuButton(){
		// Clicks are ignored while the button is hidden; a locked level only plays the locked
		// sound.
		if(levelButtonActive){
			if(!levelLocked){
				PlayClickSound();
				GlobalVariables.nextLevelMainColor = Scores.Instance.worlds[levelLoadWorldIndex].mainColor;
				GlobalVariables.nextLevelGroundColor = Scores.Instance.worlds[levelLoadWorldIndex].groundColor;
				// nextLevelWorldIndex is stored one-based here, while the scene name below keeps
				// the zero-based world index.
				GlobalVariables.nextLevelWorldIndex = levelLoadWorldIndex + 1;
				
				Time.timeScale = 1;
				// World index 0 with level index 2 gives "World0-Level3".
				GlobalVariables.nextLevelName = "World" + levelLoadWorldIndex + "-Level" + (levelUnlockIndex + 1);
				SceneManager.LoadScene("loadingScene");
			}else{
				PlayLevelLockedSound();
			}
		}

	}

	public void PlayClickSound()
	{
		if (SoundManager.Instance != null)
		{
			SoundManager.Instance.ClickSound();
		}
	}
	
	public void PlayLevelLockedSound()
	{
		if (SoundManager.Instance != null)
		{
			SoundManager.Instance.LevelLockedSound();
		}
	}

	public void ShowLanguageUI(){
		if(languageUI != null && playGUI != null){
			// Without a saved "Settings" key, the language panel is shown in place of the play GUI
			// until SetLanguageIndex is called.
			if(PlayerPrefs.HasKey("Settings")){
				playGUI.SetActive(true);
				languageUI.SetActive(false);
			}else{
				playGUI.SetActive(false);
				languageUI.SetActive(true);
			}

		}
	}

	public void SetLanguageIndex(int index){
		GlobalVariables.languagesIndex = index;
		if(Scores.Instance != null){
			Scores.Instance.SaveSettings();
		}

		if(languageUI != null && playGUI != null){
			playGUI.SetActive(true);
			languageUI.SetActive(false);
		}
	}

	public void ShowSettingsUI(){	
		
		if(settingsGUI != null && playGUI != null){
			settingsGUI.SetActive(true);
			playGUI.SetActive(false);
			// The panel is refreshed from GlobalVariables each time it opens, so it shows values
			// changed elsewhere.
			UpdateLanguageSettingsText();
			UpdateMusicVolumeSlider();
			UpdateSoundFXVolumeSlider();
		}
	}

	public void HideSettingsUI(){
		if(settingsGUI != null && playGUI != null){
			settingsGUI.SetActive(false);
			playGUI.SetActive(true);
		}
	}

	void UpdateLanguageSettingsText(){
		if(settingsLanguageText != null){
			settingsLanguageText.text = GlobalVariables.languages[GlobalVariables.languagesIndex];
		}
	}

	public void NextLanguageIndex(){
		// Steps forward and wraps around: with two languages, index 1 goes back to 0.
		if(GlobalVariables.languagesIndex < GlobalVariables.languages.Length - 1){
			GlobalVariables.languagesIndex ++;
		}else{
			GlobalVariables.languagesIndex = 0;
		}

		UpdateLanguageSettingsText();

		if(Scores.Instance != null){
			Scores.Instance.SaveSettings();
		}
	}

	public void LastLanguageIndex(){
		// Steps back, and from index 0 it wraps to the last language.
		if(GlobalVariables.languagesIndex > 0){
			GlobalVariables.languagesIndex --;
		}else{
			GlobalVariables.languagesIndex = GlobalVariables.languages.Length - 1;
		}
		
		UpdateLanguageSettingsText();

		if(Scores.Instance != null){
			Scores.Instance.SaveSettings();
		}
	}
	
	public void UpdateMusicVolumeSlider(){
		if(musicVolumeSlider != null){
			musicVolumeSlider.value = GlobalVariables.musicVolume;
		}
	}

	public void SetMusicVolume(){
		if(musicVolumeSlider != null){
			// Copies the slider value into GlobalVariables; it is saved at once through Scores.
			GlobalVariables.musicVolume = musicVolumeSlider.value;

		}

		if(Scores.Instance != null){
			Scores.Instance.SaveSettings();
		}
	}

	public void UpdateSoundFXVolumeSlider(){
		if(soundFXVolumeSlider != null){
			soundFXVolumeSlider.value = GlobalVariables.soundFXVolume;
		}
	}

	public void SetSoundFXVolume(){
		if(soundFXVolumeSlider != null){
			GlobalVariables.soundFXVolume = soundFXVolumeSlider.value;
		}
		
		if(Scores.Instance != null){
			Scores.Instance.SaveSettings();
		}
	}

	public void ShowDeletMenu(){
		if(deletPrefsUI != null && settingsGUI != null){
			string[] text = new string[] { "Are you sure?", "Bist du sicher?"};
			deletPrefText.text = text[GlobalVariables.languagesIndex];
			deletPrefsUI.SetActive(true);
			settingsGUI.SetActive(false);
		}
	}

	public void HideDeletMenu(){
		if(deletPrefsUI != null && settingsGUI != null){
			deletPrefsUI.SetActive(false);
			settingsGUI.SetActive(true);
		}
	}
	

	public void DeletePlayerPref(){
		// Both singletons must exist; the prefs are cleared and both objects are destroyed before
		// scene 0 is loaded, so the old instances do not carry into it.
		if(Scores.Instance != null && SoundManager.Instance != null){
			Scores.Instance.DeletPlayerPrefs();
			Destroy(SoundManager.Instance.gameObject);
			Destroy(Scores.Instance.gameObject);
			SceneManager.LoadScene(0);
		}
	}
}
