using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the start in a working folder of its own, as `dotnet run --project examples/Play` there.
/// </summary>
sealed class Game {
	public readonly string Folder;
	public readonly Host Host = new Host();
	public string Screen;

	Game(string folder) {
		Folder = folder;
		Directory.SetCurrentDirectory(folder);
		// A new process starts with the game's statics at their defaults.
		GlobalVariables.languagesIndex = 0;
		GlobalVariables.musicVolume = 1;
		GlobalVariables.soundFXVolume = 1;
		Screen = Host.Start();
	}

	public static Game New() {
		return new Game(Directory.CreateTempSubdirectory("play").FullName);
	}

	/// <summary>
	/// The next start in the same folder.
	/// </summary>
	public Game Again() {
		return new Game(Folder);
	}

	/// <summary>
	/// World 0's first level, entered from the menu hub in the given language; the camera has
	/// reached the player.
	/// </summary>
	public static Game InLevel(int language = 0) {
		Game game = New();
		game.Do("click SetLanguageIndex " + language, "right", "click LoadLevelMenuButton", "wait 1");
		return game;
	}

	public string Do(params string[] commands) {
		foreach(string command in commands) {
			Screen = Host.Run(command);
		}
		return Screen;
	}

	public string Prefs => File.ReadAllText(Path.Combine(Folder, "PlayerPrefs.txt"));

	public static Scores Scores => Scores.Instance;

	public static Player Player => Engine.Active<Player>().First();

	public static GameObject Find(string name) {
		return Engine.Objects.FirstOrDefault(o => o.name == name);
	}

	public static T Get<T>(string name) where T : class {
		return Find(name).GetComponent<T>();
	}

	public static Material Material(string name, int slot) {
		return Get<Renderer>(name).sharedMaterials[slot];
	}

	public static float Height(string name) {
		return Find(name).transform.position.y;
	}
}
