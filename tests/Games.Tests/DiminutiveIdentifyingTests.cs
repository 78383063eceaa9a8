/*
 * Checks DiminutiveIdentifying. Relisten replays the picture's word, and three right buttons win
 * with no bad sound. On a second load, a wrong button costs a life and leaves the clickable list
 * together with its drawer, and the third wrong button ends the game lost. Good finds the right
 * button for the current picture each time it is called.
 */
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class DiminutiveIdentifyingTests
    {
        [Fact]
        public void TheButtonOfTheDrawerThatSaysTheLittleWordCountsToTheWinAndWrongButtonsCostTheLives()
        {
            Game.Load("DiminutiveIdentifying");
            Game.Wait(2);
            string picture = Game.Shown("picture");
            Game.Click("relisten");
            Assert.Equal(2, Game.Count("sound: " + picture));
            for (int named = 0; named < 3; named++)
            {
                Assert.False(Game.Ended(1));
                Game.Click("button_" + Good());
                Game.Wait(2.5f);
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(0, Game.Count("sound: bad"));

            // A wrong button costs a life and goes off with its drawer; the picture stays.
            Game.Load("DiminutiveIdentifying");
            Game.Wait(1);
            int good = Good();
            // (good + 1) % 3 and (good + 2) % 3 are the two other buttons; for example, good 1
            // gives 2 and 0.
            string wrong = ((good + 1) % 3).ToString();
            Game.Click("button_" + wrong);
            Assert.Equal(1, Game.Count("sound: bad"));
            Assert.DoesNotContain("button_" + wrong, Game.Clickable());
            Assert.DoesNotContain("drawer_" + wrong, Game.Clickable());
            Game.Click("button_" + (good + 2) % 3);
            Game.Click("button_" + good);
            Game.Wait(2.5f);
            Assert.False(Game.Ended(0));
            // Good runs again for the next round's picture, so one past it is wrong there too.
            Game.Click("button_" + (Good() + 1) % 3);
            Assert.Equal(3, Game.Count("sound: bad"));
            Assert.True(Game.Ended(0));
        }

        /// <summary>
        /// Opens the drawers in turn, each saying its variant, until one says the little word.
        /// </summary>
        private static int Good() => Game.Listen("drawer", 3, "sound: " + Game.Shown("picture") + "_little", 0.6f);
    }
}
