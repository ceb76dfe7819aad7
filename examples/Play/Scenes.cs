/*
 * Builds every scene of the game in code and registers each under its name. Register adds the
 * builders in order, so build index 0 is boot, 1 the menu, 2 levels_new, 3 loadingScene, and 4 to
 * 13 are World0-Level1 through World1-Level5. Each builder is run inside Engine.Build. It creates
 * GameObjects with Make and small helpers such as Label, Panel, Tile, Block and Box, then sets the
 * fields of the added components directly. Levels share one layout placed by grid x and z, and
 * their tiles are grouped into LevelData build steps by distance from the start tile.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play {

	/// <summary>
	/// The game's scenes, built in code with the real classes of src/ and the fields that their
	/// scripts read. The Unity scenes are not here; missing art is a plain Material or an empty
	/// Sprite. Tiles stand on a grid of whole units with their tops at y = 0.
	/// </summary>
	public static class Scenes {
		/// <summary>
		/// Drives only the registration loops and the menu's world buttons. Boot's scores.worlds
		/// lists its two WorldInfo entries by hand rather than from this count.
		/// </summary>
		public const int Worlds = 2;
		/// <summary>
		/// Sets how many level scenes each world registers, how many platforms and buttons each
		/// world gets, and how many ScoreTimes World gives each WorldInfo.
		/// </summary>
		public const int LevelsPerWorld = 5;
		/// <summary>
		/// The same name goes to player.touchPadName and to Host.Move's TCKInput.SetAxis, so a
		/// touch command reaches the axis the player reads.
		/// </summary>
		public const string TouchPad = "Touchpad";
		/// <summary>
		/// The layer of walls that block the player's moves.
		/// </summary>
		public const int MovingLayer = 8;

		/// <summary>
		/// Each level scene's index follows from its place in the loop. For example, World1-Level3
		/// lands at 4 + 1 * 5 + (3 - 1) = 11.
		/// </summary>
		public static void Register() {
			SceneManager.Register("boot", Boot);
			SceneManager.Register("menu", Menu);
			SceneManager.Register("levels_new", LevelButtons);
			SceneManager.Register("loadingScene", Loading);
			for(int world = 0; world < Worlds; world++) {
				for(int level = 1; level <= LevelsPerWorld; level++) {
					// A for loop's variables are shared across iterations. Without these copies,
					// every lambda would build with world 2 and level 6, the values once the loops
					// end.
					int w = world, n = level;
					// Worlds are 0-based but levels 1-based in scene names, giving World0-Level1
					// through World1-Level5.
					SceneManager.Register("World" + w + "-Level" + n, () => Level(w, n));
				}
			}
		}

		/// <summary>
		/// 0: the sound and the scores, kept for the whole game.
		/// </summary>
		static void Boot() {
			GameObject sound = Make("SoundManager", Vector3.zero);
			SoundManager soundManager = sound.AddComponent<SoundManager>();
			// Music and Sound are children of SoundManager, each with its own emitter.
			soundManager.musicEmitter = Make("Music", Vector3.zero, sound).AddComponent<StudioEventEmitter>();
			soundManager.soundEmitter = Make("Sound", Vector3.zero, sound).AddComponent<StudioEventEmitter>();

			Scores scores = Make("Scores", Vector3.zero).AddComponent<Scores>();
			scores.mainColor = new Color(0.95f, 0.6f, 0.2f);
			scores.groundColor = new Color(0.8f, 0.78f, 0.75f);
			// One WorldInfo per world, each with its main and ground colour and LevelsPerWorld
			// empty ScoreTimes.
			scores.worlds = new[] {
				World(new Color(0.2f, 0.6f, 0.9f), new Color(0.7f, 0.85f, 0.95f)),
				World(new Color(0.9f, 0.3f, 0.4f), new Color(1f, 0.9f, 0.35f))
			};
		}

		static Scores.WorldInfo World(Color main, Color ground) {
			return new Scores.WorldInfo {
				mainColor = main,
				groundColor = ground,
				scores = Enumerable.Range(0, LevelsPerWorld).Select(i => new Scores.ScoreTimes()).ToArray()
			};
		}

		/// <summary>
		/// 1: the 3D hub. World 0's level platforms stand right of the start tile; the world
		/// changing platform above the first one carries the player to world 1's area.
		/// </summary>
		static void Menu() {
			// The menu passes world -1 and counter 0, where a level passes its world and level
			// number.
			LevelData data = MakeLevelData(-1, 0);
			Camera camera = MakeCamera();
			// Empty particle arrays are passed rather than null, since the menu has no effects.
			MakePlayer(camera, true, new GameObject[0], new GameObject[0]);
			Platform start = Tile<Platform>("StartTile", 0, 0, Player.ColorEnum.white, Player.ShapeEnum.cube);
			// Only the start tile is a build step here. The level platforms stay outside the
			// steps.
			data.levelBuildSteps = new[] { Step(start) };

			GameObject canvas = Make("Canvas", Vector3.zero);
			BasicUI ui = canvas.AddComponent<BasicUI>();
			ui.playGUI = Make("PlayPanel", Vector3.zero, canvas);
			Translated(Label("PlayText", ui.playGUI, "Play"), "Play", "Spielen");
			ui.levelLoadButtonObj = Make("LevelLoadButton", Vector3.zero, ui.playGUI);
			// The level load button starts inactive. Because the scene is built first, its
			// behaviours get no Awake or OnEnable until it is activated.
			ui.levelLoadButtonObj.SetActive(false);
			ui.levelLoadText = Label("LevelLoadText", ui.levelLoadButtonObj, "");
			// No texts are given, and this ChangeTextLanguage is linked to the UI instead.
			Translated(ui.levelLoadText).basicUIComp = ui;
			Stars(ui, "Star", ui.levelLoadButtonObj);
			ui.languageUI = Panel("LanguagePanel", canvas);
			Label("LanguageText", ui.languageUI, "English / Deutsch");
			ui.settingsGUI = Panel("SettingsPanel", canvas);
			ui.settingsLanguageText = Label("LanguageName", ui.settingsGUI, "");
			ui.musicVolumeSlider = Make("MusicSlider", Vector3.zero, ui.settingsGUI).AddComponent<Slider>();
			ui.soundFXVolumeSlider = Make("SfxSlider", Vector3.zero, ui.settingsGUI).AddComponent<Slider>();
			ui.deletPrefsUI = Panel("DeletePanel", canvas);
			ui.deletPrefText = Label("DeleteText", ui.deletPrefsUI, "");
			for(int world = 0; world < Worlds; world++) {
				Text text = Label("WorldButton" + (world + 1), ui.playGUI, "World " + (world + 1));
				ShowWorldButton button = text.gameObject.AddComponent<ShowWorldButton>();
				button.textObj = text;
				button.worldIndex = world;
				// This matches the name registered for LevelButtons, so these buttons lead to
				// scene index 2.
				button.loadLevelName = "levels_new";
			}

			// One material is shared by every menu platform for its locked look.
			Material locked = Paint(new Color(0.3f, 0.3f, 0.3f), "Locked");
			for(int level = 0; level < LevelsPerWorld; level++) {
				// World 0's platforms sit at x = 1 to 5 on z = 0, as roots with no parent.
				MenuPlatform(ui, locked, 0, level, new Vector3(1 + level, 0, 0), null);
			}
			WorldChangingPlatform changer = Make("WorldChangingPlatform", new Vector3(1, 0, 1)).AddComponent<WorldChangingPlatform>();
			changer.worldIndex = 1;
			// The carried position is 4 units further along z, from z = 1 to z = 5, next to world
			// 1's row at z = 6.
			changer.bPositionFromStartPoint = new Vector3(0, 0, 4);
			changer.soundEmitter = changer.gameObject.AddComponent<StudioEventEmitter>();
			Block(changer.gameObject, 2, Color.white);
			GameObject world1 = Make("World2Platforms", new Vector3(1, 0, 6));
			world1.AddComponent<ShowWorldPlatforms>().worldIndex = 1;
			for(int level = 0; level < LevelsPerWorld; level++) {
				MenuPlatform(ui, locked, 1, level, new Vector3(1 + level, 0, 6), world1);
			}
			// With a centre at y = -3 and a height of 4, the trigger spans y = -5 to -1, just
			// below every tile box (y = -1 to 0). It covers 30 by 30 units around the platforms.
			FallZone("FallCollider", new Vector3(2, -3, 3), new Vector3(30, 4, 30), start);
		}

		static void MenuPlatform(BasicUI ui, Material locked, int world, int level, Vector3 position, GameObject parent) {
			// The name is 1-based (LevelPlatform1-1 to 2-5), while worldIndex and levelUnlockValue
			// stay 0-based.
			LevelPlatform platform = Make("LevelPlatform" + (world + 1) + "-" + (level + 1), position, parent).AddComponent<LevelPlatform>();
			platform.basicUIComp = ui;
			platform.worldIndex = world;
			platform.levelUnlockValue = level;
			platform.platformMesh = Block(platform.gameObject, 2, Color.white);
			platform.lockedMaterial = locked;
		}

		/// <summary>
		/// levels_new: a button for each level of each world.
		/// </summary>
		static void LevelButtons() {
			// The canvas's BasicUI has none of its fields set in this scene.
			Make("Canvas", Vector3.zero).AddComponent<BasicUI>();
			Material locked = Paint(new Color(0.3f, 0.3f, 0.3f), "Locked");
			for(int world = 0; world < Worlds; world++) {
				for(int level = 1; level <= LevelsPerWorld; level++) {
					// The world part is 0-based and the level part 1-based, as in LevelButton0-1.
					string name = "LevelButton" + world + "-" + level;
					Text text = Label(name, null, "");
					// A null parent leaves the label at the root. Buttons form one row per world,
					// at z = 0 and z = -2, with x equal to the level number.
					text.transform.position = new Vector3(level, 0, -2 * world);
					ShowLevelButton button = text.gameObject.AddComponent<ShowLevelButton>();
					button.textObj = text;
					button.worldIndex = world;
					button.levelUnlockValue = level - 1;
					button.loadLevelName = "Level" + level;
					// Each button's three stars are named after it, such as LevelButton0-1.Star1
					// to .Star3.
					button.scoreImages = Stars(name + ".Star", text.gameObject);
					button.scoreFullSprite = Art("StarWhite");
					button.platformMesh = Look(text.gameObject, 2, Color.white);
					button.lockedMaterial = locked;
				}
			}
		}

		/// <summary>
		/// loadingScene: tints its renderers and loads the level named in GlobalVariables.
		/// </summary>
		static void Loading() {
			GameObject loading = Make("Loading", Vector3.zero);
			loading.AddComponent<LoadScene>();
			SetSceneColors colors = loading.AddComponent<SetSceneColors>();
			colors.mainColorRenderer = Look(Make("LoadingLogo", Vector3.zero), 2, Color.white);
			// The ground renderer sits 6 units below the logo, like the levels' GroundPlane.
			colors.groundColorRenderer = Look(Make("LoadingGround", new Vector3(0, -6, 0)), 1, Color.white);
		}

		/// <summary>
		/// World{world}-Level{level}. From the start tile: right over a black sphere and a white cube
		/// to the end tile (a wall stands above the black sphere); left the wrong tile; up the colour
		/// switch, then a black cube; down the moving platform, which shuttles two tiles down. Above
		/// the white cube the colour changing tile, below it the animated one.
		/// </summary>
		static void Level(int world, int level) {
			LevelData data = MakeLevelData(world, level);
			GameObject timer = Make("TimeController", Vector3.zero);
			timer.tag = "TimeController";
			LevelTime time = timer.AddComponent<LevelTime>();
			time.totalPlayTime = 30;
			time.guiCanvas = LevelCanvas();
			Camera camera = MakeCamera();

			// Four collision and four end effects, each inactive and given to the player.
			GameObject[] collisionFX = Enumerable.Range(0, 4).Select(i => Particle("CollisionFX" + i)).ToArray();
			GameObject[] endFX = Enumerable.Range(0, 4).Select(i => Particle("EndFX" + i)).ToArray();
			MakePlayer(camera, false, collisionFX, endFX);

			Player.ColorEnum white = Player.ColorEnum.white, black = Player.ColorEnum.black;
			Player.ShapeEnum cube = Player.ShapeEnum.cube, sphere = Player.ShapeEnum.sphere;
			// Tile arguments are grid x and z, for example (1, 0) for the black sphere, right of
			// the start tile at the origin.
			Platform start = Tile<Platform>("StartTile", 0, 0, white, cube);
			Platform blackSphere = Tile<Platform>("BlackSphere", 1, 0, black, sphere);
			Platform whiteCube = Tile<Platform>("WhiteCube", 2, 0, white, cube);
			Platform end = Tile<Platform>("EndTile", 3, 0, black, sphere);
			end.endPlatform = true;
			end.basicUIComp = time.guiCanvas;
			// The goal floats 0.8 above the end tile's top at x = 3.
			end.endPointObject = Make("Goal", new Vector3(3, 0.8f, 0));
			RotateObject goal = end.endPointObject.AddComponent<RotateObject>();
			goal.setLevelMaterialColor = true;
			Look(goal.gameObject, 1, Color.white);
			Platform wrong = Tile<Platform>("WrongTile", -1, 0, white, sphere);

			SwitchColor colorSwitch = Make("SwitchTile", new Vector3(0, 0, 1)).AddComponent<SwitchColor>();
			colorSwitch.colorChangingParticle = new[] { Particle("SwitchFX0"), Particle("SwitchFX1") };
			Block(colorSwitch.gameObject, 3, Color.white);
			Platform blackCube = Tile<Platform>("BlackCube", 0, 2, black, cube);

			colorChangingPlatform changing = Tile<colorChangingPlatform>("ColorTile", 2, 1, white, cube);
			// Index 1 is the second of the two materials that Tile gives through Block.
			changing.hitedMaterialIndex = 1;
			changing.whiteMaterial = Paint(Color.white, "White");
			changing.blackMaterial = Paint(Color.black, "Black");
			changing.soundEmitter = changing.gameObject.AddComponent<StudioEventEmitter>();

			AnimatedPlatform animated = Tile<AnimatedPlatform>("AnimatedTile", 2, -1, white, cube);
			// A child at the tile's own position with one material, linked as the tile's cube
			// renderer.
			animated.cubeMeshRenderer = Look(Make("AnimatedCube", animated.transform.position, animated.gameObject), 1, Color.white);
			animated.animatorCont = animated.gameObject.AddComponent<Animator>();
			AnimatorStates states = animated.gameObject.AddComponent<AnimatorStates>();
			states.animator = animated.animatorCont;
			// AnimatorStates starts at cycle[0]. With stateTime 1 it advances about once a second:
			// cubeMode at 0 s, CubeToSphere at 1 s, sphereMode at 2 s, SphereToCube at 3 s, then
			// cubeMode again at 4 s.
			states.cycle = new[] { "cubeMode", "CubeToSphere", "sphereMode", "SphereToCube" };
			animated.soundEmitter = animated.gameObject.AddComponent<StudioEventEmitter>();

			Platform moving = Tile<Platform>("MovingTile", 0, -1, white, cube);
			PingPongMovement pingPong = moving.gameObject.AddComponent<PingPongMovement>();
			pingPong.platformComp = moving;
			// From the tile at z = -1, point B is z = -3, two tiles further down.
			pingPong.bPositionFromStartPoint = new Vector3(0, 0, -2);
			pingPong.soundEmitter = moving.gameObject.AddComponent<StudioEventEmitter>();
			// Both small triggers sit at the two ends of the shuttle, z = -1 and z = -3, spanning
			// y = -0.9 to -0.6 inside the tile box's depth.
			FallCollider fallA = FallZone("FallColliderA", new Vector3(0, -0.75f, -1), new Vector3(0.9f, 0.3f, 0.9f), start);
			FallCollider fallB = FallZone("FallColliderB", new Vector3(0, -0.75f, -3), new Vector3(0.9f, 0.3f, 0.9f), start);
			pingPong.aFallCollider = fallA.gameObject;
			pingPong.bFallCollider = fallB.gameObject;

			GameObject wall = Make("Wall", new Vector3(1, 0.5f, 1));
			// The wall's layer matches the player's movingLayerMask. Its solid unit box centred at
			// y = 0.5 fills y = 0 to 1 above its grid cell.
			wall.layer = MovingLayer;
			Look(wall, 1, Color.white);
			Box(wall, Vector3.zero, Vector3.one, false);

			ToolTipTrigger toolTip = Make("ToolTipTrigger", new Vector3(0, 0.5f, 0)).AddComponent<ToolTipTrigger>();
			// English first, German second, the same order as the menu's Play / Spielen texts.
			toolTip.texts = new[] { "Step on a tile of your colour and shape, or of neither.", "Betritt ein Feld deiner Farbe und Form oder keiner von beiden." };
			toolTip.guiCanvas = time.guiCanvas;
			// This relies on LevelCanvas nesting ToolTipText inside ToolTipImage, so the parent is
			// that image panel.
			toolTip.toolTipImg = time.guiCanvas.toolTipText.transform.parent.gameObject;
			Translated(time.guiCanvas.toolTipText).toolTipTriggerComp = toolTip;
			// The trigger spans y = 0 to 1 over the start tile, where the player begins.
			Box(toolTip.gameObject, Vector3.zero, new Vector3(0.9f, 1, 0.9f), true);

			Look(Make("Base", new Vector3(1, -2, 0)), 1, Color.white).gameObject.AddComponent<Base>();

			// Steps group tiles by grid distance from the start tile. Step 2 holds the four tiles
			// one away, step 3 two away, and step 4 three away. The wall, tooltip and Base are in
			// no step.
			data.levelBuildSteps = new[] {
				Step(start),
				Step(blackSphere, wrong, colorSwitch, moving),
				Step(whiteCube, blackCube),
				Step(end, changing, animated)
			};
			FallCollider main = FallZone("FallCollider", new Vector3(1, -3, -1), new Vector3(30, 4, 30), start);
			fallA.reactivateFallCollider = main.gameObject;
			// Both shuttle-end triggers point at the large fall zone made just above.
			fallB.reactivateFallCollider = main.gameObject;
		}

		static BasicUI LevelCanvas() {
			GameObject canvas = Make("Canvas", Vector3.zero);
			BasicUI ui = canvas.AddComponent<BasicUI>();
			// PlayPanel is made active with Make, while the pause, lose, win and tooltip panels
			// start inactive through Panel.
			ui.playGUI = Make("PlayPanel", Vector3.zero, canvas);
			ui.timeText = Label("TimeText", ui.playGUI, "");
			ui.timeRingImage = Picture("TimeRing", ui.playGUI, Art("Ring"));
			// The image starts with no sprite; its controller gets the four colour and shape
			// sprites.
			UIImageStateController shapeImage = Picture("ShapeImage", ui.playGUI, null).gameObject.AddComponent<UIImageStateController>();
			shapeImage.targetUpdateType = UIImageStateController.UpdateType.Update;
			shapeImage.whiteCubeSprite = Art("WhiteCube");
			shapeImage.whiteSphereSprite = Art("WhiteSphere");
			shapeImage.blackCubeSprite = Art("BlackCube");
			shapeImage.blackSphereSprite = Art("BlackSphere");
			// The text controller's update type comes from the UIImageStateController enum.
			Label("ShapeButtonText", ui.playGUI, "Shape").gameObject.AddComponent<UITextStateController>().targetUpdateType = UIImageStateController.UpdateType.Update;
			GameObject toolTipPanel = Panel("ToolTipPanel", ui.playGUI);
			// The nesting is ToolTipPanel, then ToolTipImage, then ToolTipText. Level reads the
			// text's parent as the tooltip image.
			ui.toolTipText = Label("ToolTipText", Panel("ToolTipImage", toolTipPanel), "");
			ui.pauseGUI = Panel("PausePanel", canvas);
			Label("PauseText", ui.pauseGUI, "Pause");
			ui.loseGUI = Panel("LosePanel", canvas);
			ui.loseTextInfo = Label("LoseText", ui.loseGUI, "");
			ui.winGUI = Panel("WinPanel", canvas);
			ui.winText = Label("WinText", ui.winGUI, "");
			Stars(ui, "WinStar", ui.winGUI);
			return ui;
		}

		static LevelData MakeLevelData(int world, int levelCounter) {
			GameObject gameObject = Make("LevelData", Vector3.zero);
			// The LevelData and GroundPlane objects carry these tags in both the menu and every
			// level.
			gameObject.tag = "levelData";
			LevelData data = gameObject.AddComponent<LevelData>();
			data.worldIndex = world;
			data.nextLevelCounter = levelCounter;
			GameObject ground = Make("GroundPlane", new Vector3(0, -6, 0));
			ground.tag = "GroundPlane";
			data.backgroundPlaneRenderer = Look(ground, 1, Color.white);
			return data;
		}

		/// <summary>
		/// The camera follows the player and lets it move once its trigger box reaches it.
		/// </summary>
		static Camera MakeCamera() {
			// The camera starts 3.5 units behind the player's start along z, at the same height of
			// 0.5.
			GameObject gameObject = Make("FollowCamera", new Vector3(0, 0.5f, -3.5f));
			gameObject.AddComponent<FollowCamera>().movementSpeed = 3;
			// A unit trigger box on the camera itself.
			Box(gameObject, Vector3.zero, Vector3.one, true);
			return gameObject.AddComponent<Camera>();
		}

		static Player MakePlayer(Camera camera, bool inMenu, GameObject[] collisionFX, GameObject[] endFX) {
			// Half a unit above the tile top at y = 0, so the 1-high box below spans y = 0 to 1.
			Vector3 position = new Vector3(0, 0.5f, 0);
			GameObject gameObject = Make("Player", position);
			gameObject.tag = "player";
			Player player = gameObject.AddComponent<Player>();
			player.rigidbodyComp = gameObject.AddComponent<Rigidbody>();
			// No gravity, so the player's height changes only through its own code.
			player.rigidbodyComp.useGravity = false;
			Box(gameObject, Vector3.zero, new Vector3(0.8f, 1, 0.8f), false);
			player.rotatorObject = Make("PlayerRotator", position, gameObject);
			player.whiteMaterial = Paint(Color.white, "White");
			player.blackMaterial = Paint(Color.black, "Black");
			GameObject sphere = Make("PlayerSphere", position, player.rotatorObject);
			player.blendShapeMehsRender = sphere.AddComponent<SkinnedMeshRenderer>();
			player.blendShapeMehsRender.material = player.whiteMaterial;
			// The sphere renderer starts hidden while the cube renderer stays enabled.
			player.blendShapeMehsRender.enabled = false;
			player.sphereAnimator = sphere.AddComponent<Animator>();
			// With "shape" true and no cycle, this object's AnimatorStates plays cubeMode. It
			// plays sphereMode once the bool turns false.
			player.sphereAnimator.SetBool("shape", true);
			sphere.AddComponent<AnimatorStates>().animator = player.sphereAnimator;
			GameObject cube = Make("PlayerCube", position, player.rotatorObject);
			player.cubeMeshRenderer = cube.AddComponent<SkinnedMeshRenderer>();
			player.cubeMeshRenderer.material = player.whiteMaterial;
			player.cubeAnimator = cube.AddComponent<Animator>();
			player.mainCamera = camera;
			player.inMenu = inMenu;
			player.movementSpeed = 3.2f;
			player.jumpForce = 3;
			// Gives 1 << 8 = 256, a mask holding only the wall layer.
			player.movingLayerMask = 1 << MovingLayer;
			player.touchPadName = TouchPad;
			player.collisionFXParticles = collisionFX;
			player.endFXParticles = endFX;
			return player;
		}

		/// <summary>
		/// Types such as colorChangingPlatform and AnimatedPlatform are accepted only because of
		/// the Platform constraint. The colour picks white or black for both materials.
		/// </summary>
		static T Tile<T>(string name, float x, float z, Player.ColorEnum color, Player.ShapeEnum shape) where T : Platform, new() {
			GameObject gameObject = Make(name, new Vector3(x, 0, z));
			T tile = gameObject.AddComponent<T>();
			tile.platformColor = color;
			tile.platformShape = shape;
			tile.renderComp = Block(gameObject, 2, color == Player.ColorEnum.white ? Color.white : Color.black);
			return tile;
		}

		/// <summary>
		/// Components of any type, such as the SwitchColor, go in as their GameObjects.
		/// </summary>
		static LevelData.LevelBuildSteps Step(params Component[] tiles) {
			return new LevelData.LevelBuildSteps { obj = tiles.Select(t => t.gameObject).ToArray() };
		}

		static FallCollider FallZone(string name, Vector3 position, Vector3 size, Platform respawn) {
			FallCollider fall = Make(name, position).AddComponent<FallCollider>();
			// The respawn is always the start tile in these scenes.
			fall.respawnPlatform = respawn.gameObject;
			Box(fall.gameObject, Vector3.zero, size, true);
			return fall;
		}

		/// <summary>
		/// A particle effect prefab, removed after its live time.
		/// </summary>
		static GameObject Particle(string name) {
			GameObject gameObject = Make(name, Vector3.zero);
			gameObject.AddComponent<LiveTime>().liveTime = 1;
			// An inactive object gets no Awake or OnEnable from Engine.Build until it is
			// activated.
			gameObject.SetActive(false);
			return gameObject;
		}

		/// <summary>
		/// The position is set before parenting. With a null parent the object stays at the root.
		/// </summary>
		static GameObject Make(string name, Vector3 position, GameObject parent = null) {
			GameObject gameObject = new GameObject(name);
			gameObject.transform.position = position;
			if(parent != null) {
				gameObject.transform.parent = parent.transform;
			}
			return gameObject;
		}

		static GameObject Panel(string name, GameObject parent) {
			GameObject panel = Make(name, Vector3.zero, parent);
			// Being inactive, its behaviours and those of its children get no Awake or OnEnable
			// from Engine.Build until it is shown.
			panel.SetActive(false);
			return panel;
		}

		static Text Label(string name, GameObject parent, string text) {
			Text label = Make(name, Vector3.zero, parent).AddComponent<Text>();
			label.text = text;
			return label;
		}

		static ChangeTextLanguage Translated(Text text, params string[] texts) {
			ChangeTextLanguage change = text.gameObject.AddComponent<ChangeTextLanguage>();
			change.texts = texts;
			return change;
		}

		static Image Picture(string name, GameObject parent, Sprite sprite) {
			Image image = Make(name, Vector3.zero, parent).AddComponent<Image>();
			image.sprite = sprite;
			return image;
		}

		static Image[] Stars(string name, GameObject parent) {
			// Three images, named name1 to name3, each starting on its own StarEmpty sprite.
			return Enumerable.Range(1, 3).Select(i => Picture(name + i, parent, Art("StarEmpty"))).ToArray();
		}

		/// <summary>
		/// A BasicUI's three star images and the sprites that it shows in them.
		/// </summary>
		static void Stars(BasicUI ui, string name, GameObject parent) {
			ui.scoreImages = Stars(name, parent);
			ui.scroeEmpthySpriteWhite = Art("StarEmpty");
			ui.scoreFullSpriteWhite = Art("StarWhite");
			ui.scoreFullSpriteBlack = Art("StarBlack");
		}

		static Sprite Art(string name) {
			// A sprite with only a name, which Host.Screen prints for each image.
			return new Sprite { name = name };
		}

		static Material Paint(Color color, string name) {
			return new Material { color = color, name = name };
		}

		static MeshRenderer Look(GameObject gameObject, int materials, Color color) {
			MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
			// Each material is a separate instance named after the object, and all get the same
			// colour.
			renderer.materials = Enumerable.Range(0, materials).Select(i => Paint(color, gameObject.name)).ToArray();
			return renderer;
		}

		/// <summary>
		/// A tile's body: its look, and a unit box below its top.
		/// </summary>
		static MeshRenderer Block(GameObject gameObject, int materials, Color color) {
			MeshRenderer renderer = Look(gameObject, materials, color);
			// A unit box centred 0.5 down spans y = -1 to 0, so a tile's top is at y = 0.
			Box(gameObject, new Vector3(0, -0.5f, 0), Vector3.one, false);
			return renderer;
		}

		static BoxCollider Box(GameObject gameObject, Vector3 center, Vector3 size, bool trigger) {
			BoxCollider box = gameObject.AddComponent<BoxCollider>();
			box.center = center;
			box.size = size;
			// Trigger boxes are used for fall zones, the camera and the tooltip. Solid ones are
			// used for tiles, the wall and the player.
			box.isTrigger = trigger;
			return box;
		}
	}
}
