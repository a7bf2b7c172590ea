// Stand-in for the Unity engine: time, input, camera, triggers, animator, renderers and audio.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { A, D, Q, Escape, LeftShift, RightControl, KeypadEnter, Keypad4, Keypad6, LeftArrow, RightArrow, Mouse0 }

	/// <summary>
	/// The host presses and releases keys and buttons, sets axes and the mouse; a Down or Up holds
	/// only for the first frame after the change.
	/// </summary>
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
		/// <summary>
		/// An axis that was never set reads 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis missing from the input settings.
		/// </summary>
		public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

		public static void Press(KeyCode key) {
			if(held.Add(key)) {
				down.Add(key);
			}
		}

		public static void Release(KeyCode key) {
			if(held.Remove(key)) {
				up.Add(key);
			}
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		internal static void EndFrame() {
			down.Clear();
			up.Clear();
		}

		internal static void Clear() {
			held.Clear();
			EndFrame();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}

	/// <summary>
	/// An orthographic camera over a fixed 1920 x 1080 screen, looking along +z.
	/// </summary>
	public class Camera : Behaviour {
		/// <summary>
		/// The screen is fixed at 1920 by 1080 here, while Unity's camera uses the real screen
		/// size.
		/// </summary>
		const float width = 1920, height = 1080;
		public float orthographicSize = 5;

		float Unit => 2 * orthographicSize / height;

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / Unit + width / 2, (position.y - c.y) / Unit + height / 2, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3((position.x - width / 2) * Unit + c.x, (position.y - height / 2) * Unit + c.y, position.z + c.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / width, position.y / height, position.z);

		public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(new Vector3(position.x * width, position.y * height, position.z));
	}

	public class Collider2D : Behaviour {
	}

	/// <summary>
	/// A trigger circle around its object's position, scaled by the object's localScale.x.
	/// </summary>
	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal float Radius => radius * Math.Abs(transform.localScale.x);
	}

	/// <summary>
	/// Keeps the parameters; the controller is an asset, so the host reads them and sets the
	/// current state's name.
	/// </summary>
	public class Animator : Behaviour {
		public string state = "";
		public float speed = 1;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

		internal override Component Copy() {
			var copy = (Animator)base.Copy();
			copy.bools = new Dictionary<string, bool>(bools);
			copy.floats = new Dictionary<string, float>(floats);
			return copy;
		}
	}

	public struct AnimatorStateInfo {
		readonly string state;

		internal AnimatorStateInfo(string state) {
			this.state = state;
		}

		public bool IsName(string name) => name == state;
	}

	public class Sprite : Object {
	}

	public class Texture2D : Object {
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
		public bool flipX;
		public int sortingOrder;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		float level = 1;
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>
		/// Kept within 0 to 1.
		/// </summary>
		public float volume {
			get => level;
			set => level = Mathf.Clamp(value, 0f, 1f);
		}

		/// <summary>
		/// Play only raises isPlaying and plays no sound, and nothing here lowers isPlaying again,
		/// unlike Unity, where it turns false once the clip ends.
		/// </summary>
		public void Play() {
			isPlaying = true;
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Application {
		public static bool quitCalled { get; internal set; }

		/// <summary>
		/// Quit only records the call in this stub; Unity's player would close.
		/// </summary>
		public static void Quit() {
			quitCalled = true;
		}
	}
}
