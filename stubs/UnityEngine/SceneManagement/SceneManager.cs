// Stand-in for UnityEngine.SceneManagement (engine stand-in, see README). LoadScene takes effect at the
// end of the frame: every root object not kept by DontDestroyOnLoad is destroyed, the named scene
// becomes the active one, the host's Engine.SceneBuilder makes the scene's objects and sceneLoaded is
// raised (as in Unity, the scene's objects exist by then).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; private set; }
    }

    public static class SceneManager
    {
        static Scene s_active = new Scene(string.Empty);

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_active; }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        internal static void Loaded(string sceneName)
        {
            s_active = new Scene(sceneName);
            if (Engine.SceneBuilder != null) Engine.SceneBuilder(sceneName);
            Action<Scene, LoadSceneMode> cb = sceneLoaded;
            if (cb != null) cb(s_active, LoadSceneMode.Single);
        }
    }
}
