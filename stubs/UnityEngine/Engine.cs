// Stand-in for the Unity engine: the host's side, which builds scenes and runs frames.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	/// <summary>
	/// What Unity does between the scripts: the scene's objects, the frame loop, trigger messages,
	/// deferred destroys and scene loads.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		/// <summary>
		/// Empties the scene and starts the named one, with time and input at rest.
		/// </summary>
		public static void Reset(string sceneName) {
			Load(sceneName);
			Time.timeScale = 1;
			Input.Clear();
			Application.quitCalled = false;
		}

		static void Load(string sceneName) {
			foreach(GameObject g in scene.ToArray()) {
				Kill(g);
			}
			destroying.Clear();
			touching.Clear();
			SceneManager.active = sceneName;
			SceneManager.loading = null;
		}

		/// <summary>
		/// Takes a built hierarchy out of the scene: a prefab never runs and is never found.
		/// </summary>
		public static GameObject Prefab(GameObject root) {
			scene.Remove(root);
			root.inScene = false;
			foreach(Transform child in root.transform.children) {
				Prefab(child.gameObject);
			}
			return root;
		}

		/// <summary>
		/// One frame: Start where due, Update, LateUpdate, trigger messages, then destroys and a
		/// pending scene load.
		/// </summary>
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			foreach(MonoBehaviour b in Running()) {
				if(!b.started && Runs(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach(string message in new[] { "Update", "LateUpdate" }) {
				foreach(MonoBehaviour b in Running()) {
					if(b.started && Runs(b)) {
						Call(b, message);
					}
				}
			}
			Triggers();
			foreach(GameObject g in destroying.ToArray()) {
				Kill(g);
			}
			destroying.Clear();
			if(SceneManager.loading != null) {
				Load(SceneManager.loading);
			}
			Input.EndFrame();
		}

		internal static List<GameObject> Active() {
			return scene.FindAll(g => g.activeInHierarchy);
		}

		/// <summary>
		/// Inactive objects and disabled behaviours get no messages from the frame.
		/// </summary>
		static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

		static List<MonoBehaviour> Running() {
			var list = new List<MonoBehaviour>();
			foreach(GameObject g in Active()) {
				foreach(Component c in g.components) {
					if(c is MonoBehaviour b) {
						list.Add(b);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Awake, once, for the behaviours of an active object in the scene and its children.
		/// </summary>
		internal static void WakeUp(GameObject g) {
			if(!g.inScene || !g.activeInHierarchy) {
				return;
			}
			foreach(Component c in g.components.ToArray()) {
				if(c is MonoBehaviour b && !b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach(Transform child in g.transform.children.ToArray()) {
				WakeUp(child.gameObject);
			}
		}

		static void Kill(GameObject g) {
			g.dead = true;
			g.inScene = false;
			scene.Remove(g);
			foreach(Transform child in g.transform.children.ToArray()) {
				Kill(child.gameObject);
			}
		}

		/// <summary>
		/// Calls a script's message by name, private or public, as Unity does.
		/// </summary>
		static void Call(MonoBehaviour b, string message, params object[] args) {
			if(!methods.TryGetValue((b.GetType(), message), out MethodInfo m)) {
				m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(b.GetType(), message)] = m;
			}
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// OnTriggerEnter2D and OnTriggerExit2D go to both objects when two circles start or stop
		/// overlapping.
		/// </summary>
		static void Triggers() {
			var colliders = new List<CircleCollider2D>();
			foreach(GameObject g in Active()) {
				foreach(Component c in g.components) {
					if(c is CircleCollider2D circle && circle.enabled) {
						colliders.Add(circle);
					}
				}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < colliders.Count; i++) {
				for(int j = i + 1; j < colliders.Count; j++) {
					Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
					float reach = colliders[i].Radius + colliders[j].Radius;
					if(d.x * d.x + d.y * d.y < reach * reach) {
						now.Add((colliders[i], colliders[j]));
					}
				}
			}
			foreach((Collider2D a, Collider2D b) in now) {
				if(!touching.Contains((a, b))) {
					Message(a, b, "OnTriggerEnter2D");
				}
			}
			foreach((Collider2D a, Collider2D b) in touching) {
				if(!now.Contains((a, b)) && a != null && b != null) {
					Message(a, b, "OnTriggerExit2D");
				}
			}
			touching = now;
		}

		static void Message(Collider2D a, Collider2D b, string message) {
			foreach((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) }) {
				foreach(Component c in self.gameObject.components.ToArray()) {
					if(c is MonoBehaviour script) {
						Call(script, message, other);
					}
				}
			}
		}
	}
}
