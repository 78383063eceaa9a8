/*
 * Checks BooringBathroom. Clicking the three items not named good… clears them and wins. Five
 * restarts in a row each show a level other than the one before. On the last start, clicking one
 * good item twice costs one life, and three different good items lose.
 */
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class BooringBathroomTests
    {
        [Fact]
        public void ClickingAllButTheGoodItemsWinsAndGoodItemsCostALifeOnceEach()
        {
            string level = Load();
            var others = Game.Clickable().Where(n => !n.StartsWith("good")).ToList();
            Assert.Equal(3, others.Count);
            others.ForEach(Game.Click);
            Assert.Empty(Game.Clickable().Intersect(others));
            Game.Wait(1);
            Assert.True(Game.Ended(1));

            // The next start never repeats the level just played.
            for (int start = 0; start < 5; start++)
            {
                string next = Load();
                Assert.NotEqual(level, next);
                level = next;
            }

            var good = Game.Clickable().Where(n => n.StartsWith("good")).ToList();
            Game.Click(good[0]);
            // A second click on the same good item takes no further life.
            Game.Click(good[0]);
            Assert.Equal(1, Game.Count("sound: bad"));
            Assert.Contains(good[0], Game.Clickable());
            Game.Click(good[1]);
            Assert.False(Game.Ended(0));
            Game.Click(good[2]);
            Assert.Equal(3, Game.Count("sound: bad"));
            Assert.True(Game.Ended(0));
        }

        /// <summary>
        /// Starts the game and returns the name of the level it shows.
        /// </summary>
        private static string Load()
        {
            Game.Load("BooringBathroom");
            // The level is read as the name of the object holding the first clickable item.
            return Game.Find(Game.Clickable()[0]).transform.parent.name;
        }
    }
}
