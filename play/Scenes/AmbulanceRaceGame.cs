using DG.Tweening;
using EduUtils.Characters;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// A road of two lanes (y -1 and 1): the ambulance in the lower one, three obstacle triggers
    /// (wather, cone, stone) in alternate lanes, the hospital past its end; the up and down arrows,
    /// the bar of the part driven, three lives, and the water and poof effects.
    /// </summary>
    public static class AmbulanceRaceGameScene
    {
        public static void Build()
        {
            MainCamera();
            var game = Obj("game").AddComponent<AmbulanceRaceGame>();
            game.BadFx = Clip("bad");
            game.GoodFX = Clip("good");
            game.lifeHud = Lives(3);
            game.PoofExplosion = Effect("poof", 0.5f);
            game.WatherFX = Effect("splash", 0.5f);
            game.Arrows = new[] { Button("up_arrow", null, -6, -4), Button("down_arrow", null, -4, -4) };
            game.Barr = Sprite("bar", null, 0, 4.5f).AddComponent<ScalingBar>();
            game.delay = 0.2f;

            GameObject road = Obj("road");
            string[] obstacles = { "wather", "cone", "stone" };
            for (int i = 0; i < obstacles.Length; i++)
            {
                Button(obstacles[i], road.transform, -4 + 5 * i, i % 2 == 0 ? -1 : 1).GetComponent<Collider2D>().isTrigger = true;
            }
            game.Hospital = Sprite("hospital", road.transform, 12, 3).transform;

            game.Ambulance = Button("ambulance", null, -8, -1, 2, 1);
            game.Ambulance.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            game.Mover = game.Ambulance.AddComponent<ArrowKeyMover>();
            game.Mover.speed = 8;
            game.Mover.minY = -1;
            game.Mover.maxY = 1;

            // The editor's tween "trace" drives the ambulance along the road and calls DoEndGame at its end.
            game.Ambulance.transform.DOMoveX(10, 9).SetEase(Ease.Linear).SetId("trace").OnComplete(game.DoEndGame);
        }
    }
}
