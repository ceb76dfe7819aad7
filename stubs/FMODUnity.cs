// Stand-in for FMOD's Unity integration (FMODUnity), a small replacement with no audio: an emitter
// keeps each parameter value that it is given, a bus keeps its volume. What was set since the host
// last looked is this stand-in's addition, so that the start can print what would be heard.
using System.Collections.Generic;

namespace FMODUnity {

	public class StudioEventEmitter : UnityEngine.MonoBehaviour {
		public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		/// <summary>
		/// The names set since the host last cleared this list.
		/// </summary>
		public readonly List<string> changed = new List<string>();

		public void SetParameter(string name, float value) {
			parameters[name] = value;
			changed.Add(name);
		}
	}

	public class Bus {
		public readonly string path;
		public float volume = 1;
		/// <summary>
		/// Set by setVolume; the host clears it.
		/// </summary>
		public bool changed;

		internal Bus(string path) {
			this.path = path;
		}

		public void setVolume(float volume) {
			this.volume = volume;
			changed = true;
		}
	}

	public static class RuntimeManager {
		internal static readonly Dictionary<string, Bus> buses = new Dictionary<string, Bus>();

		public static IEnumerable<Bus> Buses => buses.Values;

		public static Bus GetBus(string path) {
			if(!buses.TryGetValue(path, out Bus bus)) {
				bus = buses[path] = new Bus(path);
			}
			return bus;
		}
	}
}
