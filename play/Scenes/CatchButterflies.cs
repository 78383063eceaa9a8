using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Two blue and two red butterflies, a blue and a red butterfly prefab, four spawn points at the
    /// corners, the bubble (a circle of radius 3 at full size), the progress bar and the poof effect.
    /// </summary>
    public static class CatchButterfliesScene
    {
        public static void Build()
        {
            MainCamera();
            var game = Obj("game").AddComponent<CatchButterflies>();
            game.fliesNeededToWin = 6;
            game.GoodFX = Clip("good");
            game.spoofEffectPrefab = Effect("poof", 0.5f);
            game.bubble = Obj("bubble");
            game.bubbleCollider2D = game.bubble.AddComponent<CircleCollider2D>();
            game.bubbleCollider2D.radius = 3;
            game.progressBar = Sprite("progress", null, -8, -4.5f).transform;
            game.progressBar.localScale = new Vector3(0, 1, 1);
            game.startingFlies = new[] { Fly("blue_0", -6, 2), Fly("blue_1", 6, -2), Fly("red_0", -6, -2), Fly("red_1", 6, 2) };
            game.flyPrefabs = new[] { Prefab(Fly("blue_fly", 0, 0)).gameObject, Prefab(Fly("red_fly", 0, 0)).gameObject };
            game.spawnPoints = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                game.spawnPoints[i] = Obj("spawn_" + i, null, i % 2 == 0 ? -9 : 9, i < 2 ? 4 : -4).transform;
            }
        }

        /// <summary>
        /// A butterfly; its kind is its name before the first '_'.
        /// </summary>
        private static CircleCollider2D Fly(string name, float x, float y)
        {
            GameObject fly = Sprite(name, null, x, y);
            fly.AddComponent<ButterflyController>();
            return fly.AddComponent<CircleCollider2D>();
        }
    }
}
