// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour. A plain replacement, not the engine: a destroyed object compares equal to null,
// activation goes through parents, and the messages (Awake, OnEnable, ...) are sent by name from
// Engine.cs. Coroutine and WaitForSeconds are here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Destroys a GameObject with its children at the end of the frame.
		/// </summary>
		public static void Destroy(GameObject obj) {
			if(obj) {
				Engine.destroyQueue.Add(obj);
			}
		}

		/// <summary>
		/// Copies the GameObject with its components (field copies) and returns an active copy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach(Component component in original.components) {
				Component clone = (Component)Activator.CreateInstance(component.GetType());
				for(Type type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType) {
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						field.SetValue(clone, field.GetValue(component));
					}
				}
				copy.Attach(clone);
			}
			Engine.SyncTree(copy);
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.kept = true;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if(aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

		public override bool Equals(object other) => other is Object obj ? this == obj : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		/// <summary>
		/// Set by DontDestroyOnLoad: the object and its children outlive a scene load.
		/// </summary>
		internal bool kept;
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if(active == value) {
				return;
			}
			active = value;
			Engine.SyncTree(this);
		}

		/// <summary>
		/// A component added at run time gets Awake and OnEnable at once.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			Engine.SyncTree(this);
			return component;
		}

		internal void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
		}

		public T GetComponent<T>() where T : class {
			return GetComponent(typeof(T)) as T;
		}

		/// <summary>
		/// The first component assignable to the type.
		/// </summary>
		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		/// <summary>
		/// The first active object with the tag, in creation order.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach(Transform child in transform.children.ToList()) {
				foreach(GameObject gameObject in child.gameObject.Tree()) {
					yield return gameObject;
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
	}

	/// <summary>
	/// Positions are world positions; the parent counts for activation only.
	/// </summary>
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				Engine.SyncTree(gameObject);
			}
		}

		public void Rotate(Vector3 eulers, Space relativeTo) {
			rotation = relativeTo == Space.World ? Quaternion.Euler(eulers) * rotation : rotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float x, float y, float z) {
			Rotate(new Vector3(x, y, z), Space.Self);
		}
	}

	public enum Space {
		World,
		Self
	}

	public class MonoBehaviour : Component {
		internal bool awoken, enabledSent, started;

		/// <summary>
		/// Runs the routine to its first yield at once; `yield return null` waits a frame,
		/// WaitForSeconds waits game time.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine) {
			if(routine != null) {
				routine.stopped = true;
			}
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool stopped;
		float resumeTime;
		int resumeFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Due => Engine.frameCount >= resumeFrame && Time.time >= resumeTime;

		internal void Step() {
			if(!routine.MoveNext()) {
				stopped = true;
				return;
			}
			resumeFrame = Engine.frameCount + 1;
			if(routine.Current is WaitForSeconds wait) {
				resumeTime = Time.time + wait.seconds;
			}
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
