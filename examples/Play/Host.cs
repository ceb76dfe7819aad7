using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using FMODUnity;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play {

	/// <summary>
	/// Does the engine's part for the game: registers the scenes, runs the frame loop, turns
	/// commands into input and prints what would be on the screen.
	/// </summary>
	public class Host {

		public bool Ended => Engine.QuitRequested;

		/// <summary>
		/// Loads build index 0, runs one second and gives the screen.
		/// </summary>
		public string Start() {
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.Reset();
			Scenes.Register();
			SceneManager.LoadScene(0);
			Engine.Run(1);
			return Screen();
		}

		/// <summary>
		/// Runs one command and gives the screen after it.
		/// </summary>
		public string Run(string line) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string shown = string.Empty;
			switch(words.FirstOrDefault()) {
				case "left":
				case "right":
				case "up":
				case "down":
					Move(words[0], false);
					break;
				case "touch":
					Move(words[1], true);
					break;
				case "space":
					Press(KeyCode.Space);
					Engine.Run(0.5f);
					break;
				case "key":
					Press(Enum.Parse<KeyCode>(words[1], true));
					break;
				case "click":
					Click(words[1], words.Skip(2).ToArray());
					Engine.RunFrame();
					break;
				case "slide":
					Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
					Engine.RunFrame();
					break;
				case "press":
					string name = string.Join(" ", words.Skip(1));
					(Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)?.GetComponent(typeof(IPointerDownHandler)) as IPointerDownHandler)?.OnPointerDown(new PointerEventData());
					Engine.RunFrame();
					break;
				case "wait":
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "look":
					shown = Look();
					break;
				case "quit":
					Application.Quit();
					return string.Empty;
				default:
					return "unknown command: " + line + "\n";
			}
			return shown + Screen();
		}

		/// <summary>
		/// Presses an arrow key, or pushes the touch pad (its axis -1 for left and down, +1 for right
		/// and up), for one frame, then runs one second.
		/// </summary>
		static void Move(string direction, bool touch) {
			string axis = direction == "left" || direction == "right" ? "Horizontal" : "Vertical";
			float value = direction == "right" || direction == "up" ? 1 : -1;
			Action<float> push = touch ? v => TCKInput.SetAxis(Scenes.TouchPad, axis, v) : v => Input.SetAxis(axis, v);
			push(value);
			Engine.RunFrame();
			push(0);
			Engine.Run(1);
		}

		/// <summary>
		/// Holds the key down for one frame.
		/// </summary>
		static void Press(KeyCode key) {
			Input.SetKeyDown(key, true);
			Engine.RunFrame();
			Input.SetKeyDown(key, false);
		}

		/// <summary>
		/// Calls a public method of the scene's BasicUI, as its buttons do: the words are its int or
		/// string argument, or each an element of its string[] argument.
		/// </summary>
		static void Click(string method, string[] words) {
			BasicUI ui = Engine.Active<BasicUI>().First();
			MethodInfo target = typeof(BasicUI).GetMethod(method);
			ParameterInfo parameter = target.GetParameters().FirstOrDefault();
			object[] arguments = parameter == null ? new object[0]
				: parameter.ParameterType == typeof(int) ? new object[] { int.Parse(words[0]) }
				: parameter.ParameterType == typeof(string) ? new object[] { string.Join(" ", words) }
				: new object[] { words };
			target.Invoke(ui, arguments);
		}

		/// <summary>
		/// Sets the music or the sfx slider and calls its handler.
		/// </summary>
		static void Slide(string slider, float value) {
			BasicUI ui = Engine.Active<BasicUI>().First();
			if(slider == "music") {
				ui.musicVolumeSlider.value = value;
				ui.SetMusicVolume();
			}else {
				ui.soundFXVolumeSlider.value = value;
				ui.SetSoundFXVolume();
			}
		}

		/// <summary>
		/// Every active object: name, position, rotation and renderer colours.
		/// </summary>
		static string Look() {
			StringBuilder text = new StringBuilder();
			foreach(GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy)) {
				text.Append(gameObject.name + " " + gameObject.transform.position + " " + gameObject.transform.rotation);
				Renderer renderer = gameObject.GetComponent<Renderer>();
				if(renderer != null) {
					text.Append(renderer.enabled ? " " : " hidden ").Append(string.Join(" ", renderer.sharedMaterials.Select(m => m.color)));
				}
				text.AppendLine();
			}
			return text.ToString();
		}

		/// <summary>
		/// The scene and time; the player; each active text, image and slider; the sound parameters
		/// and bus volumes set since the last screen.
		/// </summary>
		public static string Screen() {
			StringBuilder text = new StringBuilder();
			text.AppendLine("== " + SceneManager.GetActiveScene().name + "  time " + Time.time.ToString("0.00"));
			Player player = Engine.Active<Player>().FirstOrDefault();
			if(player != null) {
				text.AppendLine("player " + player.transform.position + " " + player.playerColor + " " + player.playerShape + (player.canMove ? " can move" : " cannot move"));
			}
			foreach(Text label in Engine.Active<Text>()) {
				text.AppendLine(label.gameObject.name + ": " + label.text.Replace("\n", " / "));
			}
			foreach(Image image in Engine.Active<Image>()) {
				text.AppendLine(image.gameObject.name + ": sprite " + (image.sprite != null ? image.sprite.name : "none") + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00") : ""));
			}
			foreach(Slider slider in Engine.Active<Slider>()) {
				text.AppendLine(slider.gameObject.name + ": " + slider.value.ToString("0.00"));
			}
			foreach(StudioEventEmitter emitter in Engine.Active<StudioEventEmitter>()) {
				foreach(string name in emitter.changed.Distinct()) {
					text.AppendLine("sound " + emitter.gameObject.name + "." + name + " = " + emitter.parameters[name]);
				}
				emitter.changed.Clear();
			}
			foreach(Bus bus in RuntimeManager.Buses.Where(b => b.changed)) {
				text.AppendLine("bus " + bus.path + " = " + bus.volume.ToString("0.00"));
				bus.changed = false;
			}
			return text.ToString();
		}
	}
}
