using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Two children to shower, kid_0 a boy and kid_1 a girl (whose scratch lasts longer), three lives,
    /// and the prefabs: the shampoo with its falling droplet, the foam, the shower head with its water.
    /// </summary>
    public static class ShowerGameScene
    {
        public static void Build()
        {
            var game = Obj("game").AddComponent<ShowerGame>();
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.lifeHud = Lives(3);
            game.toShower = 3;

            GameObject shampoo = Prefab(Sprite("shampoo"));
            GameObject droplet = Sprite("droplet", shampoo.transform, 0, -0.6f);
            droplet.AddComponent<CircleCollider2D>().radius = 0.2f;
            droplet.AddComponent<Rigidbody2D>();
            GameObject head = Prefab(Sprite("shower_head"));
            ParticleSystem water = Obj("water", head.transform, 0, -0.5f).AddComponent<ParticleSystem>();
            water.playOnAwake = false;
            water.duration = 2;
            GameObject foam = Prefab(Sprite("foam"));

            game.characters = new ShowerCharacter[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject kid = Button("kid_" + i, null, 6 * i - 3, 0, 2, 4);
                var character = kid.AddComponent<ShowerCharacter>();
                character.character = Sequence("look", kid.transform, 0, 0, "boy", "girl");
                character.character.currentChildIndex = (ushort)i;
                // The scratch clips last as long as the script waits: 2 s, and 3.05 s for the girl.
                character.character.children[0].AddComponent<Animator>().length = 2;
                character.character.children[1].AddComponent<Animator>().length = 3.05f;
                character.shampooPrefab = shampoo;
                character.showerHeadPrefab = head;
                character.effectPrefab = foam;
                game.characters[i] = character;
            }
        }
    }
}
