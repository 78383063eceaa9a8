using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class ShowerGameTests
    {
        private static readonly string[] Kids = { "kid_0", "kid_1" };

        [Fact]
        public void ClickingEachScratchingKidShowersThreeToTheWinAndClickingIdleOnesCostsTheLives()
        {
            Game.Load("ShowerGame");
            for (float t = 0; !Game.Ended(1); t += 1 / 60f)
            {
                Assert.True(t < 30, "no win after 30 s");
                string scratching = Kids.FirstOrDefault(k => !Kid(k).canScratch && !Kid(k).isShowering);
                if (scratching is null)
                {
                    Game.Wait(1 / 60f);
                    continue;
                }
                Game.Click(scratching);
                Assert.True(Kid(scratching).isShowering);
            }
            Assert.True(Game.Count("good click!") >= 3);
            Assert.Equal(0, Game.Count("sound: bad"));

            // Halfway between scratches (every 3 s) one kid scratches, and a click on the idle one costs a
            // life, once until the next scratch.
            Game.Load("ShowerGame");
            Game.Wait(1.5f);
            for (int lives = 2; lives >= 0; lives--)
            {
                string idle = Kids.Single(k => Kid(k).canScratch);
                Game.Click(idle);
                Game.Click(idle);
                Assert.Equal(3 - lives, Game.Count("sound: bad"));
                Assert.Equal(lives, Game.Find("lives").GetComponentsInChildren<UnityEngine.SpriteRenderer>().Length);
                Assert.Equal(lives == 0, Game.Ended(0));
                Game.Wait(3);
            }
            Assert.Equal(0, Game.Count("good click!"));
        }

        /// <summary>
        /// Whether the kid scratches or showers: list can't show it, so it is read from the kid.
        /// </summary>
        private static ShowerCharacter Kid(string name) => Game.Find(name).GetComponent<ShowerCharacter>();
    }
}
