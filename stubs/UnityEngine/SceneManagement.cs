// Stand-in for UnityEngine.SceneManagement: a scene load destroys what DontDestroyOnLoad does not keep and asks
// the host's builder of that scene (Host.RegisterScene) for its objects, at the end of the frame.
namespace UnityEngine {
	public class AsyncOperation : YieldInstruction {
		internal string sceneName;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		public static Scene GetActiveScene() {
			return new Scene { name = Engine.activeScene };
		}

		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }

		public static AsyncOperation LoadSceneAsync(string sceneName) {
			AsyncOperation op = new AsyncOperation { sceneName = sceneName };
			Engine.loads.Add(op);
			return op;
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }

		static string NameOf(int index) {
			return index >= 0 && index < Engine.scenes.Count ? Engine.scenes[index].Key : "#" + index;
		}
	}
}
