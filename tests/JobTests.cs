/*
 * Drives the game end to end through a Game helper. Each test starts either a fresh game with
 * Game.New or a game already inside a level with Game.InLevel, feeds it text commands through Do,
 * and checks the screen text, the saved prefs and objects in the scene. Do runs its commands in
 * order and returns the screen afterwards, so a check can wrap the call, while Screen reads the
 * current state again. Prefs lists each saved key as name, type and value separated by tabs. Again
 * starts over on the same saved prefs, which is how the tests check what survives a restart.
 * Game.Scores is shared progress that the tests set directly before the scene that shows it is
 * loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, run through the start's scenes and commands.
/// </summary>
public class JobTests {

	[Fact]
	public void Boot_LoadsSavedProgressAndSettingsIntoTheMenu() {
		// Language and music volume are set before the scores are saved, so the restart has both
		// settings and progress to restore. The first two checks only require that the boot sounds
		// start, whatever their values.
		Game game = Game.New();
		Assert.Contains("sound Music.Loop On = ", game.Screen);
		Assert.Contains("sound Music.RND1 = ", game.Screen);
		game.Do("click SetLanguageIndex 1", "slide music 0.3");
		// A levelCounter of 1 with a best of 6 s against a 30 s limit is one passed level. The
		// restart shows it as 1/5, with the third star lit.
		Game.Scores.worlds[0].levelCounter = 1;
		Game.Scores.worlds[0].scores[0].bestTime = 6;
		Game.Scores.worlds[0].scores[0].maxTime = 30;
		Game.Scores.SaveGame();
		// SaveGame writes one int key per score field, named by world, level and field.
		Assert.Contains("world0-level0-bestTime\tint\t6", game.Prefs);

		// Again restarts on the same prefs. An active menu scene shows that boot hands control on
		// to the menu.
		Game next = game.Again();
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		Assert.Contains("bus bus:/Music = 0.30", next.Screen);
		Assert.Contains("PlayText: Spielen", next.Screen);
		Assert.Contains("WorldButton1: World 1 1/5", next.Screen);
		// One step right puts the player on the first level platform, where its load text and
		// stars appear.
		next.Do("right");
		Assert.Contains("LevelLoadText: Level 1-1", next.Screen);
		Assert.Contains("Star3: sprite StarWhite", next.Screen);
	}

	[Fact]
	public void Language_FirstStartAsksOnceAndTextsFollow() {
		// A fresh game shows only the language prompt. After one choice the prompt is gone and the
		// index is stored, so the restart skips the prompt.
		Game game = Game.New();
		Assert.Contains("LanguageText: English / Deutsch", game.Screen);
		Assert.DoesNotContain("PlayText", game.Screen);
		game.Do("click SetLanguageIndex 1");
		Assert.Contains("PlayText: Spielen", game.Screen);
		Assert.DoesNotContain("LanguageText", game.Screen);
		Assert.Contains("LanguageIndex\tint\t1", game.Prefs);

		Game next = game.Again();
		Assert.DoesNotContain("LanguageText", next.Screen);
		Assert.Contains("PlayText: Spielen", next.Screen);
	}

	[Fact]
	public void Settings_LanguageWrapsBothWaysAndVolumesAreSaved() {
		Game game = Game.New();
		game.Do("click SetLanguageIndex 0", "click ShowSettingsUI");
		Assert.Contains("LanguageName: English", game.Screen);
		Assert.Contains("MusicSlider: 1.00", game.Screen);
		Assert.DoesNotContain("PlayText", game.Screen);
		// The language buttons wrap: going back from English, index 0, gives Deutsch, and going
		// forward from there gives English again.
		Assert.Contains("LanguageName: Deutsch", game.Do("click LastLanguageIndex"));
		Assert.Contains("LanguageName: English", game.Do("click NextLanguageIndex"));
		// Each slider sets its audio bus at once and stores its value under its own prefs key.
		Assert.Contains("bus bus:/Music = 0.30", game.Do("slide music 0.3"));
		Assert.Contains("bus bus:/Sound = 0.50", game.Do("slide sfx 0.5"));
		Assert.Contains("MusicVolume\tfloat\t0.3", game.Prefs);
		Assert.Contains("SoundFXVolume\tfloat\t0.5", game.Prefs);
		Assert.Contains("PlayText: Play", game.Do("click HideSettingsUI"));
		// The trailing newline ends the match, so only exactly 0/5 passes.
		Assert.Contains("WorldButton1: World 1 0/5\n", game.Screen);
	}

	[Fact]
	public void DeleteProgress_KeepsSettingsAndRestartsThroughBoot() {
		Game game = Game.New();
		game.Do("click SetLanguageIndex 1", "click ShowSettingsUI");
		// The delete prompt can be opened and closed again without deleting anything.
		Assert.Contains("DeleteText: Bist du sicher?", game.Do("click ShowDeletMenu"));
		Assert.Contains("LanguageName: Deutsch", game.Do("click HideDeletMenu"));
		// The old scores object is kept so the test can later prove that deleting replaces it
		// rather than only clearing it.
		Scores old = Game.Scores;
		old.worlds[0].levelCounter = 2;
		old.SaveGame();

		// Confirming the delete goes back to the boot scene, which passes on to the menu within a
		// second. The menu gets a new, empty scores object, the language stays saved and no world
		// key is left.
		Assert.Contains("== boot", game.Do("click ShowDeletMenu", "click DeletePlayerPref"));
		game.Do("wait 1");
		Assert.Contains("== menu", game.Screen);
		Assert.Contains("WorldButton1: World 1 0/5", game.Screen);
		Assert.NotSame(old, Game.Scores);
		Assert.Equal(0, Game.Scores.worlds[0].levelCounter);
		Assert.Contains("LanguageIndex\tint\t1", game.Prefs);
		Assert.DoesNotContain("world0", game.Prefs);

		// After the r key, neither the Settings key nor the LanguageIndex key is left.
		game.Do("key r");
		Assert.False(PlayerPrefs.HasKey("Settings"));
		Assert.False(PlayerPrefs.HasKey("LanguageIndex"));
	}

	[Fact]
	public void MenuHub_LevelPlatformsShowTheLoadButton() {
		Game game = Game.New();
		// Level 1-1 is open but never played.
		Game.Scores.worlds[0].scores[0].maxTime = 30;
		game.Do("click SetLanguageIndex 0", "right");
		Assert.Contains("LevelLoadText: Level 1-1", game.Screen);
		Assert.Contains("Star1: sprite StarEmpty", game.Screen);
		// Level 1-2 is locked, so its text has the locked suffix and it draws no stars.
		game.Do("right");
		Assert.Contains("LevelLoadText: Level 1-2 / Locked", game.Screen);
		Assert.DoesNotContain("Star1", game.Screen);
		// Changing the language in settings redraws the hub text as soon as settings close.
		game.Do("click ShowSettingsUI", "click NextLanguageIndex", "click HideSettingsUI");
		Assert.Contains("LevelLoadText: Level 1-2 / gesperrt", game.Screen);
		// Loading a locked level stays in the menu and only plays the locked sound.
		game.Do("click LoadLevelMenuButton");
		Assert.Contains("== menu", game.Screen);
		Assert.Contains("sound Sound.LevelLocked = 1", game.Screen);
		// Two steps left leave the platforms, so the load text goes. One step right returns to
		// 1-1, which loads through the loading scene and reaches World0-Level1 after 0.04 s.
		game.Do("left", "left");
		Assert.DoesNotContain("LevelLoadText", game.Screen);
		game.Do("right", "click LoadLevelMenuButton");
		Assert.Contains("== loadingScene", game.Screen);
		Assert.Contains("== World0-Level1", game.Do("wait 0.04"));
	}

	[Fact]
	public void Worlds_ButtonsAndTheWorldChangingPlatform() {
		Game game = Game.New();
		game.Do("click SetLanguageIndex 0");
		// World 2 is still locked, so its button leaves the game in the menu, while the world 1
		// button opens levels_new.
		Assert.Contains("WorldButton2: Locked", game.Screen);
		Assert.Contains("== menu", game.Do("press WorldButton2"));
		Assert.Contains("== levels_new", game.Do("press WorldButton1"));

		// A levelCounter of 5 in world 0 opens world 2. The menu has to be loaded again, with a
		// second's wait, before the button shows this.
		Game.Scores.worlds[0].levelCounter = 5;
		game.Do("click LoadLevel menu", "wait 1");
		Assert.Contains("WorldButton2: World 2 0/5", game.Screen);
		// Right, then up, steps onto the world-changing platform. It carries the player to z 5 and
		// tints the ground with world 2's colour. Going down and waiting 1.5 s brings the player
		// back to z 1 and the default ground colour.
		game.Do("right", "up", "wait 1");
		Assert.Equal(5, Game.Player.transform.position.z, 0.1);
		Assert.Equal(Game.Scores.worlds[1].groundColor, Game.Material("GroundPlane", 0).color);
		Assert.Contains("LevelLoadText: Level 2-1", game.Do("up"));
		game.Do("down", "wait 1.5");
		Assert.Equal(1, Game.Player.transform.position.z, 0.1);
		Assert.Equal(Game.Scores.groundColor, Game.Material("GroundPlane", 0).color);
	}

	[Fact]
	public void LevelButtons_ShowStarsOrLockAndLoadTheLevel() {
		Game game = Game.New();
		// Level 1-1 is passed with a best of 20 of 30, which lights only Star1.
		Game.Scores.worlds[0].levelCounter = 1;
		Game.Scores.worlds[0].scores[0].bestTime = 20;
		Game.Scores.worlds[0].scores[0].maxTime = 30;
		Game.Scores.worlds[0].scores[1].maxTime = 30;
		game.Do("click SetLanguageIndex 0", "press WorldButton1");
		Assert.Contains("LevelButton0-1: Level 1-1", game.Screen);
		Assert.Contains("LevelButton0-1.Star1: sprite StarWhite", game.Screen);
		Assert.Contains("LevelButton0-1.Star2: sprite StarEmpty", game.Screen);
		// Level 1-2 is open but never played.
		Assert.Contains("LevelButton0-2.Star1: sprite StarEmpty", game.Screen);
		// Level 1-3 lies past the open level 1-2. It shows locked text, no stars and a Locked
		// second material, and pressing it stays in levels_new.
		Assert.Contains("LevelButton0-3: Level 1-3 / Locked", game.Screen);
		Assert.DoesNotContain("LevelButton0-3.Star1", game.Screen);
		Assert.Equal("Locked", Game.Material("LevelButton0-3", 1).name);
		Assert.Contains("== levels_new", game.Do("press LevelButton0-3"));
		Assert.Contains("== loadingScene", game.Do("press LevelButton0-2"));
		Assert.Contains("== World0-Level2", game.Do("wait 0.04"));
	}

	[Fact]
	public void Loading_TintsWithTheNextLevelsColoursAndLoadsIt() {
		Game game = Game.New();
		// After 0.02 s the game is in the loading scene and the next level name is already set.
		game.Do("click SetLanguageIndex 0", "right", "click LoadLevelMenuButton", "wait 0.02");
		Assert.Equal("World0-Level1", GlobalVariables.nextLevelName);
		Assert.Contains("== loadingScene", game.Screen);
		// look prints one object per line, ending in its colour. The logo and ground lines are
		// matched by their prefix and by world 1's colours at the end.
		string[] screen = game.Do("look").Split('\n');
		Assert.Contains(screen, line => line.StartsWith("LoadingLogo ") && line.EndsWith(" " + Game.Scores.worlds[0].mainColor));
		Assert.Contains(screen, line => line.StartsWith("LoadingGround ") && line.EndsWith(" " + Game.Scores.worlds[0].groundColor));
		Assert.Contains("== World0-Level1", game.Do("wait 0.02"));
	}

	[Fact]
	public void LevelStart_ColoursRisingTilesAndTheCameraStartTheLevel() {
		Game game = Game.New();
		game.Do("click SetLanguageIndex 0", "right", "click LoadLevelMenuButton", "wait 0.04");
		Assert.Contains("sound Sound.LevelStart = 1", game.Screen);
		// Start tile and ground take world 1's colours as soon as the level loads, while the end
		// tile begins down at levelPlatformDownYPos.
		Assert.Equal(Game.Scores.worlds[0].mainColor, Game.Material("StartTile", 0).color);
		Assert.Equal(Game.Scores.worlds[0].groundColor, Game.Material("GroundPlane", 0).color);
		Assert.Equal(GlobalVariables.levelPlatformDownYPos, Game.Height("EndTile"), 3);
		// 0.2 s in, the tiles rise one after another: the start tile is above the white cube tile,
		// which is above the end tile. The player still cannot move.
		game.Do("wait 0.2");
		Assert.True(Game.Height("StartTile") > Game.Height("WhiteCube") && Game.Height("WhiteCube") > Game.Height("EndTile"));
		Assert.Contains("cannot move", game.Screen);
		// Once every tile is at height 0, movement, the timer and gravity are all on.
		game.Do("wait 1");
		Assert.Equal(0, Game.Height("EndTile"));
		Assert.Contains("can move", game.Screen);
		Assert.True(Game.Get<LevelTime>("TimeController").startTimer);
		Assert.True(Game.Player.rigidbodyComp.useGravity);
	}

	[Fact]
	public void MoveAndShape_HopsAndSwitchesShape() {
		Game game = Game.InLevel();
		// An arrow step moves the player one unit and plays the vibration sound. The following up
		// step leaves the player in place and plays no vibration.
		game.Do("right");
		Assert.Contains("player (1.00, 0.50, 0.00)", game.Screen);
		Assert.Contains("sound Sound.Vib = 1", game.Screen);
		game.Do("up");
		Assert.Contains("player (1.00, 0.50, 0.00)", game.Screen);
		Assert.DoesNotContain("Vib", game.Screen);
		// A swipe moves the player just like the arrow key.
		Assert.Contains("player (2.00, 0.50, 0.00)", game.Do("touch right"));
		// Space and the shape button both toggle the shape, and each toggle has its own sound and
		// shape image.
		game.Do("space");
		Assert.Contains("white sphere", game.Screen);
		Assert.Contains("sound Sound.Shift Sphere = 1", game.Screen);
		Assert.Contains("ShapeImage: sprite WhiteSphere", game.Screen);
		Assert.Contains("sound Sound.Shift Dice = 1", game.Do("click TogglePlayerShape"));
		Assert.Contains("white cube", game.Screen);
		Assert.Contains("ShapeImage: sprite WhiteCube", game.Do("wait 0.1"));
		// On a white player the shape button text is black. The colour switch test checks the
		// reverse.
		Assert.Equal(Color.black, Game.Get<Text>("ShapeButtonText").color);
	}

	[Fact]
	public void TileRule_ValidStepsSinkTheTileAndAWrongStepRestarts() {
		Game game = Game.InLevel();
		// Stepping onto a matching tile spawns a hit effect and marks the tile hit. After stepping
		// off and waiting a second, the effect is gone and the tile has sunk.
		game.Do("right");
		Assert.NotNull(Game.Find("CollisionFX0(Clone)"));
		Assert.True(Game.Get<Platform>("BlackSphere").hited);
		game.Do("left", "wait 1");
		Assert.Null(Game.Find("CollisionFX0(Clone)"));
		Assert.Equal(GlobalVariables.levelPlatformDownYPos, Game.Height("BlackSphere"), 3);

		// Stepping back onto the sunk tile is wrong, with its own sound and another effect.
		game.Do("left");
		Assert.Contains("sound Sound.Wrong = 1", game.Screen);
		Assert.NotNull(Game.Find("CollisionFX2(Clone)"));
		// 1.5 s later the level has restarted: the tile is up and unhit again, the player is a
		// white cube at the origin, and the timer counts again from 29.
		game.Do("wait 1.5");
		Assert.Equal(0, Game.Height("BlackSphere"));
		Assert.False(Game.Get<Platform>("BlackSphere").hited);
		Assert.Contains("player (0.00, 0.50, 0.00) white cube can move", game.Screen);
		Assert.Contains("TimeText: 29", game.Screen);
	}

	[Fact]
	public void ColourSwitch_TurnsThePlayerBlackAndARestartUndoesIt() {
		Game game = Game.InLevel();
		// The switch tile turns the player black, and the shape button text turns white to match.
		game.Do("up");
		Assert.Contains("sound Sound.Color Switch = 1", game.Screen);
		Assert.NotNull(Game.Find("SwitchFX0(Clone)"));
		game.Do("wait 1");
		Assert.Contains("black cube can move", game.Screen);
		Assert.Contains("ShapeImage: sprite BlackCube", game.Screen);
		Assert.Equal(Color.white, Game.Get<Text>("ShapeButtonText").color);
		// The player keeps its colour when changing shape, and the switch tile sinks once left.
		game.Do("up", "space");
		Assert.Equal(GlobalVariables.levelPlatformDownYPos, Game.Height("SwitchTile"), 3);
		Assert.Contains("black sphere", game.Screen);

		// Stepping left here is wrong. After 2 s the restart has reset the player's colour, the
		// switch and the tiles.
		game.Do("left", "wait 2");
		Assert.Contains("player (0.00, 0.50, 0.00) white cube can move", game.Screen);
		Assert.True(Game.Get<SwitchColor>("SwitchTile").isActive);
		Assert.Equal(0, Game.Height("SwitchTile"));
		Assert.Equal(0, Game.Height("BlackCube"));
	}

	[Fact]
	public void SpecialTiles_MoveAndCycle() {
		Game game = Game.InLevel();
		AnimatedPlatform animated = Game.Get<AnimatedPlatform>("AnimatedTile");
		colorChangingPlatform changing = Game.Get<colorChangingPlatform>("ColorTile");
		HashSet<string> shapes = new HashSet<string>(), colours = new HashSet<string>();
		// 450 frames of 0.02 s give 9 s of play, enough for both tiles to pass through every
		// pairing of state and walkability.
		for(int frame = 0; frame < 450; frame++) {
			game.Do("wait 0.02");
			shapes.Add(animated.platformShape + " " + animated.isWalkable);
			colours.Add(changing.platformColor + " " + changing.isWalkable);
		}
		// SortedSet orders the strings, which is the order the expected arrays are written in.
		Assert.Equal(new[] { "cube False", "cube True", "sphere False", "sphere True" }, new SortedSet<string>(shapes));
		Assert.Equal(new[] { "black False", "black True", "white False", "white True" }, new SortedSet<string>(colours));

		// A second fresh level tests the moving tile: stepping down rides it to z -3 and swaps
		// which fall collider is active.
		game = Game.InLevel();
		game.Do("down", "wait 1");
		Assert.Equal(-3, Game.Player.transform.position.z, 0.05);
		Assert.Equal(-3, Game.Find("MovingTile").transform.position.z, 0.05);
		Assert.False(Game.Find("FallColliderA").activeSelf);
		Assert.True(Game.Find("FallColliderB").activeSelf);
	}

	[Fact]
	public void Falling_IntoTheMovingTilesColliderHandsTheRestartOn() {
		Game game = Game.InLevel();
		// After 1.2 s, stepping down is a fall: FallColliderA turns off, the wrong sound plays,
		// and a second later the level has restarted.
		game.Do("wait 1.2", "down");
		Assert.False(Game.Find("FallColliderA").activeSelf);
		Assert.Contains("sound Sound.Wrong = 1", game.Screen);
		game.Do("wait 1");
		Assert.Contains("player (0.00, 0.50, 0.00) white cube can move", game.Screen);
	}

	[Fact]
	public void Timer_CountsDownAndRestartsTheLevelEachTimeItRunsOut() {
		Game game = Game.InLevel();
		// At 5 s of a 30 s limit the text reads 24 and the ring fill is 0.80, which is 24/30, and
		// the timer-over music has started.
		game.Do("wait 5");
		Assert.Contains("TimeText: 24", game.Screen);
		Assert.Contains("TimeRing: sprite Ring fill 0.80", game.Screen);
		Assert.Contains("sound Music.TimerOver = 0.2", game.Screen);
		// Each long wait runs past the end of a full 30 s count and restarts the level, so a
		// second run-out also plays the wrong sound. 2 s into the next run the text reads 28.
		Assert.Contains("sound Sound.Wrong = 1", game.Do("wait 24.5"));
		Assert.Contains("sound Sound.Wrong = 1", game.Do("wait 30"));
		Assert.Contains("TimeText: 28", game.Do("wait 2"));
	}

	[Fact]
	public void Win_OnTheEndTileShowsTheWinPanelAndSaves() {
		Game game = Game.InLevel();
		// Three steps right reach the end tile: the win sound plays, movement stops, Goal is
		// removed and an end effect spawns.
		game.Do("right", "right", "right");
		Assert.Contains("sound Sound.Win = 1", game.Screen);
		Assert.Contains("cannot move", game.Screen);
		Assert.Null(Game.Find("Goal"));
		Assert.NotNull(Game.Find("EndFX3(Clone)"));
		game.Do("wait 2.5");
		// The used time is read back from the saved best time, because the test cannot know it in
		// advance.
		int used = Game.Scores.worlds[0].scores[0].bestTime;
		Assert.Contains("WinText: Level 1-1 complete / Used time: " + used, game.Screen);
		Assert.Contains("WinStar3: sprite StarWhite", game.Screen);
		Assert.Contains("sound Sound.Complete = 3", game.Screen);
		// The counter and maxTime are written to prefs as well.
		Assert.Contains("world0-levelCounter\tint\t1", game.Prefs);
		Assert.Contains("world0-level0-maxTime\tint\t30", game.Prefs);
	}

	[Fact]
	public void LevelButtons_PauseLoseRestartMenuAndQuit() {
		// InLevel(1) gives German texts, as the tooltip and win checks also show.
		Game game = Game.InLevel(1);
		game.Do("click PausePlay");
		Assert.Contains("PauseText: Pause", game.Screen);
		// Pause stops game time, so Time.time is unchanged across a 1 s wait.
		float paused = Time.time;
		game.Do("wait 1");
		Assert.Equal(paused, Time.time);
		Assert.Contains("TimeText", game.Do("click PausePlay"));
		// YouLose shows the lose text and sets the time scale to 0. Restart sets it back to 1 and
		// puts the player at the start, unable to move while the tiles rise.
		Assert.Contains("LoseText: vorbei", game.Do("click YouLose over vorbei"));
		Assert.Equal(0, Time.timeScale);
		game.Do("right", "click RestartLevel");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("player (0.00, 0.50, 0.00) white cube cannot move", game.Screen);
		// Going to the menu also passes through the loading scene.
		Assert.Contains("== loadingScene", game.Do("click LoadLevel menu"));
		Assert.Contains("== menu", game.Do("wait 0.04"));
		game.Do("click QuitGame");
		// The quit is seen through the host's Ended flag.
		Assert.True(game.Host.Ended);
	}

	[Fact]
	public void ToolTip_ShowsInTheLanguageUntilTheLevelIsPassed() {
		Game game = Game.InLevel(1);
		Assert.Contains("ToolTipText: Betritt ein Feld", game.Screen);
		Assert.Contains("sound Sound.InfoInOut", game.Screen);
		Assert.DoesNotContain("ToolTipText", game.Do("right"));
		// Once the level counts as passed, a restart no longer shows the tip.
		Game.Scores.worlds[0].levelCounter = 1;
		game.Do("click RestartLevel", "wait 1");
		Assert.DoesNotContain("ToolTipText", game.Screen);
	}
}
