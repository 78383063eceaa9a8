using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class AmbulanceRaceGameTests
    {
        [Fact]
        public void SteeringPastTheObstaclesParksAtTheHospitalAndHittingThemLoses()
        {
            Game.Load("AmbulanceRaceGame");
            List<Vector3> obstacles = Obstacles().Select(Game.Position).ToList();
            Drive(obstacles, false, 0, 3);
            Assert.InRange(Game.Find("bar").transform.localScale.x, 0.1f, 0.9f);
            WaitFor(1);
            Assert.Equal(0, Game.Count("sound: bad"));
            Assert.Equal(1, Game.Find("bar").transform.localScale.x);
            Assert.Equal(Game.Position("hospital").x - 1.5f, Game.Position("ambulance").x, 3);

            // Each obstacle driven into costs a life and goes; the last life lost, die(0).
            Game.Load("AmbulanceRaceGame");
            string first = Obstacles()[0];
            Drive(obstacles, true, 0, 2);
            Assert.Equal(1, Game.Count("sound: bad"));
            Assert.DoesNotContain(first, Game.Clickable());
            Drive(obstacles, true, 2, 3);
            WaitFor(0);
            Assert.Equal(3, Game.Count("sound: bad"));

            // die ends the game: the trace does not run on to a win.
            Game.Wait(4);
            Assert.DoesNotContain("sound: good", Host.Log);
            Assert.DoesNotContain("END GAME GOOD!", Host.Log);
        }

        /// <summary>
        /// The obstacles along the road: what list shows besides the arrows and the ambulance.
        /// </summary>
        private static List<string> Obstacles()
        {
            string[] others = { "up_arrow", "down_arrow", "ambulance" };
            return Game.Clickable().Except(others).OrderBy(n => Game.Position(n).x).ToList();
        }

        /// <summary>
        /// Halfway to each obstacle from..end-1, holds an arrow until the ambulance is in its lane
        /// (hit) or in another obstacle's lane.
        /// </summary>
        private static void Drive(List<Vector3> obstacles, bool hit, int from, int end)
        {
            for (int i = from; i < end; i++)
            {
                Vector3 obstacle = obstacles[i];
                float before = i == 0 ? Game.Position("ambulance").x : obstacles[i - 1].x;
                while (Game.Position("ambulance").x < (before + obstacle.x) / 2)
                {
                    Game.Wait(0.05f);
                }
                float lane = hit ? obstacle.y : obstacles.First(o => o.y != obstacle.y).y;
                Game.Down(lane > Game.Position("ambulance").y ? "up_arrow" : "down_arrow");
                for (int n = 0; n < 40 && Math.Abs(Game.Position("ambulance").y - lane) > 0.01f; n++)
                {
                    Game.Wait(0.05f);
                }
                Game.Up();
            }
        }

        private static void WaitFor(int state)
        {
            for (int n = 0; n < 60 && !Game.Ended(state); n++)
            {
                Game.Wait(0.5f);
            }
            Assert.True(Game.Ended(state));
        }
    }
}
