// Stand-in for UnityEngine.SceneManagement (engine not available here): scenes are built in code by actions the host registers.
using System;

namespace UnityEngine.SceneManagement {

    /// <summary>A loaded scene.</summary>
    public struct Scene {
        public string name { get; internal set; }
    }

    /// <summary>Loads scenes registered by the host: inside a frame at its end, outside a frame at once.</summary>
    public static class SceneManager {

        /// <summary>Registers the code that builds the named scene.</summary>
        public static void RegisterScene(string name, Action build) {
            EngineHost.RegisterScene(name, build);
        }

        /// <summary>Destroys the objects not kept with DontDestroyOnLoad, then builds the scene (Awake/OnEnable after the build).</summary>
        public static void LoadScene(string sceneName) {
            EngineHost.LoadScene(sceneName);
        }

        public static Scene GetActiveScene() {
            return new Scene { name = EngineHost.s_activeScene };
        }
    }
}
