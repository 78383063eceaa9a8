using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Nine garments, each plain or painted in one of five colours: the first three shown, the
    /// pairs 3|4, 5|6 and 7|8 hidden, each pair on one spot; five swatches, swatch i showing letter i;
    /// prefabs of a letter (A to E) and of a garment's outline; three lives.
    /// </summary>
    public static class DressMititicaGameScene
    {
        private static readonly string[] Paints = { "plain", "red", "blue", "green", "yellow", "pink" };
        private static readonly string[] Letters = { "A", "B", "C", "D", "E" };
        private static readonly (string name, float x, float y)[] Garments =
        {
            ("shirt", 0, 1), ("skirt", 0, -0.5f), ("hat", 0, 3.3f), ("scarf", 0, 2.2f), ("bow", 0, 2.2f),
            ("socks", 0, -2), ("shoes", 0, -2), ("bag", 2, 0), ("umbrella", 2, 0)
        };

        public static void Build()
        {
            var game = Obj("game").AddComponent<DressMititicaGame>();
            game.ClickFX = Clip("click", 0.2f);
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.lifeHud = Lives(3);
            game.LetterSequence = Prefab(Sequence("letter", null, 0, 0, Letters));
            game.ClotheOutline = Prefab(Sequence("outline", null, 0, 0, Garments.Select(g => g.name + "_outline").ToArray()));
            game.Clothes = new ObjectSequence[Garments.Length];
            for (int i = 0; i < Garments.Length; i++)
            {
                game.Clothes[i] = Sequence(Garments[i].name, null, Garments[i].x, Garments[i].y, Paints);
                game.Clothes[i].gameObject.AddComponent<PolygonCollider2D>();
                game.Clothes[i].gameObject.SetActive(i < 3);
            }
            game.ColorsSequence = new ObjectSequence[Letters.Length];
            for (int i = 0; i < Letters.Length; i++)
            {
                ObjectSequence swatch = game.ColorsSequence[i] = Sequence(Paints[i + 1], null, -4 + 2 * i, -4, Letters);
                swatch.gameObject.AddComponent<BoxCollider2D>();
                swatch.currentChildIndex = (ushort)i;
            }
        }
    }
}
