/*
 * Feeds the toucan by clicking the button whose pill letter matches the fruit's first letter, five
 * times to the win. A fresh load then clicks the other button three times to the loss. Right
 * compares letter_0 with the upper-cased first character of the fruit's name and picks button 0 or
 * 1.
 */
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class TucanFruitRecognitionTests
    {
        [Fact]
        public void ThePillOfTheFruitsFirstLetterFeedsTheToucanToTheWinAndWrongPillsCostTheLives()
        {
            Game.Load("TucanFruitRecognition");
            Game.Wait(2);
            string fruit = Game.Shown("fruit");
            Game.Click("relisten");
            Game.Click("pill_0");
            // Relisten plays the fruit's name again, so it has been heard twice.
            Assert.Equal(2, Game.Count("sound: " + fruit));
            Assert.Equal(1, Game.Count("sound: " + Game.Shown("letter_0")));
            for (int fed = 0; fed < 5; fed++)
            {
                Assert.False(Game.Ended(1));
                Game.Click("button_" + Right());
                Game.Wait(4);
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(0, Game.Count("sound: bad"));

            // A wrong pill slides away, costs one of three lives and a new fruit comes.
            Game.Load("TucanFruitRecognition");
            Game.Wait(2);
            for (int missed = 1; missed <= 3; missed++)
            {
                fruit = Game.Shown("fruit");
                Assert.False(Game.Ended(0));
                // 1 - Right() picks the other of the two buttons.
                Game.Click("button_" + (1 - Right()));
                Game.Wait(5);
                Assert.Equal(missed, Game.Count("sound: bad"));
                // A new fruit must show after every miss except the third, which ends the game.
                Assert.True(missed == 3 || fruit != Game.Shown("fruit"));
            }
            Assert.True(Game.Ended(0));
            Assert.False(Game.Ended(1));
        }

        /// <summary>
        /// The button of the pill whose letter starts the fruit's name.
        /// </summary>
        private static int Right() => Game.Shown("letter_0")[0] == char.ToUpper(Game.Shown("fruit")[0]) ? 0 : 1;
    }
}
