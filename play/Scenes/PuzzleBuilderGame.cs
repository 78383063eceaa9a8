using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// A menu holding the chooser with its buttons small and big; the hidden puzzle with a board of 8
    /// and one of 12 slots (slot k shows piece k of its shapes), the figures of each size (figure k a
    /// sequence with one drawing), the rotate button; three lives.
    /// </summary>
    public static class PuzzleBuilderGameScene
    {
        private static readonly string[] Shapes = { "roof", "door", "window", "wall", "chimney", "step", "fence", "tree", "sun", "cloud", "gate", "path" };

        public static void Build()
        {
            GameObject menu = Sprite("menu");
            GameObject chooser = Obj("chooser", menu.transform);
            var manager = chooser.AddComponent<PuzzleLevelManager>();
            manager.Buttons = new[] { Button("small", chooser.transform, -3, 0, 2, 2), Button("big", chooser.transform, 3, 0, 2, 2) };
            manager.ScalingScreen = menu;

            GameObject puzzle = Obj("puzzle");
            puzzle.SetActive(false);
            var game = puzzle.AddComponent<PuzzleBuilderGame>();
            game.BadFx = Clip("bad");
            game.GoodFX = Clip("good");
            game.clickFX = Clip("click", 0.2f);
            game.lifeHud = Lives(3);
            game.Manager = manager;
            game.RotateButton = Button("rotate", puzzle.transform, 4, -2.5f);
            manager.puzzle = game;
            manager.LevelSequence = Holder("boards", puzzle.transform, 0, 0);
            game.FiguresSequence = Holder("figures", puzzle.transform, 4, 0.5f);
            foreach (int count in new[] { 8, 12 })
            {
                string size = count == 8 ? "small" : "big";
                GameObject board = Obj("board_" + size, manager.LevelSequence.transform);
                Transform figures = Holder("figures_" + size, game.FiguresSequence.transform, 0, 0).transform;
                for (int k = 0; k < count; k++)
                {
                    ObjectSequence slot = Holder("slot_" + k, board.transform, -5 + 1.5f * (k % 4), 2 - 1.5f * (k / 4));
                    for (int i = 0; i < count; i++)
                    {
                        Sprite(Shapes[i], slot.transform).AddComponent<PolygonCollider2D>().size = new Vector2(1.2f, 1.2f);
                    }
                    slot.setCurrentChildIndex(k);
                    Sequence(Shapes[k], figures, 0, 0, "drawing");
                }
            }

            // Editor wiring: the menu's intro calls DoActive, which nothing in src/ calls; here, at load.
            manager.DoActive();
        }

        private static ObjectSequence Holder(string name, Transform parent, float x, float y)
        {
            return Obj(name, parent, x, y).AddComponent<ObjectSequence>();
        }
    }
}
