/*
 * Builds the memory scene: a selector of three level buttons, and a game component holding five
 * level prefabs whose card counts come from one array. Each level is a MemoryGame whose cards each
 * carry a cover, a face and, on the face, a picture sequence over the shared picture list.
 */
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Three level buttons, and five level prefabs of 4, 4, 6, 6 and 8 cards (the third button plus
    /// levelsToSolve levels); each card shows one of eight pictures, pictures 2n and 2n+1 a pair.
    /// </summary>
    public static class MemoryGameLevelManagerScene
    {
        private static readonly string[] Pictures = { "sun_0", "sun_1", "cat_0", "cat_1", "fish_0", "fish_1", "tree_0", "tree_1" };

        public static void Build()
        {
            MainCamera();
            GameObject selector = Obj("selector");
            var select = selector.AddComponent<GradiDificultySelector>();
            select.Levels = new[] { Button("level_0", selector.transform, -4, 0, 2, 2), Button("level_1", selector.transform, 0, 0, 2, 2), Button("level_2", selector.transform, 4, 0, 2, 2) };

            var game = Obj("game").AddComponent<MemoryGameLevelManager>();
            game.BadFx = Clip("bad");
            game.GoodFX = Clip("good");
            game.clickFX = Clip("click", 0.2f);
            game.selector = select;
            game.levelsToSolve = 3;
            // Each entry makes one level, so the levels array grows with this list; entry 4, for
            // example, gives "memory_4" with 8 cards.
            int[] cards = { 4, 4, 6, 6, 8 };
            game.levels = new MemoryGame[cards.Length];
            for (int i = 0; i < cards.Length; i++)
            {
                game.levels[i] = Prefab(Level("memory_" + i, cards[i]));
            }
        }

        private static MemoryGame Level(string name, int count)
        {
            GameObject level = Obj(name);
            // The level is built inactive, so it stays hidden until something activates it.
            level.SetActive(false);
            var memory = level.AddComponent<MemoryGame>();
            memory.elements = new MemoryGameElement[count];
            for (int i = 0; i < count; i++)
            {
                // Cards sit four to a row, 2 apart from x -3, with rows 3 apart downward from y 2;
                // card 5 gives 5 % 4 = 1 and 5 / 4 = 1, so x = -1 and y = -1.
                GameObject card = Button("card_" + i, level.transform, -3 + 2 * (i % 4), 2 - 3 * (i / 4), 1.5f, 2);
                var element = card.AddComponent<MemoryGameElement>();
                element.normalObject = Sprite("cover", card.transform);
                element.backObject = Sprite("face", card.transform);
                // The face starts hidden, so the cover is what shows first.
                element.backObject.SetActive(false);
                element.images = Sequence("picture", element.backObject.transform, 0, 0, Pictures);
                memory.elements[i] = element;
            }
            return memory;
        }
    }
}
