using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Ten items, each spoken by four of the 40 clips (the item, then item_yes for the good basket,
    /// item_no for the one after it, item_no_2 for the last); the item shown, a washer, three baskets
    /// of three looks right of the screen, a round button for each, relisten, three lives, and as
    /// prefabs the thrown item and the washing effect.
    /// </summary>
    public static class WasherGameScene
    {
        private static readonly string[] Items = { "sock", "shirt", "towel", "dress", "cap", "scarf", "glove", "pants", "skirt", "jacket" };

        public static void Build()
        {
            var game = Obj("game").AddComponent<WasherGame>();
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.Clips = WordClips(Items, "yes", "no", "no_2");
            game.lifeHUD = Lives(3);
            game.ToAsk = 3;
            game.jPower = 2;
            game.jDuration = 0.8f;
            game.WasherFX = Effect("washing");
            game.LeftObjects = Sequence("item", null, 0, 1, Items);
            game.BasketObjects = Prefab(Sequence("thrown", null, 0, 0, Items));
            game.washTarget = Sprite("washer", null, -6, -2).transform;
            game.RelistenBtn = Button("relisten", null, -7, -4);
            game.Baskets = new ObjectSequence[3];
            game.Buttons = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                game.Baskets[i] = Sequence("basket_" + i, null, 12, 3 - 3 * i, "wicker", "plastic", "cloth");
                game.Baskets[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
                game.Buttons[i] = RoundButton("button_" + i, null, 4.5f, 3 - 3 * i);
            }
        }
    }
}
