using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class DressMititicaGameTests
    {
        [Fact]
        public void GarmentsPaintedByTheirLettersComeThreeTwoOneAndWrongColoursCostTheLives()
        {
            Game.Load("DressMititicaGame");
            for (int round = 0; round < 3; round++)
            {
                // A plain garment carries a letter; a swatch shows one.
                List<string> garments = Game.Clickable().Where(n => Game.Shown(n) == "plain").ToList();
                Assert.Equal(3 - round, garments.Count);
                foreach (string garment in garments)
                {
                    Assert.False(Game.Ended(1));
                    string swatch = Swatch(garment, true);
                    // Garment then colour, or colour then garment in the second round.
                    Game.Click(round == 1 ? swatch : garment);
                    Game.Click(round == 1 ? garment : swatch);
                    Assert.Equal(swatch, Game.Shown(garment));
                }
                Game.Wait(0.6f);
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(0, Game.Count("sound: bad"));

            // A colour of another letter leaves the garment plain and costs a life.
            Game.Load("DressMititicaGame");
            for (int life = 1; life <= 3; life++)
            {
                Assert.False(Game.Ended(0));
                Game.Click("shirt");
                Game.Click(Swatch("shirt", false));
                Assert.Equal(life, Game.Count("sound: bad"));
                Assert.Equal("plain", Game.Shown("shirt"));
            }
            Assert.True(Game.Ended(0));
        }

        /// <summary>
        /// The first swatch that shows the garment's letter, or one that doesn't.
        /// </summary>
        private static string Swatch(string garment, bool match)
        {
            string letter = Game.Shown(garment + "/plain/letter(Clone)");
            return Game.Clickable().First(n => Game.Shown(n) != "plain" && (Game.Shown(n) == letter) == match);
        }
    }
}
