/*
 * Plays the puzzle builder at both sizes. On the big board there are twelve pieces: the shown
 * figure is rotated upright and then clicked, each time, until the win. On the small board there
 * are eight pieces, and clicking any piece other than the shown figure costs a life. A piece is
 * any clickable name other than rotate.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class PuzzleBuilderGameTests
    {
        [Fact]
        public void UprightFiguresPlaceEveryPieceToTheWinAndWrongPiecesTakeLives()
        {
            Game.Load("PuzzleBuilderGame");
            Game.Click("big");
            Game.Wait(3);
            Assert.DoesNotContain("small", Game.Clickable());
            Assert.Equal(12, Pieces().Count());
            for (int placed = 0; placed < 12; placed++)
            {
                Assert.False(Game.Ended(1));
                string figure = Game.Shown("figures_big");
                Assert.NotEqual(0, Turned("figures_big"));
                // Rotate is clicked until the z angle reads exactly 0; the assertion allows at
                // most three clicks.
                for (int turns = 0; Turned("figures_big") != 0; turns++)
                {
                    Assert.True(turns < 3);
                    Game.Click("rotate");
                    Game.Wait(0.2f);
                }
                Game.Click(figure);
                Assert.DoesNotContain(figure, Game.Clickable());
                // The wait lets the next figure show before it is read.
                Game.Wait(1.6f);
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(0, Game.Count("sound: bad"));

            // A wrong piece costs a life and stays off until the next turn; the third, die(0).
            Game.Load("PuzzleBuilderGame");
            Game.Click("small");
            Game.Wait(3);
            Assert.Equal(8, Pieces().Count());
            string wrong = Wrong();
            Game.Click(wrong);
            Assert.Equal(1, Game.Count("sound: bad"));
            Assert.DoesNotContain(wrong, Game.Clickable());
            Game.Click("rotate");
            Game.Wait(0.2f);
            // One rotate click is enough to make the wrong piece clickable again.
            Assert.Contains(wrong, Game.Clickable());
            Game.Click(Wrong());
            Assert.False(Game.Ended(0));
            Game.Click(Wrong());
            Assert.True(Game.Ended(0));
        }

        /// <summary>
        /// eulerAngles.z lies in [0, 360), so upright means exactly 0 here.
        /// </summary>
        private static float Turned(string figures) => Game.Find(figures).transform.eulerAngles.z;

        private static IEnumerable<string> Pieces() => Game.Clickable().Where(n => n != "rotate");

        /// <summary>
        /// Any piece whose name differs from the figure shown in figures_small. First throws if no
        /// such piece is left.
        /// </summary>
        private static string Wrong() => Pieces().First(n => n != Game.Shown("figures_small"));
    }
}
