using System;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class HokeyGameTests
    {
        [Fact]
        public void AimedStrongShotsWinEachLevelAShortShotIsNoGoalAndThreeWeakShotsLetTheEnemyScore()
        {
            Game.Load("HokeyGame");
            for (int goals = 1; goals <= 2; goals++)
            {
                Assert.False(Game.Ended(1));
                Shoot(true, 0.96f);
                Until(() => Game.Count("end level good!") == goals, 6);
                Assert.Equal("goals_" + goals, Game.Shown("player_score"));
                Game.Wait(1);
            }
            Assert.True(Game.Ended(1));

            // An aimed shot at half power stops short of the net: no goal, the arrow comes back.
            Game.Load("HokeyGame");
            Vector3 start = Game.Position("puck");
            Shoot(true, 0.5f);
            Until(ArrowShows, 8);
            Assert.InRange(Game.Position("puck").x, start.x + 1, Game.Position("enemy_gate/net").x - 1);
            Assert.Equal(0, Game.Count("sound: good"));

            // Three weak shots miss; the enemy carries the puck into the player's gate and a life goes.
            Game.Load("HokeyGame");
            for (int lost = 1; lost <= 3; lost++)
            {
                for (int shot = 0; shot < 3; shot++)
                {
                    Shoot(false, 0);
                }
                Assert.Equal(lost - 1, Game.Count("sound: bad"));
                Until(() => Game.Count("sound: bad") == lost, 10);
                Assert.Equal("lost_" + lost, Game.Shown("enemy_score"));
                Assert.Equal(lost == 3, Game.Ended(0));
                Assert.Equal(lost == 3 ? Game.Position("player_gate") : start, Game.Position("puck"));
            }
            Assert.False(Game.Ended(1));
        }

        /// <summary>
        /// Once the arrow shows, clicks when it points at the enemy net (or at once), then clicks when
        /// the bar has reached power (0: at once).
        /// </summary>
        private static void Shoot(bool aimed, float power)
        {
            Until(ArrowShows, 6);
            Until(() => !aimed || Math.Abs(Angle("direction") - Angle("enemy_gate/net")) < 2, 3);
            Game.Click("puck");
            Until(() => Game.Find("bar").transform.localScale.x >= power, 3);
            Game.Click("puck");
        }

        private static bool ArrowShows() => Game.List().Exists(l => l.StartsWith("arrow = "));

        private static float Angle(string name)
        {
            Vector3 d = Game.Position(name) - Game.Position("puck");
            return MathF.Atan2(d.y, d.x) * 180 / MathF.PI;
        }

        private static void Until(Func<bool> done, float seconds)
        {
            for (float t = 0; !done(); t += 1 / 60f)
            {
                Assert.True(t < seconds, "still waiting after " + seconds + " s");
                Game.Wait(1 / 60f);
            }
        }
    }
}
