using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Two faces of three parts, each part a sequence of pictures named after the items that fit it;
    /// twelve items (the hidden halves of four fruits, items 0 to 7, then the fruits), each with a
    /// back spot; knife, reload and relisten buttons, three lives, one prompt clip.
    /// </summary>
    public static class FruitFaceScene
    {
        private static readonly string[] Fruits = { "apple", "orange", "lemon", "kiwi" };

        public static void Build()
        {
            MainCamera();
            var game = Obj("game").AddComponent<FruitFace>();
            game.badFx = Clip("bad");
            game.goodFX = Clip("good");
            game.clickFX = Clip("click", 0.2f);
            // The prompt clip is one behind the face index, so two faces need one clip.
            game.sounds = new[] { Clip("prompt_0", 1.5f) };
            game.lifeHud = Lives(3);
            game.goodEffectPrefab = Effect("effect");
            game.relistenBtn = Button("relisten", null, -7, 2);
            game.knife = Button("knife", null, 7, 0);
            game.reloadButton = Button("reload", null, 7, -2);

            GameObject faces = Obj("faces", null, 0, 1);
            Face(faces.transform, "face_0", "mouth", new[] { "orange", "kiwi" }, new[] { "apple_top", "lemon" });
            Face(faces.transform, "face_1", "nose", new[] { "apple", "lemon" }, new[] { "kiwi", "orange" });
            game.faces = faces.AddComponent<ObjectSequence>();

            Transform fruits = Obj("fruits").transform;
            game.items = new GameObject[12];
            game.itemsClickBack = new GameObject[12];
            for (int i = 0; i < Fruits.Length; i++)
            {
                float x = -6 + 4 * i;
                GameObject top = Item(game, 2 * i, fruits, Fruits[i] + "_top", x - 0.5f, 0.8f);
                GameObject bottom = Item(game, 2 * i + 1, fruits, Fruits[i] + "_bottom", x + 0.5f, 0.8f);
                top.SetActive(false);
                bottom.SetActive(false);
                var split = Item(game, 8 + i, fruits, Fruits[i], x, 1.6f).AddComponent<FruitCanBeSplit>();
                split.upperHalf = top;
                split.bottomHalf = bottom;
            }
        }

        /// <summary>
        /// Item index of the game, at y -4, and its back spot there, hidden.
        /// </summary>
        private static GameObject Item(FruitFace game, int index, Transform fruits, string name, float x, float width)
        {
            game.itemsClickBack[index] = Button(name + "_back", null, x, -4, width);
            game.itemsClickBack[index].SetActive(false);
            return game.items[index] = Button(name, fruits, x, -4, width);
        }

        /// <summary>
        /// A face of two eyes, which show the same pick of two halves of eyeFruits, and a part that
        /// shows one of its pictures.
        /// </summary>
        private static void Face(Transform faces, string name, string part, string[] eyeFruits, string[] pictures)
        {
            Transform face = Obj(name, faces).transform;
            ObjectSequence left = Part(face, "eye_l", -1, 1, eyeFruits[0] + "_top", eyeFruits[1] + "_top");
            ObjectSequence right = Part(face, "eye_r", 1, 1, eyeFruits[0] + "_bottom", eyeFruits[1] + "_bottom");
            Pick(left).pairSequence = right;
            Pick(Part(face, part, 0, -1, pictures));
        }

        private static ObjectSequence Part(Transform face, string name, float x, float y, params string[] pictures)
        {
            GameObject part = Obj(name, face, x, y);
            foreach (string picture in pictures)
            {
                Button(picture, part.transform);
            }
            return part.AddComponent<ObjectSequence>();
        }

        private static FaceItemController Pick(ObjectSequence part)
        {
            var pick = part.gameObject.AddComponent<FaceItemController>();
            pick.possibleSpriteIndexes = new[] { 0, 1 };
            return pick;
        }
    }
}
