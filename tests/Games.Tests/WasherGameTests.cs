using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class WasherGameTests
    {
        [Fact]
        public void TheButtonOfTheBasketThatSaysYesWashesTheItemToTheWinAndWrongButtonsCostTheLives()
        {
            // All ten items to wash, after the first is missed twice: it comes back later.
            Game.Load("WasherGame");
            Game.Find("game").GetComponent<WasherGame>().ToAsk = 10;
            Game.Wait(1.5f);
            int first = Good();
            Game.Click("button_" + (first + 1) % 3);
            Game.Click("button_" + (first + 2) % 3);
            Game.Wait(2);
            for (int washed = 0; washed < 10; washed++)
            {
                Game.Wait(1.5f);
                Assert.False(Game.Ended(1));
                Game.Click("button_" + Good());
                Game.Wait(6);
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(10, Game.Count("Good!"));
            Assert.Equal(2, Game.Count("sound: bad"));

            // A wrong button costs a life and goes off; after two the baskets leave and a new item comes.
            Game.Load("WasherGame");
            Game.Wait(1.5f);
            string item = Game.Shown("item");
            int good = Good();
            Game.Click("relisten");
            Assert.Equal(2, Game.Count("sound: " + item));
            Game.Click("button_" + (good + 1) % 3);
            Assert.Equal(1, Game.Count("sound: bad"));
            Assert.DoesNotContain("button_" + (good + 1) % 3, Game.Clickable());
            Game.Click("button_" + (good + 2) % 3);
            Game.Wait(3.5f);
            Assert.NotEqual(item, Game.Shown("item"));
            Assert.False(Game.Ended(0));
            Game.Click("button_" + (Good() + 1) % 3);
            Assert.Equal(3, Game.Count("sound: bad"));
            Assert.True(Game.Ended(0));
        }

        /// <summary>
        /// Clicks the baskets in turn, each playing its clip, until one says the item's yes.
        /// </summary>
        private static int Good() => Game.Listen("basket", 3, "sound: " + Game.Shown("item") + "_yes", 1);
    }
}
