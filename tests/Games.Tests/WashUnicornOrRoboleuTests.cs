using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class WashUnicornOrRoboleuTests
    {
        [Fact]
        public void PasteThenBrushAndWaterStrokesCleanTheCharacterToTheWin()
        {
            Game.Load("WashUnicornOrRoboleu");

            // An item out of turn, or the mouth with no item, does nothing.
            Game.Click("brush");
            Game.Click("mouth");
            Assert.Equal(0, Game.Count("sound: click"));
            Assert.Contains("brush", Game.Clickable());

            Game.Click("paste");
            Game.Click("mouth");
            // The paste goes to the mouth, along it and back: 0.2 + 1 + 0.5 s.
            Game.Wait(1.7f);
            Assert.Equal(1, Game.Count("sound: good"));
            Assert.DoesNotContain("paste", Game.Clickable());

            Game.Find("dirt_0");
            Brush("brush", "mouth_left", "mouth_right");
            Assert.Equal(2, Game.Count("sound: good"));
            Assert.Throws<System.ArgumentException>(() => Game.Find("dirt_0"));
            Brush("water", "mouth_right", "mouth_left");
            Assert.False(Game.Ended(1));
            Game.Wait(1);
            Assert.True(Game.Ended(1));
        }

        /// <summary>
        /// Presses the item and strokes it across the mouth, first toward one end, as long as it
        /// follows the mouse; it takes the game's brushesNeededToClean (5) strokes, then goes back.
        /// </summary>
        private static void Brush(string item, string first, string second)
        {
            int strokes = Game.Count("sound: brush");
            Game.Down(item);
            for (int i = 0; i < 20; i++)
            {
                string end = i % 2 == 0 ? first : second;
                Game.Move(end);
                if (Game.Position(item).x != Game.Position(end).x)
                {
                    break;
                }
            }
            Game.Up();
            Assert.Equal(strokes + 5, Game.Count("sound: brush"));
            Game.Wait(0.5f);
        }
    }
}
