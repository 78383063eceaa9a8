using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    /// <summary>
    /// The tests share one engine scene, so they run one at a time.
    /// </summary>
    [CollectionDefinition("engine")]
    public class EngineCollection
    {
    }

    /// <summary>
    /// Plays a game through play's own commands, as a user would, and reads what list shows.
    /// </summary>
    public static class Game
    {
        public static void Load(string game) => Program.Load(game);
        public static void Click(string name) => Commands.Click(name);
        public static void Down(string target) => Commands.Down(target);
        public static void Move(string target) => Commands.Move(target);
        public static void Up() => Commands.Up();
        public static void Wait(float seconds) => Commands.Wait(seconds);

        /// <summary>
        /// The names list shows for the clickable objects, in its order.
        /// </summary>
        public static List<string> Clickable() =>
            Commands.List().Where(l => l.EndsWith(")") && !l.Contains(" = ")).Select(l => l.Substring(0, l.LastIndexOf(" ("))).ToList();

        public static List<string> List() => Commands.List();

        /// <summary>
        /// The name of the child a sequence shows, as list shows it.
        /// </summary>
        public static string Shown(string sequence) => Commands.Find(sequence).GetComponent<ObjectSequence>().CurrentChild.name;

        public static GameObject Find(string name) => Commands.Find(name);

        public static Vector3 Position(string name) => Commands.Find(name).transform.position;

        /// <summary>
        /// Clicks each wrong thing in turn, one for each life: each costs a life with the bad sound
        /// and leaves the clickable names, and the last one is the loss.
        /// </summary>
        public static void ClickToLoss(List<string> wrong)
        {
            for (int i = 0; i < wrong.Count; i++)
            {
                Assert.False(Ended(0));
                Click(wrong[i]);
                Assert.Equal(i + 1, Count("sound: bad"));
                Assert.DoesNotContain(wrong[i], Clickable());
            }
            Assert.True(Ended(0));
        }

        public static bool Ended(int state) => Host.Log.Contains("die(" + state + ")");

        public static int Count(string line) => Host.Log.Count(l => l == line);

        /// <summary>
        /// Clicks prefix_0, prefix_1, ... in turn, each followed by a wait of seconds, until line is
        /// logged once more; returns that index, or -1.
        /// </summary>
        public static int Listen(string prefix, int count, string line, float seconds)
        {
            int heard = Count(line);
            for (int i = 0; i < count; i++)
            {
                Click(prefix + "_" + i);
                Wait(seconds);
                if (Count(line) > heard)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
