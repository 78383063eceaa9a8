using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// A board above the screen with fourteen fruits, a toucan head (shut, open), a relisten button,
    /// three lives, and two slots right of the screen, each a button, a pill of two looks and one of
    /// eight letters; every fruit's first letter is among the eight.
    /// </summary>
    public static class TucanFruitRecognitionScene
    {
        private static readonly string[] Fruits = { "apple", "apricot", "banana", "blueberry", "cherry", "coconut", "grape", "kiwi", "lemon", "lime", "mango", "melon", "pear", "plum" };
        private static readonly string[] Letters = { "A", "B", "C", "G", "K", "L", "M", "P" };

        public static void Build()
        {
            var game = Obj("game").AddComponent<TucanFruitRecognition>();
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.FruitsFX = Fruits.Select(fruit => Clip(fruit, 1)).ToArray();
            game.LettersFX = Letters.Select(letter => Clip(letter)).ToArray();
            game.lifeHud = Lives(3);
            game.ToAsk = 5;
            game.FruitSequence = Sequence("fruit", Obj("board", null, 0, 10).transform, 0, 0, Fruits);
            game.TucanHead = Sequence("toucan", null, -6, 1, "shut", "open");
            game.RelistenBtn = Button("relisten", null, -7, -4);
            game.Buttons = new GameObject[2];
            game.Pills = new ObjectSequence[2];
            game.LetterSequence = new ObjectSequence[2];
            for (int i = 0; i < 2; i++)
            {
                Transform slot = Obj("slot_" + i, null, 12, 1.5f - 3 * i).transform;
                game.Pills[i] = Sequence("pill_" + i, slot, 0, 0, "green", "orange");
                game.Pills[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
                game.LetterSequence[i] = Sequence("letter_" + i, slot, 0, 0, Letters);
                game.Buttons[i] = Button("button_" + i, slot, 2, 0);
            }
        }
    }
}
