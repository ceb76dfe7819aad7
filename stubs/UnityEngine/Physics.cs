// Stand-in for the Unity engine's physics, plain and for a tile grid: boxes without rotation or
// scale, gravity and landing from above for Rigidbodies, contacts with their enter and exit
// messages, and Raycast on layers. Not the engine's physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Min => transform.position + center - size / 2;
		internal Vector3 Max => transform.position + center + size / 2;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force;
		}
	}

	public enum ForceMode {
		Impulse
	}

	public class Collision {
		public readonly GameObject gameObject;

		internal Collision(GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics {
		const float Gravity = 9.81f;
		/// <summary>
		/// Boxes closer than this touch.
		/// </summary>
		const float Touch = 0.001f;
		/// <summary>
		/// How far below a top a falling box may have been in the last step and still land on it, so
		/// that a rising tile catches it.
		/// </summary>
		const float Catch = 0.25f;

		internal static readonly HashSet<(BoxCollider body, BoxCollider other)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		/// <summary>
		/// Meets non-trigger boxes whose layer is in the mask, the origin not inside them.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
			Vector3 d = direction.normalized;
			foreach(BoxCollider box in Engine.Active<BoxCollider>()) {
				if(box.isTrigger || (layerMask & (1 << box.gameObject.layer)) == 0) {
					continue;
				}
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
				float[] min = { box.Min.x, box.Min.y, box.Min.z }, max = { box.Max.x, box.Max.y, box.Max.z };
				for(int i = 0; i < 3; i++) {
					if(Math.Abs(v[i]) < 1e-6f) {
						if(o[i] < min[i] || o[i] > max[i]) {
							exit = float.NegativeInfinity;
						}
						continue;
					}
					float t1 = (min[i] - o[i]) / v[i], t2 = (max[i] - o[i]) / v[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if(enter <= exit && enter > 0 && enter <= maxDistance) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// One fixed step: falling bodies fall and land, then the contacts that start or end send
		/// their messages to both objects.
		/// </summary>
		internal static void Step() {
			float dt = Time.deltaTime;
			List<BoxCollider> boxes = Engine.Active<BoxCollider>().ToList();
			List<(Rigidbody body, BoxCollider own)> bodies = Engine.Active<Rigidbody>()
				.Select(b => (b, b.gameObject.GetComponent<BoxCollider>())).Where(b => b.Item2 != null).ToList();
			foreach((Rigidbody body, BoxCollider own) in bodies) {
				if(body.isKinematic || !body.useGravity) {
					continue;
				}
				body.velocity.y -= Gravity * dt;
				float bottom = own.Min.y;
				body.transform.position += body.velocity * dt;
				float newBottom = own.Min.y;
				float landing = float.NegativeInfinity;
				foreach(BoxCollider box in boxes) {
					if(box == own || box.isTrigger || !Over(own, box)) {
						continue;
					}
					float top = box.Max.y;
					if(newBottom < top && bottom >= top - Catch && top > landing) {
						landing = top;
					}
				}
				if(body.velocity.y <= 0 && landing > float.NegativeInfinity) {
					body.transform.position += new Vector3(0, landing - newBottom, 0);
					body.velocity.y = 0;
				}
			}

			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			foreach((Rigidbody body, BoxCollider own) in bodies) {
				foreach(BoxCollider box in boxes) {
					if(box.gameObject != body.gameObject && Touching(own, box)) {
						now.Add((own, box));
					}
				}
			}
			List<(BoxCollider, BoxCollider)> ended = contacts.Where(c => !now.Contains(c) && Live(c.body) && Live(c.other)).ToList();
			List<(BoxCollider, BoxCollider)> started = now.Where(c => !contacts.Contains(c)).ToList();
			contacts.Clear();
			contacts.UnionWith(now);
			foreach((BoxCollider body, BoxCollider other) in ended) {
				Notify(body, other, "Exit");
			}
			foreach((BoxCollider body, BoxCollider other) in started) {
				Notify(body, other, "Enter");
			}
		}

		static void Notify(BoxCollider body, BoxCollider other, string phase) {
			if(body.isTrigger || other.isTrigger) {
				Engine.SendTo(body.gameObject, "OnTrigger" + phase, other);
				Engine.SendTo(other.gameObject, "OnTrigger" + phase, body);
			}else {
				Engine.SendTo(body.gameObject, "OnCollision" + phase, new Collision(other.gameObject));
				Engine.SendTo(other.gameObject, "OnCollision" + phase, new Collision(body.gameObject));
			}
		}

		static bool Live(Component component) {
			return !component.destroyed && component.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// The boxes overlap when seen from above.
		/// </summary>
		static bool Over(BoxCollider a, BoxCollider b) {
			return a.Min.x < b.Max.x - Touch && b.Min.x < a.Max.x - Touch && a.Min.z < b.Max.z - Touch && b.Min.z < a.Max.z - Touch;
		}

		static bool Touching(BoxCollider a, BoxCollider b) {
			Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
			return aMin.x <= bMax.x + Touch && bMin.x <= aMax.x + Touch
				&& aMin.y <= bMax.y + Touch && bMin.y <= aMax.y + Touch
				&& aMin.z <= bMax.z + Touch && bMin.z <= aMax.z + Touch;
		}
	}
}
