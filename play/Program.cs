using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// The host's part of the engine: loads the scene of GAME, then runs play's commands from standard
    /// input, printing each Debug.Log line and each sound that starts, until the game quits.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || Scene(args[0]) == null)
            {
                Console.Error.WriteLine("usage: play GAME, one of: " + string.Join(", ", Games()));
                return 2;
            }
            Host.Output += Console.WriteLine;
            Load(args[0]);
            for (string line; !Host.HasQuit && (line = Console.ReadLine()) != null;)
            {
                try
                {
                    Commands.Execute(line).ForEach(Console.WriteLine);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
                catch (FormatException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// A new scene holding GAME's objects, run for one frame so that its scripts have started.
        /// </summary>
        public static void Load(string game)
        {
            Host.NewScene();
            Scene(game).Invoke(null, null);
            Host.Step();
        }

        private static MethodInfo Scene(string game)
        {
            return Type.GetType("Play.Scenes." + game + "Scene")?.GetMethod("Build");
        }

        private static string[] Games()
        {
            return typeof(Program).Assembly.GetTypes()
                .Where(t => t.Namespace == "Play.Scenes" && t.Name.EndsWith("Scene"))
                .Select(t => t.Name.Substring(0, t.Name.Length - "Scene".Length)).OrderBy(n => n).ToArray();
        }
    }
}
