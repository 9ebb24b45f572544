// Stand-ins for the plug-ins the game's scripts call: the Anima2D sprite-mesh package and the
// SocialConnector share plug-in. Neither draws or shares anything: they keep or print what they get.
using System;

namespace Anima2D
{
    public class SpriteMesh : UnityEngine.Object
    {
        public UnityEngine.Sprite sprite;
    }

    public class SpriteMeshInstance : UnityEngine.MonoBehaviour
    {
        public SpriteMesh spriteMesh;
        public UnityEngine.Color color = UnityEngine.Color.white;
        public int sortingOrder;
    }
}

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl) =>
        Console.WriteLine("Share: " + text + " " + url + " " + textureUrl);
}
