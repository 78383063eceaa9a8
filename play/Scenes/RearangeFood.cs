using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Two shelves, fruit and veg, each with its arrow and two places, and four foods, two of each
    /// kind: a food shows its kind (fruits or vegs), the kind one of its two foods, each food with its
    /// highlight; a sound for each kind and food; three lives.
    /// </summary>
    public static class RearangeFoodScene
    {
        private static readonly string[] Shelves = { "fruit", "veg" };
        private static readonly string[][] Kinds = { new[] { "apple", "pear" }, new[] { "carrot", "leek" } };

        public static void Build()
        {
            var game = Obj("game").AddComponent<RearangeFood>();
            game.BadFx = Clip("bad");
            game.GoodFX = Clip("good");
            game.clickFX = Clip("click", 0.2f);
            game.lifeHud = Lives(3);
            game.goodEffectPrefab = Effect("effect");
            int count = Shelves.Length;
            game.levels = new GameObject[count];
            game.levelFoodSpaces = new MultiDimensionalGameObjectArray[count];
            game.foods = new MultiDimensionalGameObjectArray[count];
            game.sounds = new MultiDimensionalSoundArray[count];
            for (int k = 0; k < count; k++)
            {
                GameObject shelf = game.levels[k] = Button(Shelves[k], null, -3 + 6 * k, 3, 2);
                Sprite("arrow", shelf.transform, 0, 1).SetActive(false);
                game.levelFoodSpaces[k] = new MultiDimensionalGameObjectArray(2);
                game.foods[k] = new MultiDimensionalGameObjectArray(2);
                game.sounds[k] = new MultiDimensionalSoundArray(2);
                for (int j = 0; j < 2; j++)
                {
                    game.levelFoodSpaces[k].elements[j] = Obj("place_" + j, shelf.transform, -1.5f + 3 * j, 0);
                    game.sounds[k].elements[j] = Clip(Kinds[k][j], 1);
                    game.foods[k].elements[j] = Food(2 * k + j, k);
                }
            }
        }

        /// <summary>
        /// food_index, at y -3, showing kind: every kind, each a sequence of its foods.
        /// </summary>
        private static GameObject Food(int index, int kind)
        {
            GameObject food = Button("food_" + index, null, -3 + 2 * index, -3);
            for (int k = 0; k < Shelves.Length; k++)
            {
                GameObject foods = Obj(Shelves[k] + "s", food.transform);
                foreach (string name in Kinds[k])
                {
                    Sprite("highlight", Sprite(name + "_" + Shelves[k], foods.transform).transform).SetActive(false);
                }
                foods.AddComponent<ObjectSequence>();
            }
            food.AddComponent<ObjectSequence>().currentChildIndex = (ushort)kind;
            return food;
        }
    }
}
