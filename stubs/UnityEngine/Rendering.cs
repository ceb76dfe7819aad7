// Stand-in for the Unity engine's rendering and animation parts that the scripts touch: Material,
// Sprite, Renderer (MeshRenderer, SkinnedMeshRenderer), Camera and Animator, and the inspector
// attributes. Nothing is drawn: these keep the state that a renderer or animator would show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Material : Object {
		public Color color = Color.white;

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
		}
	}

	public class Sprite : Object {
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material[] slots = new Material[0];
		/// <summary>
		/// The copies that this renderer made of its materials, like the engine's instances.
		/// </summary>
		readonly HashSet<Material> instances = new HashSet<Material>();

		/// <summary>
		/// The first material, copied for this renderer at first use.
		/// </summary>
		public Material material {
			get => materials.FirstOrDefault();
			set {
				if(slots.Length == 0) {
					slots = new Material[1];
				}
				slots[0] = value;
			}
		}

		public Material[] sharedMaterials => (Material[])slots.Clone();

		/// <summary>
		/// The getter returns a copy of the array.
		/// </summary>
		public Material[] materials {
			get {
				for(int i = 0; i < slots.Length; i++) {
					if(slots[i] != null && !instances.Contains(slots[i])) {
						slots[i] = new Material(slots[i]);
						instances.Add(slots[i]);
					}
				}
				return (Material[])slots.Clone();
			}
			set => slots = (Material[])value.Clone();
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class Camera : Component {
	}

	/// <summary>
	/// Keeps bools, triggers and the current state; Play sets the state.
	/// </summary>
	public class Animator : Component {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		string state = string.Empty;

		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
		public void SetBool(string name, bool value) => bools[name] = value;
		public void SetTrigger(string name) => triggers.Add(name);
		public void Play(string stateName) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
	}

	public struct AnimatorStateInfo {
		readonly string state;

		internal AnimatorStateInfo(string state) {
			this.state = state;
		}

		public bool IsName(string name) => state == name;
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}

	public class HideInInspector : Attribute {
	}

	public class SerializeField : Attribute {
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}
