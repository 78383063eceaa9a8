/*
 * Plays BasketGame twice. First come three rounds: in each, the ball showing the word just spoken
 * is replayed, picked and checked, and the rounds must win with no bad sound. Then a second load
 * checks both wrong balls, each leaving the clickable list and costing a life, and a third wrong
 * check loses. The asked list carries over between rounds, so GoodBall skips words from earlier
 * rounds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class BasketGameTests
    {
        [Fact]
        public void TheSpokenWordsBallGoesIntoTheBasketAndTwoMissesMoveOn()
        {
            Game.Load("BasketGame");
            var asked = new List<string>();
            for (int round = 0; round < 3; round++)
            {
                Game.Wait(1.5f);
                int good = GoodBall(asked);
                Game.Click("relisten");
                Game.Click("ball_" + good);
                // The word is heard twice: once before relisten, as GoodBall required, and once by
                // it. The name sound is heard once.
                Assert.Equal(2, Game.Count("sound: word_" + asked.Last()));
                Assert.Equal(1, Game.Count("sound: name_" + asked.Last()));
                Game.Click("check_" + good);
                Game.Wait(1.2f);
                Assert.Equal("Foreground3", Game.Find("basket_front").GetComponent<SpriteRenderer>().sortingLayerName);
                Game.Wait(0.3f);
            }
            Game.Wait(0.5f);
            Assert.True(Game.Ended(1));
            Assert.Equal(0, Game.Count("sound: bad"));

            // Two wrong balls are thrown away, each for a life, and the round moves on; a third is the loss.
            Game.Load("BasketGame");
            asked.Clear();
            Game.Wait(1.5f);
            int right = GoodBall(asked);
            foreach (int wrong in Enumerable.Range(0, 3).Where(i => i != right))
            {
                Game.Click("check_" + wrong);
                Assert.DoesNotContain("check_" + wrong, Game.Clickable());
                Game.Wait(1.3f);
            }
            Assert.Equal(2, Game.Count("sound: bad"));
            Assert.False(Game.Ended(0));
            Game.Wait(3);
            // (good + 1) % 3 is a wrong ball of the new round; for example, good 2 gives ball 0.
            // With two lives already gone, this check is the loss.
            Game.Click("check_" + (GoodBall(asked) + 1) % 3);
            Assert.True(Game.Ended(0));
            Assert.False(Game.Ended(1));
        }

        /// <summary>
        /// The ball whose picture is the word just spoken (a word not asked before).
        /// </summary>
        private static int GoodBall(List<string> asked)
        {
            // Single fails the test unless exactly one ball shows a word that is new and has
            // already been spoken.
            int good = Enumerable.Range(0, 3).Single(i => !asked.Contains(Game.Shown("ball_" + i + "/picture"))
                && Game.Count("sound: word_" + Game.Shown("ball_" + i + "/picture")) > 0);
            asked.Add(Game.Shown("ball_" + good + "/picture"));
            return good;
        }
    }
}
