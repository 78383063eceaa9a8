/*
 * Drives the shower game by polling list for kid pictures that play the scrach animation. The
 * first part clicks a scratching kid whenever one shows, until the win. The second part clicks the
 * idle kid until all three lives are gone. Scratching maps each such picture back to its kid by
 * going two parents up.
 */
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
            // t grows only on idle frames; each click's 2 s wait is not counted, so the 30 s bound
            // is loose.
            for (float t = 0; !Game.Ended(1); t += 1 / 60f)
            {
                Assert.True(t < 30, "no win after 30 s");
                string scratching = Scratching().FirstOrDefault();
                if (scratching is null)
                {
                    Game.Wait(1 / 60f);
                    continue;
                }
                Game.Click(scratching);
                Game.Wait(2);
            }
            Assert.True(Game.Count("good click!") >= 3);
            Assert.True(Game.Count("sound: good") >= 3);
            Assert.Equal(0, Game.Count("sound: bad"));

            // Halfway between scratches (every 3 s) one kid scratches, and a click on the idle one costs a
            // life, once until the next scratch.
            Game.Load("ShowerGame");
            Game.Wait(1.5f);
            for (int lives = 2; lives >= 0; lives--)
            {
                // Single also asserts that exactly one of the two kids is idle at that moment.
                string idle = Kids.Except(Scratching()).Single();
                Game.Click(idle);
                // The second click on the same idle kid must add no bad sound.
                Game.Click(idle);
                Assert.Equal(3 - lives, Game.Count("sound: bad"));
                // Lives are counted by the sprite renderers left under lives.
                Assert.Equal(lives, Game.Find("lives").GetComponentsInChildren<UnityEngine.SpriteRenderer>().Length);
                Assert.Equal(lives == 0, Game.Ended(0));
                // Waiting a whole 3 s period keeps the next check at the same halfway point.
                Game.Wait(3);
            }
            Assert.Equal(0, Game.Count("good click!"));
        }

        /// <summary>
        /// The kids list shows scratching: their picture plays "scrach".
        /// </summary>
        private static string[] Scratching() => Game.List().Where(l => l.EndsWith(" plays scrach"))
            .Select(l => Game.Find(l.Substring(0, l.IndexOf(" plays"))).transform.parent.parent.name).ToArray();
    }
}
