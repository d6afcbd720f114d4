// Stand-in for Unity's SceneManager: LoadScene takes effect at the end of the frame and builds the
// scene from the builder that the host registered under that name (scenes are not files here).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;

        /// <summary>Raised once a scene is loaded and built (the example prints its name).</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Moteur.sceneDemandee = sceneName; }

        internal static void Active(string nom, int index) { active = new Scene { name = nom, buildIndex = index }; }

        internal static void Charge() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }

        internal static void Reinitialiser()
        {
            active = new Scene { name = "", buildIndex = -1 };
            sceneLoaded = null;
        }
    }
}
