using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// A row of six fruit sequences below the screen, each of the eight fruit kinds clickable and
    /// holding face/mark: a letter (one of 13) or a sign (one of 21); three lives.
    /// </summary>
    public static class SmartFruitGameScene
    {
        private static readonly string[] Kinds = { "apple", "pear", "plum", "cherry", "lemon", "peach", "grape", "melon" };

        public static void Build()
        {
            var game = Obj("game").AddComponent<SmartFruitGame>();
            game.lifeHUD = Lives(3);
            game.ToAsk = 3;
            game.goodFX = Clip("good");
            game.badFX = Clip("bad");
            string[] letters = "ABCDEFGHIJKLM".Select(c => c.ToString()).ToArray();
            Transform row = Obj("row", null, 0, -8).transform;
            game.Fruits = new ObjectSequence[6];
            for (int i = 0; i < 6; i++)
            {
                game.Fruits[i] = ClickableSequence("fruit_" + i, row, -5 + 2 * i, 0, Kinds);
                foreach (GameObject kind in game.Fruits[i].children)
                {
                    Transform mark = Obj("mark", Obj("face", kind.transform).transform).transform;
                    Sequence("letter", mark, 0, 0, letters);
                    Sequence("sign", mark, 0, 0, Names("sign", 21));
                    mark.gameObject.AddComponent<ObjectSequence>();
                }
            }
        }
    }
}
