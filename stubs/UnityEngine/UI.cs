// Stand-in for the Unity engine: the UI components, TextMesh Pro's text and the scene manager.
namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1);
		public float fillAmount = 1;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Button : Behaviour {
	}
}

namespace TMPro {

	public class TextMeshProUGUI : UnityEngine.Behaviour {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	/// <summary>
	/// A load takes effect at the end of the frame: the scene's objects go, and the host builds
	/// the new scene's.
	/// </summary>
	public static class SceneManager {
		internal static string active = "", loading;

		public static void LoadScene(string sceneName) {
			loading = sceneName;
		}

		public static Scene GetActiveScene() => new Scene { name = active };
	}
}
