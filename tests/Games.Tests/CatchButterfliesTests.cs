using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Play;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class CatchButterfliesTests
    {
        [Fact]
        public void BubblesAroundPairsOfAKindFillTheBarAndABubbleAroundOneCatchesNothing()
        {
            // Twenty-four to catch: twelve pairs fill the bar in float steps that add up to just
            // under 1.
            Host.NewScene();
            Play.Scenes.CatchButterfliesScene.Build();
            Game.Find("game").GetComponent<CatchButterflies>().fliesNeededToWin = 24;
            Host.Step();
            for (float t = 0; !Game.Ended(1); t += 1 / 60f)
            {
                Assert.True(t < 300, "no win after 300 s");
                List<(string kind, Vector2 at)> flies = Flies();
                var pair = flies.SelectMany(a => flies.Where(b => b.kind == a.kind && b.at != a.at && (b.at - a.at).magnitude < 1)
                    .Select(b => (a.at + b.at) / 2)).ToList();
                if (pair.Count == 0)
                {
                    Game.Wait(1 / 60f);
                    continue;
                }
                Game.Down(At(pair[0]));
                Game.Wait(0.3f);
                Game.Up();
                // Each butterfly caught is replaced by a new one.
                Assert.True(Game.Ended(1) || Flies().Count == 4);
            }
            Assert.InRange(Game.Count("sound: good"), 8, 12);

            // A small bubble on a butterfly far from the others catches nothing.
            Game.Load("CatchButterflies");
            Vector2 lone = Flies().Select(f => f.at).First(f => Flies().All(o => o.at == f || (o.at - f).magnitude > 3));
            Game.Down(At(lone));
            Game.Up();
            Assert.Equal(0, Game.Count("sound: good"));
            Assert.Equal(4, Flies().Count);
        }

        /// <summary>
        /// The kind (name before '_') and position of each butterfly that list shows.
        /// </summary>
        private static List<(string kind, Vector2 at)> Flies()
        {
            return Commands.List().Select(line => Regex.Match(line, @"^(\w+)_.* \((\S+), (\S+)\)$")).Where(m => m.Success)
                .Select(m => (m.Groups[1].Value, new Vector2(Number(m.Groups[2].Value), Number(m.Groups[3].Value)))).ToList();
        }

        private static string At(Vector2 p) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);

        private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    }
}
