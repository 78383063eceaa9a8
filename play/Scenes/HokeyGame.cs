using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// A rink: the puck on the left with its aim arrow (a picture sequence) and power bar, the player's
    /// gate behind it, the enemy gate ahead (each with a "net" trigger), score boards, three lives, and
    /// two level prefabs of one and two enemy players.
    /// </summary>
    public static class HokeyGameScene
    {
        public static void Build()
        {
            MainCamera();
            var game = Obj("game").AddComponent<HokeyGame>();
            game.ClickFX = Clip("click", 0.2f);
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.lifeHud = Lives(3);
            game.playerGate = Gate("player_gate", -7);
            game.enemyGate = Gate("enemy_gate", 3);
            game.enemyShootPosition = Obj("enemy_shot", null, -5, 0).transform;
            game.playerScore = Sequence("player_score", null, -2, 4.5f, Names("goals", 3));
            game.enemyScore = Sequence("enemy_score", null, 2, 4.5f, Names("lost", 4));
            game.puck = Puck();
            game.levels = new[] { Level("level_0", 2), Level("level_1", 2, -2) };
        }

        private static HokeyPuck Puck()
        {
            GameObject go = Obj("puck", null, -3, 0);
            go.AddComponent<CircleCollider2D>();
            var puck = go.AddComponent<HokeyPuck>();
            puck.body = go.AddComponent<Rigidbody2D>();
            puck.body.gravityScale = 0;
            puck.body.drag = 1;
            puck.enemyPosition = Obj("enemy_spot", go.transform, 0.8f, 0).transform;
            // A sequence of one picture, so that list shows the arrow's angle; the aim point is a plain
            // sprite on that picture, since a collider there would be part of the puck's body.
            puck.arrow = Sequence("arrow", go.transform, 0, 0, "aim").gameObject;
            puck.direction = Sprite("direction", puck.arrow.transform.GetChild(0), 1.5f, 0);
            puck.bar = Sprite("bar", Obj("power", go.transform, 0, -1).transform).AddComponent<ScalingBar>();

            // Editor wiring: the arrow swings from -45 to 45 degrees and back, tween "arrow_tween".
            float angle = -45;
            Transform arrow = puck.arrow.transform;
            arrow.localEulerAngles = new Vector3(0, 0, angle);
            DOTween.To(() => angle, a => arrow.localEulerAngles = new Vector3(0, 0, angle = a), 45, 1.5f)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetId("arrow_tween");
            return puck;
        }

        private static GameObject Gate(string name, float x)
        {
            GameObject gate = Sprite(name, null, x, 0);
            Button("net", gate.transform, 0, 0, 1, 3).GetComponent<BoxCollider2D>().isTrigger = true;
            return gate;
        }

        private static GameObject Level(string name, params float[] enemiesY)
        {
            GameObject level = Obj(name);
            level.SetActive(false);
            for (int i = 0; i < enemiesY.Length; i++)
            {
                Sequence("enemy_" + i, level.transform, 0, enemiesY[i], "skater");
            }
            return Prefab(level);
        }
    }
}
