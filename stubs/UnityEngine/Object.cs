// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool dead;

		internal virtual bool IsDead => dead;

		/// <summary>
		/// A destroyed object compares equal to null, as the scripts expect.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.IsDead, bNull = b is null || b.IsDead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Takes effect at the end of the frame, children with the parent.
		/// </summary>
		public static void Destroy(GameObject obj) {
			if(!(obj is null)) {
				Engine.destroying.Add(obj);
			}
		}

		/// <summary>
		/// Clones the whole hierarchy into the scene, active; references that point inside the
		/// original point to the clone's own parts.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, null, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach(Object copy in map.Values) {
				if(copy is Component && !(copy is Transform)) {
					for(System.Type t = copy.GetType(); t != typeof(Component); t = t.BaseType) {
						foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							if(f.GetValue(copy) is Object o && map.TryGetValue(o, out Object mapped)) {
								f.SetValue(copy, mapped);
							}
						}
					}
				}
			}
			Engine.WakeUp(clone);
			return clone;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject(parent is null ? original.name + "(Clone)" : original.name);
			g.tag = original.tag;
			g.SetActive(parent is null || original.activeSelf);
			g.transform.parent = parent;
			g.transform.local = original.transform.local;
			g.transform.localScale = original.transform.localScale;
			g.transform.rotation = original.transform.rotation;
			map[original] = g;
			map[original.transform] = g.transform;
			foreach(Component c in original.components) {
				if(!(c is Transform)) {
					Component copy = c.Copy();
					copy.gameObject = g;
					g.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach(Transform child in original.transform.children) {
				Copy(child.gameObject, g.transform, map);
			}
			return g;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		bool active = true;
		internal bool inScene = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.scene.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			active = value;
			Engine.WakeUp(this);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public T GetComponent<T>() {
			foreach(Component c in components) {
				if(c is T found) {
					return found;
				}
			}
			return default;
		}

		/// <summary>
		/// Awake runs at once on an active object in the scene.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.WakeUp(this);
			return c;
		}

		/// <summary>
		/// Sees only active objects in the scene, never prefabs.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.Active().Find(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.Active().FindAll(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal override bool IsDead => dead || gameObject.dead;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal override Component Copy() {
			var copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class ScriptableObject : Object {
	}

	/// <summary>
	/// A child's world position follows its parent's; rotation and scale are its own.
	/// </summary>
	public class Transform : Component {
		internal Vector3 local;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get => parentTransform is null ? local : parentTransform.position + local;
			set => local = parentTransform is null ? value : value - parentTransform.position;
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public void Translate(Vector3 translation) {
			position += translation;
		}
	}
}
