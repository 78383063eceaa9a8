/*
 * Checks the food sorting game: each of the four foods, clicked and then put on the shelf its
 * picture names, lands level with that shelf, until the win. After a reload, a food clicked twice
 * loses its highlight, and three placements on a wrong shelf use up the lives. Picture reads a
 * food's picture through two nested sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class RearangeFoodTests
    {
        [Fact]
        public void FoodsOnTheirShelvesFillThePlacesAndWrongShelvesCostTheLives()
        {
            Game.Load("RearangeFood");
            List<string> foods = Game.Clickable().Where(n => n.StartsWith("food_")).ToList();
            // Every clickable name that isn't a food counts as a shelf.
            List<string> shelves = Game.Clickable().Except(foods).ToList();
            Assert.Equal(4, foods.Count);
            foreach (string food in foods)
            {
                // A food's picture is named after its food and its shelf (apple_fruit).
                string picture = Picture(food);
                Game.Click(food);
                Assert.Equal(1, Game.Count("sound: " + picture.Split('_')[0]));
                Game.Find(picture + "/highlight");
                // Single needs exactly one shelf name inside the picture name, or it throws.
                string shelf = shelves.Single(picture.Contains);
                Assert.False(Game.Ended(1));
                Game.Click(shelf);
                Game.Wait(0.6f);
                // After the 0.6 s wait, the food sits at the shelf's height.
                Assert.Equal(Game.Position(shelf).y, Game.Position(food).y);
            }
            Game.Wait(1.1f);
            Assert.True(Game.Ended(1));

            // The selected food clicked again is unselected; on the other shelf it costs a life.
            Game.Load("RearangeFood");
            // shelves comes from the first load and is reused after the reload.
            string wrong = shelves.First(s => !Picture("food_0").Contains(s));
            Game.Click("food_0");
            Game.Click("food_0");
            // Find throws ArgumentException once the highlight is gone.
            Assert.Throws<ArgumentException>(() => Game.Find(Picture("food_0") + "/highlight"));
            for (int life = 1; life <= 3; life++)
            {
                Assert.False(Game.Ended(0));
                Game.Click("food_0");
                Game.Click(wrong);
                Assert.Equal(life, Game.Count("sound: bad"));
            }
            Assert.True(Game.Ended(0));
            Assert.Equal(-3, Game.Position("food_0").y);
        }

        /// <summary>
        /// The picture a food shows: its kind's sequence shows it.
        /// </summary>
        private static string Picture(string food) => Game.Shown(food + "/" + Game.Shown(food));
    }
}
