/*
 * Checks the medical kit game through the shared Game helpers. Two rounds of clicking the four
 * good items end in the win with no bad sound; a fresh load then clicks three bad items to the
 * loss. Items are told apart only by the good_ or bad_ prefix of their clickable names.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class MedicalKitGameTests
    {
        [Fact]
        public void FourGoodItemsInTheKitEndEachRoundAndBadItemsCostLives()
        {
            Game.Load("MedicalKitGame");
            Game.Wait(1);
            for (int round = 0; round < 2; round++)
            {
                List<string> good = Items("good");
                Assert.Equal(4, good.Count);
                Assert.False(Game.Ended(1));
                foreach (string item in good)
                {
                    Game.Click(item);
                    // The clip is named by the part after the first underscore, and the log is
                    // never cleared between rounds, so each name part must be new across both
                    // rounds.
                    Assert.Equal(1, Game.Count("sound: voice_" + item.Split('_')[1]));
                    Game.Wait(1.3f);
                }
                // Every clicked item must have left the clickables.
                Assert.Empty(good.Intersect(Game.Clickable()));
                Game.Wait(2.3f);
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(0, Game.Count("sound: bad"));

            // Each bad item costs a life and goes off; the third is the loss.
            Game.Load("MedicalKitGame");
            Game.Wait(1);
            Game.ClickToLoss(Items("bad").Take(3).ToList());
        }

        private static List<string> Items(string kind)
        {
            return Game.Clickable().Where(n => n.StartsWith(kind + "_")).ToList();
        }
    }
}
