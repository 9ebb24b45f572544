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
        }
    }
}
