/*
 * Checks the edge cases behind the job tests through the same Game helper: which tile steps are
 * wrong, that a fall after a wrong step restarts the level only once, the three win texts with
 * their stars, and the levelCounter values at which levels, world buttons and world platforms
 * unlock.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests {

	[Fact]
	public void TileRule_ShapeAloneOrAChangingTileIsWrong() {
		Game game = Game.InLevel();
		colorChangingPlatform changing = Game.Get<colorChangingPlatform>("ColorTile");
		// Two steps right stop beside the changing tile while it is not walkable. Stepping onto it
		// is wrong and leaves it unhit.
		game.Do("right", "right");
		Assert.False(changing.isWalkable);
		game.Do("up");
		Assert.Contains("sound Sound.Wrong = 1", game.Screen);
		Assert.False(changing.hited);

		game = Game.InLevel();
		changing = Game.Get<colorChangingPlatform>("ColorTile");
		// After 1.2 s the tile is walkable but black, and the white player still may not step on
		// it, so the colour has to match too.
		game.Do("right", "right", "wait 1.2");
		Assert.True(changing.isWalkable);
		Assert.Equal(Player.ColorEnum.black, changing.platformColor);
		game.Do("up");
		Assert.Contains("sound Sound.Wrong = 1", game.Screen);
		Assert.False(changing.hited);
	}

	[Fact]
	public void Falling_AfterAWrongStepRestartsTheLevelOnce() {
		Game game = Game.InLevel();
		game.Do("wait 0.9");
		// Both screens are joined so one count covers the whole fall and restart. A single wrong
		// sound shows the level restarts only once.
		string screens = game.Do("down") + game.Do("wait 3");
		Assert.Single(Regex.Matches(screens, "sound Sound.Wrong = 1"));
		Assert.Contains("player (0.00, 0.50, 0.00) white cube can move", game.Screen);
	}

	[Fact]
	public void WinTexts_FirstWinNewBestAndSlowerWithTheirStars() {
		Game game = Game.InLevel();
		// Waiting 13 s before finishing earns two stars, not three.
		game.Do("wait 13", "right", "right", "right", "wait 2.5");
		int used = Game.Scores.worlds[0].scores[0].bestTime;
		Assert.Contains("WinText: Level 1-1 complete / Used time: " + used, game.Screen);
		Assert.Contains("WinStar2: sprite StarWhite", game.Screen);
		Assert.Contains("WinStar3: sprite StarEmpty", game.Screen);

		// Against a 20 s best, a fast run replaces it and reports a new best.
		game = Game.InLevel();
		Scores.ScoreTimes times = Game.Scores.worlds[0].scores[0];
		Game.Scores.worlds[0].levelCounter = 1;
		times.bestTime = 20;
		times.maxTime = 30;
		game.Do("right", "right", "right", "wait 2.5");
		Assert.Contains("WinText: Level 1-1 complete / New best time: " + times.bestTime, game.Screen);
		Assert.True(times.bestTime < 20);
		Assert.Contains("WinStar3: sprite StarWhite", game.Screen);

		// Against a 2 s best, a run after 17 s keeps the old best, and the German text shows both
		// times. [0-9] stands for the second digit of the used time.
		game = Game.InLevel(1);
		times = Game.Scores.worlds[0].scores[0];
		Game.Scores.worlds[0].levelCounter = 1;
		times.bestTime = 2;
		times.maxTime = 30;
		game.Do("wait 17", "right", "right", "right", "wait 2.5");
		Assert.Matches("WinText: Level 1-1 beendet / Gebrauchte Zeit: 2[0-9] Bestzeit: 2\n", game.Screen);
		Assert.Equal(2, times.bestTime);
		Assert.Contains("WinStar3: sprite StarWhite", game.Screen);
	}

	[Fact]
	public void Locks_LevelsByLevelCounterWorldButtonsAtThreeWorldPlatformsAtFive() {
		Game game = Game.New();
		game.Do("click SetLanguageIndex 0");
		// A levelCounter of 2 opens 1-3 in the world colour and locks 1-4. World 2's button opens
		// at 3 and its platforms only at 5, and each value is checked after reloading the menu.
		Scores.WorldInfo world = Game.Scores.worlds[0];
		world.levelCounter = 2;
		game.Do("click LoadLevel menu", "wait 0.1");
		Assert.Equal(world.mainColor, Game.Material("LevelPlatform1-3", 1).color);
		Assert.Equal("Locked", Game.Material("LevelPlatform1-4", 1).name);
		Assert.Contains("WorldButton2: Locked", game.Screen);

		world.levelCounter = 3;
		game.Do("click LoadLevel menu", "wait 0.1");
		Assert.Contains("WorldButton2: World 2 0/5", game.Screen);
		world.levelCounter = 4;
		game.Do("click LoadLevel menu", "wait 0.1");
		Assert.False(Game.Find("World2Platforms").activeSelf);
		world.levelCounter = 5;
		game.Do("click LoadLevel menu", "wait 0.1");
		Assert.True(Game.Find("World2Platforms").activeSelf);
	}
}
