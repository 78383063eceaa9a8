using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// The commands of play, one a line: list, click NAME, down NAME|X Y, move NAME|X Y, up, wait
    /// SECONDS. A NAME is an object's name, or the end of its path of names joined by '/'.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Runs one command line and returns what it shows (only list shows anything).
        /// </summary>
        public static List<string> Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "list":
                    return List();
                case "click":
                    Click(rest);
                    break;
                case "down":
                    Down(rest);
                    break;
                case "move":
                    Move(rest);
                    break;
                case "up":
                    Up();
                    break;
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                default:
                    throw new ArgumentException("unknown command: " + words[0] + " (list, click, down, move, up, wait)");
            }
            return new List<string>();
        }

        /// <summary>
        /// Each active object with an enabled collider and its position, each animation that plays, and
        /// each sequence with the name of its current child (and its angle, when turned), under the
        /// shortest name that finds it.
        /// </summary>
        public static List<string> List()
        {
            var lines = new List<string>();
            foreach (GameObject go in Host.ActiveObjects())
            {
                Collider2D collider = go.GetComponent<Collider2D>();
                ObjectSequence sequence = go.GetComponent<ObjectSequence>();
                if (collider is object && collider.enabled)
                {
                    Vector3 p = go.transform.position;
                    lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##})", ShortName(go), p.x, p.y));
                }
                if (go.GetComponent<Animator>() is Animator animator && animator.isPlaying)
                {
                    lines.Add(ShortName(go) + " plays " + animator.state);
                }
                if (sequence is object && sequence.CurrentChild is object)
                {
                    float turned = go.transform.eulerAngles.z;
                    lines.Add(ShortName(go) + " = " + sequence.CurrentChild.name
                        + (turned == 0 ? "" : string.Format(CultureInfo.InvariantCulture, ", turned {0:0.#}", turned)));
                }
            }
            return lines;
        }

        /// <summary>
        /// The mouse goes to the object, presses, and releases on the next frame.
        /// </summary>
        public static void Click(string name)
        {
            Down(name);
            Up();
        }

        public static void Down(string target)
        {
            Host.MousePosition = Where(target);
            Host.MouseButton = true;
            Host.Step();
        }

        public static void Move(string target)
        {
            Host.MousePosition = Where(target);
            Host.Step();
        }

        public static void Up()
        {
            Host.MouseButton = false;
            Host.Step();
        }

        public static void Wait(float seconds)
        {
            Host.Run(seconds);
        }

        /// <summary>
        /// The active object a NAME stands for; among several, the one with an enabled collider.
        /// </summary>
        public static GameObject Find(string name)
        {
            List<GameObject> found = Candidates(name);
            if (found.Count != 1)
            {
                throw new ArgumentException(found.Count == 0
                    ? "no object " + name
                    : name + " is ambiguous: " + string.Join(", ", found.Select(FullName)));
            }
            return found[0];
        }

        private static List<GameObject> Candidates(string name)
        {
            string[] path = name.Split('/');
            List<GameObject> found = Host.ActiveObjects().Where(go => EndsWith(go, path)).ToList();
            List<GameObject> clickable = found.Where(go => go.GetComponent<Collider2D>() is Collider2D c && c.enabled).ToList();
            return found.Count > 1 && clickable.Count > 0 ? clickable : found;
        }

        private static Vector3 Where(string target)
        {
            string[] xy = target.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                return new Vector3(x, y, 0);
            }
            Vector3 p = Find(target).transform.position;
            return new Vector3(p.x, p.y, 0);
        }

        private static bool EndsWith(GameObject go, string[] path)
        {
            Transform t = go.transform;
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t is null || t.gameObject.name != path[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static string FullName(GameObject go)
        {
            return go.transform.parent is null ? go.name : FullName(go.transform.parent.gameObject) + "/" + go.name;
        }

        private static string ShortName(GameObject go)
        {
            string[] parts = FullName(go).Split('/');
            for (int n = 1; n < parts.Length; n++)
            {
                string name = string.Join("/", parts.Skip(parts.Length - n));
                List<GameObject> found = Candidates(name);
                if (found.Count == 1 && found[0] == go)
                {
                    return name;
                }
            }
            return FullName(go);
        }
    }
}
