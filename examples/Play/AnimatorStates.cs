using UnityEngine;

namespace Play {

	/// <summary>
	/// Stands in for the animator controller assets: sets its Animator's state. A player's sphere
	/// animator is in "cubeMode" while its bool "shape" is true, else "sphereMode"; a platform's
	/// animator steps through its cycle of states, one every stateTime seconds.
	/// </summary>
	public class AnimatorStates : MonoBehaviour {
		public Animator animator;
		public string[] cycle;
		public float stateTime = 1;
		int index;
		float since;

		void OnEnable() {
			since = Time.time;
			Update();
		}

		void Update() {
			if(cycle == null) {
				animator.Play(animator.GetBool("shape") ? "cubeMode" : "sphereMode");
				return;
			}
			if(Time.time - since >= stateTime - 0.001f) {
				index = (index + 1) % cycle.Length;
				since = Time.time;
			}
			animator.Play(cycle[index]);
		}
	}
}
