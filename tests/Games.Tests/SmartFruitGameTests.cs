using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class SmartFruitGameTests
    {
        [Fact]
        public void TheFruitsWithLettersEndEachRoundAndThoseWithSignsCostLives()
        {
            Game.Load("SmartFruitGame");
            Game.Wait(1.6f);
            for (int round = 0; round < 3; round++)
            {
                List<string> letters = Marked("letter");
                Assert.InRange(letters.Count, 2, 3);
                Assert.False(Game.Ended(1));
                letters.ForEach(Game.Click);
                Assert.Empty(letters.Intersect(Game.Clickable()));
                Game.Wait(3.6f);
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(0, Game.Count("sound: bad"));

            // Each fruit with a sign costs a life and goes off; the third is the loss.
            Game.Load("SmartFruitGame");
            Game.Wait(1.6f);
            Game.ClickToLoss(Marked("sign").Take(3).ToList());
        }

        /// <summary>
        /// The clickable fruits whose mark shows a letter, or a sign.
        /// </summary>
        private static List<string> Marked(string mark)
        {
            return Game.Clickable().Where(f => Game.Shown(f + "/face/mark") == mark).ToList();
        }
    }
}
