/*
 * Registers one builder per scene name the scripts load; "Game" and every area stage share the
 * single Stage layout, and the stage prefabs go into Resources once here rather than on each load.
 */
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>One builder per scene the scripts load.</summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            SceneManager.Register("Boot", GameData.Build);
            SceneManager.Register("Title", Title);
            SceneManager.Register("OP", Opening);
            SceneManager.Register("DebugMenu", DebugMenu);
            SceneManager.Register("Menu", Menu);
            SceneManager.Register("Game", Stage);
            // Six areas by six stages give 36 names, such as 01_3 for area 1 stage 3.
            for (int area = 1; area <= 6; area++)
                for (int stage = 1; stage <= 6; stage++) SceneManager.Register(string.Format("{0:D2}_{1}", area, stage), Stage);
            SceneManager.Register("Retry", Retry);
            SceneManager.Register("Result", Result);
            StagePrefabs();
        }
    }
}
