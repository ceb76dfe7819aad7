// Stand-in for the touch pad asset (TouchControlsKit): GetAxis gives the value that the host set
// for that pad's axis, else 0. SetAxis is this stand-in's addition for the host.
using System.Collections.Generic;

namespace TouchControlsKit {

	public static class TCKInput {
		internal static readonly Dictionary<(string, string), float> axes = new Dictionary<(string, string), float>();

		public static float GetAxis(string controllerName, string axisName) {
			return axes.TryGetValue((controllerName, axisName), out float value) ? value : 0;
		}

		public static void SetAxis(string controllerName, string axisName, float value) {
			axes[(controllerName, axisName)] = value;
		}
	}
}
