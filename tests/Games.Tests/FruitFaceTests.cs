using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class FruitFaceTests
    {
        [Fact]
        public void ItemsOnTheirPartsFillTheFaceAndWrongPartsCostTheLives()
        {
            Game.Load("FruitFace");
            Game.Wait(0.2f);
            Assert.Equal(1, Game.Count("sound: prompt_0"));
            string face = Game.Shown("faces");
            var cut = new HashSet<string>();
            foreach (Transform part in Game.Find(face).transform)
            {
                // A part shows the name of its item; a half comes from cutting its fruit.
                string item = Game.Shown(face + "/" + part.name);
                string fruit = item.Split('_')[0];
                if (fruit != item && cut.Add(fruit))
                {
                    Game.Click("knife");
                    Game.Click("fruits/" + fruit);
                    Game.Wait(0.4f);
                    Assert.DoesNotContain("fruits/" + fruit, Game.Clickable());
                }
                Assert.False(Game.Ended(1));
                Game.Click("fruits/" + item);
                Game.Click(part.name + "/" + item);
                Game.Wait(0.2f);
            }
            Assert.Equal(3, Game.Count("GOOD CLICK"));
            Game.Wait(1.1f);
            Assert.True(Game.Ended(1));

            // A whole fruit fits no eye: it goes back home, and the third time the game is lost.
            Game.Load("FruitFace");
            Game.Wait(0.2f);
            Vector3 home = Game.Position("fruits/apple");

            // Reload sends a held half back first, so a face part clicked then costs nothing.
            Game.Click("knife");
            Game.Click("fruits/apple");
            Game.Wait(0.4f);
            Game.Click("fruits/apple_top");
            Game.Click("reload");
            Game.Wait(0.3f);
            Game.Click("eye_l/" + Game.Shown("eye_l"));
            Assert.Equal(0, Game.Count("sound: bad"));
            for (int life = 1; life <= 3; life++)
            {
                Assert.False(Game.Ended(0));
                Game.Click("fruits/apple");
                Game.Click("eye_l/" + Game.Shown("eye_l"));
                Game.Wait(0.3f);
                Assert.Equal(life, Game.Count("sound: bad"));
                Assert.True(life == 3 || (Vector2)home == Game.Position("fruits/apple"));
            }
            Assert.True(Game.Ended(0));
        }
    }
}
