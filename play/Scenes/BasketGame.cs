using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Three balls waiting below the screen, right to left as the throws' landing x read, each a body
    /// with a picture sequence of the 18 words and a check button under it; a word and a name clip per
    /// picture; the basket's front, and over it the changer wall, a trigger that only a ball thrown
    /// into the basket crosses; the relisten button and three lives.
    /// </summary>
    public static class BasketGameScene
    {
        private static readonly string[] Words =
        {
            "apple", "bear", "car", "duck", "egg", "fish", "goat", "hat", "igloo",
            "jam", "kite", "lion", "moon", "nest", "owl", "pear", "queen", "rose"
        };

        public static void Build()
        {
            var game = Obj("game").AddComponent<BasketGame>();
            game.lifeHUD = Lives(3);
            game.ToAsk = 3;
            game.moveDuration = 0.5f;
            game.jumpDuration = 1;
            game.jumpPower = 5;
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.ImageClips = Words.Select(w => Clip("word_" + w, 1)).ToArray();
            game.BottomImageClips = Words.Select(w => Clip("name_" + w, 1)).ToArray();
            game.RelistenBtn = Button("relisten", null, 7, 4);
            game.CosFront = Sprite("basket_front", null, 0, -1.5f);
            game.CheangerWall = Obj("changer_wall", null, 0, -0.3f);
            var wall = game.CheangerWall.AddComponent<BoxCollider2D>();
            wall.size = new Vector2(8, 0.2f);
            wall.isTrigger = true;
            game.BottomImageSequence = new ObjectSequence[3];
            game.CheckButtons = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject ball = Obj("ball_" + i, null, 4 - 4 * i, -7.71f);
                ball.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                game.BottomImageSequence[i] = Sequence("picture", ball.transform, 0, 0, Words);
                game.BottomImageSequence[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
                game.CheckButtons[i] = Button("check_" + i, ball.transform, 0, -1.2f, 1, 0.6f);
            }
        }
    }
}
