using EduUtils.Common;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Three lives and two hidden levels, each of the four "good…" items and three items of its own,
    /// every child clickable; a prefab effect shown where an item vanishes.
    /// </summary>
    public static class BooringBathroomScene
    {
        private static readonly string[] Good = { "good_soap", "good_towel", "good_sponge", "good_duck" };

        public static void Build()
        {
            var game = Obj("game").AddComponent<BooringBathroom>();
            game.BadFx = Clip("bad");
            game.GoodFX = Clip("good");
            game.lifeHud = Lives(3);
            game.goodClickEffect = Effect("puff");
            game.levels = new[]
            {
                Level("bathroom_0", "spider", "sock", "banana"),
                Level("bathroom_1", "mud", "fly", "apple_core"),
            };
        }

        private static GameObject Level(string name, params string[] others)
        {
            GameObject level = Obj(name);
            level.SetActive(false);
            string[] items = ArrayUtils.Concat(Good, others);
            for (int i = 0; i < items.Length; i++)
            {
                Button(items[i], level.transform, -6 + 2 * i, 2 * (i % 2) - 1);
            }
            return level;
        }
    }
}
