// Stand-in for the game engine's scene manager. Scenes are built by the host program: it
// registers one builder per scene name, and a load takes effect at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.QueueLoad(sceneName, mode == LoadSceneMode.Additive);

        /// <summary>The host's part: what the scene holds, built when it loads.</summary>
        public static void Register(string sceneName, Action build) => Engine.builders[sceneName] = build;
    }
}
