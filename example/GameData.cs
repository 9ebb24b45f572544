using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The persistent objects the first scene holds: GameData (GlobalObject with its inspector
    /// values, placeholders in their plainest working form) and the SoundManager.
    /// </summary>
    public static class GameData
    {
        static string[] Names(string prefix, int count) => Enumerable.Range(1, count).Select(i => prefix + i.ToString("00")).ToArray();
        static int[] Same(int value, int count) => Enumerable.Repeat(value, count).ToArray();

        public static void Build()
        {
            var g = new GameObject("GameData").AddComponent<GlobalObject>();
            g.StaminaRecoveryTime = 10;
            g.AreaName = Names("Area", 10);

            g.HoshikuiName = Names("Chara", 20);
            g.HoshikuiDesc = g.HoshikuiName.Select(n => n + " likes stars").ToArray();
            g.HoshikuiPrice1 = Same(50, 20);
            g.HoshikuiPrice2 = Same(240, 20);
            g.HoshikuiResID = Art.CharacterSheets;
            // By area: the character who comes after four stages, and the one in the shop after six.
            g.HoshikuiGetConditions1 = new[] { 2, 6, 8, 10, 14, 18, 20, 0, 0, 0, 0, 0, 0 };
            g.HoshikuiGetConditions2 = new[] { 7, 9, 11, 19, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

            g.CostumeName = Names("Costume", 24);
            g.CostumeID = Enumerable.Range(101, 24).ToArray();
            g.CostumeResID = Art.CostumeSheets;
            g.CostumeSuitName = Names("Suit", 12);
            g.CostumeSuitID = Enumerable.Range(1, 12).ToArray();
            // Suit n's first part is costume n (the scripts wear a suit by its index), its second costume 12 + n.
            g.CostumeSuitItem1 = g.CostumeID.Take(12).ToArray();
            g.CostumeSuitItem2 = g.CostumeID.Skip(12).ToArray();
            g.CostumeSuitItem3 = Same(-1, 12);
            g.CostumeSuitPrice1 = Same(30, 12);
            g.CostumeSuitPrice2 = Same(240, 12);
            // By area: the suit in the shop after three stages, and the suit given after four.
            g.CostumeGetConditions1 = new[] { 2, 4, 6, 9, 11, 0, 0, 0, 0, 0, 0, 0 };
            g.CostumeGetConditions2 = Same(0, 12);
            g.CostumeGetConditions3 = new[] { 1, 3, 5, 8, 10, 12, 0, 0, 0, 0, 0, 0 };

            // Items 1 to 14: star candies, the gift candy (6), the bottle (13) and the ad remover (14).
            g.ItemName = new[] { "Candy1", "Candy3", "Candy7", "Candy2", "Candy4", "GiftCandy", "Candy6", "Candy8", "Candy9", "Candy10", "Candy11", "Candy12", "Bottle", "AdRemover" };
            g.ItemDesc = g.ItemName.Select(n => n + " for the road").ToArray();
            g.ItemPower = new[] { 1, 3, 7, 2, 4, 5, 6, 8, 9, 10, 11, 12, 3, 0 };
            g.ItemPrice = new[] { 120, 240, 480, 0, 0, 0, 0, 0, 0, 0, 0, 0, 360, 360 };
            g.ItemBottleID = 13;
            g.ItemAdRemoveID = 14;

            g.StagePassingMark = Same(6, 60);
            g.AreaClearGetHoshiBonus = Enumerable.Range(1, 10).Select(i => i * 100).ToArray();
            g.DailyBonusHoshiTotal = new[] { 10, 10, 20, 20, 30, 30, 50 };
            g.DailyBonusKonpeitoTotal = new[] { 0, 0, 1, 0, 0, 2, 3 };

            var sound = new GameObject("SoundManager");
            var manager = sound.AddComponent<SoundManager>();
            manager.SEData = Enumerable.Range(0, 4).Select(i => new AudioClip("se" + i)).ToArray();
            foreach (var name in new[] { "BGM0", "BGM1", "BGM2", "SE0", "SE1", "SE2", "SE3" })
            {
                var source = new GameObject(name);
                source.AddComponent<AudioSource>();
                source.transform.SetParent(sound.transform, false);
            }
        }
    }
}
