/*
 * Checks FootballGame in two loads. First, ten left–right pairs, matched by the part of their icon
 * name before '_', each score a goal and leave the board, winning with no life taken. Then a
 * mismatch costs a life, a 23-second wait lets the timer give the enemy a goal and take a life,
 * and a second mismatch loses.
 */
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class FootballGameTests
    {
        [Fact]
        public void TwoRoundsOfFivePairsWinAndMismatchesAndTheFullTimerTakeLives()
        {
            Game.Load("FootballGame");
            Game.Click("say_right_3");
            Assert.Equal(1, Game.Count("sound: " + Game.Shown("right_3/icon")));
            for (int goal = 1; goal <= 10; goal++)
            {
                Assert.False(Game.Ended(1));
                string left = Game.Clickable().First(n => n.StartsWith("left_"));
                Game.Click(left);
                Game.Click(Game.Clickable().First(n => n.StartsWith("right_") && Pair(n) == Pair(left)));
                Assert.DoesNotContain(left, Game.Clickable());
                Game.Wait(goal == 5 ? 4 : 3);
                // Goals 1–4 show goals_1..goals_4. Goal 5 gives 5 % 5 = 0, so the score starts
                // again at goals_0 for the second five. Goal 10 is set to goals_5 by hand.
                Assert.Equal("goals_" + (goal == 10 ? 5 : goal % 5), Game.Shown("player_score"));
            }
            Assert.True(Game.Ended(1));
            Assert.Equal(10, Game.Count("good click!"));
            Assert.Equal(0, Game.Count("Take life!"));

            // A pair that doesn't match costs a life, the timer filling costs one, a second mismatch the last.
            Game.Load("FootballGame");
            Mismatch();
            Assert.Equal(1, Game.Count("sound: bad"));
            Assert.Contains("left_0", Game.Clickable());
            Game.Wait(23);
            Assert.Equal("goals_1", Game.Shown("enemy_score"));
            Assert.Equal(1, Game.Count("Take life!"));
            Assert.False(Game.Ended(0));
            Mismatch();
            Assert.True(Game.Ended(0));
        }

        private static void Mismatch()
        {
            Game.Click("left_0");
            Game.Click(Game.Clickable().First(n => n.StartsWith("right_") && Pair(n) != Pair("left_0")));
        }

        /// <summary>
        /// Two players pair when their icon names match up to the first '_'.
        /// </summary>
        private static string Pair(string player) => Game.Shown(player + "/icon").Split('_')[0];
    }
}
