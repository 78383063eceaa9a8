/*
 * Builds the washing scene: a camera with EDUCam, a game component with its sounds and sparkle
 * effect, a character sequence of two looks, and three wash items with colliders and renderers.
 * The per-character arrays are sized by the sequence's child count and filled by child index.
 * Index c in dirtSpots, mouths, mouthEndPoints, toothpastes and toothpasteBubbles therefore always
 * belongs to character child c.
 */
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// A camera with EDUCam; the character sequence (unicorn, roboleu), each with a mouth whose ends
    /// mouth_left and mouth_right the items are brushed past, two dirt spots, hidden toothpaste and
    /// bubbles; the wash items paste, brush and water below, in their order of use; hidden water.
    /// </summary>
    public static class WashUnicornOrRoboleuScene
    {
        public static void Build()
        {
            MainCamera().gameObject.AddComponent<EDUCam>();
            var game = Obj("game").AddComponent<WashUnicornOrRoboleu>();
            game.brushFx = Clip("brush", 0.3f);
            game.goodFX = Clip("good");
            game.clickFX = Clip("click", 0.2f);
            game.goodEffectPrefab = Effect("sparkles");
            game.character = Sequence("character", null, 0, 1, "unicorn", "roboleu");
            string[] items = { "paste", "brush", "water" };
            game.washItems = new GameObject[items.Length];
            game.washItemRenderers = new SpriteRenderer[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                // Items are spaced 3 apart at y -4: paste at x -3, brush at 0 and water at 3.
                game.washItems[i] = Sprite(items[i], null, 3 * i - 3, -4);
                game.washItems[i].AddComponent<PolygonCollider2D>();
                game.washItemRenderers[i] = game.washItems[i].GetComponent<SpriteRenderer>();
            }
            // The count is read from the sequence just built, so it is 2 here. The arrays stay
            // matched to the looks if that list changes.
            int count = game.character.transform.childCount;
            game.dirtSpots = new MultiDimensionalGameObjectArray[count];
            game.mouthEndPoints = new MultiDimensionalGameObjectArray[count];
            game.mouths = new GameObject[count];
            game.toothpastes = new SpriteRenderer[count];
            game.toothpasteBubbles = new ParticleSystem[count];
            for (int c = 0; c < count; c++)
            {
                Transform body = game.character.transform.GetChild(c);
                game.dirtSpots[c] = Row(Sprite("dirt_0", body, -1, 1), Sprite("dirt_1", body, 1, 1));
                game.mouths[c] = Button("mouth", body, 0, -1, 3, 1);
                Transform mouth = game.mouths[c].transform;
                // The two end points are placed at x -1.5 and 1.5 under the mouth, so they move
                // with it.
                game.mouthEndPoints[c] = Row(Obj("mouth_left", mouth, -1.5f), Obj("mouth_right", mouth, 1.5f));
                game.toothpastes[c] = Sprite("toothpaste", mouth).GetComponent<SpriteRenderer>();
                game.toothpasteBubbles[c] = Obj("bubbles", mouth).AddComponent<ParticleSystem>();
                game.toothpasteBubbles[c].gameObject.SetActive(false);
            }
            game.waterParticles = Obj("water_drops", null, 0, 0);
            game.waterParticles.SetActive(false);
        }

        private static MultiDimensionalGameObjectArray Row(params GameObject[] elements)
        {
            // The row is made with size 0 and its elements are then replaced by the given array.
            // Its Length is the number of arguments, for example 2 for the two dirt spots.
            return new MultiDimensionalGameObjectArray(0) { elements = elements };
        }
    }
}
