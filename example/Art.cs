/*
 * Registers blank sprite sheets under resource paths and builds the character model those sheets
 * dress. Host.Start calls Register before loading any scene, so the sheets exist before a scene
 * asks for them by path. Model adds a "Model" child under the given parent. That child holds the
 * Animator, a SpriteRenderer child for each body and costume part, and a SpriteMeshInstance child
 * for each mesh part.
 */
using System.Linq;
using Anima2D;
using UnityEngine;

namespace Example
{
    /// <summary>Blank placeholder art: the character model's parts and the sprite sheets that dress them.</summary>
    public static class Art
    {
        /// <summary>
        /// Ids 1 to 20. GameData takes this array as HoshikuiResID, and the D3 format turns id 7
        /// into the path Sprites/Character/Character007.
        /// </summary>
        public static readonly int[] CharacterSheets = Enumerable.Range(1, 20).ToArray();
        /// <summary>
        /// Ids 101 to 124, the same range GameData uses for CostumeID, and the array GameData
        /// stores as CostumeResID.
        /// </summary>
        public static readonly int[] CostumeSheets = Enumerable.Range(101, 24).ToArray();

        static readonly string[] bodyParts = { "head", "body", "armL", "armR", "legL", "legR" };
        static readonly string[] costumeParts = { "cloth_Costume", "clothL_Costume", "clothR_Costume", "neck_Costume", "shoesL_Costume", "shoesR_Costume", "waist_Costume" };
        static readonly string[] costumeMeshParts = { "hold_Costume_L", "hold_Costume_R", "mant_Costume", "hut_Costume" };

        /// <summary>Each character sheet dresses every body part; costumes alternate between a hat and clothes.</summary>
        public static void Register()
        {
            foreach (var id in CharacterSheets)
                Resources.Add(string.Format("Sprites/Character/Character{0:D3}", id), bodyParts.Select(p => new Sprite(p)).ToArray());
            foreach (var id in CostumeSheets)
            {
                // Odd ids hold only a hat sprite and even ids the three cloth parts: 101 gives
                // hut_Costume, and 102 gives the cloth set.
                var parts = id % 2 == 1 ? new[] { "hut_Costume" } : new[] { "cloth_Costume", "clothL_Costume", "clothR_Costume" };
                Resources.Add(string.Format("Sprites/Costume/Costume{0:D3}", id), parts.Select(p => new Sprite(p)).ToArray());
            }
        }

        /// <summary>The character model: "Model" with its Animator, sprite parts and sprite-mesh parts.</summary>
        public static Animator Model(GameObject parent)
        {
            var model = new GameObject("Model");
            model.transform.SetParent(parent.transform, false);
            var animator = model.AddComponent<Animator>();
            foreach (var part in bodyParts.Concat(costumeParts))
            {
                var p = new GameObject(part);
                p.AddComponent<SpriteRenderer>();
                p.transform.SetParent(model.transform, false);
            }
            foreach (var part in costumeMeshParts)
            {
                var p = new GameObject(part);
                p.AddComponent<SpriteMeshInstance>().spriteMesh = new SpriteMesh();
                p.transform.SetParent(model.transform, false);
            }
            return animator;
        }
    }
}
