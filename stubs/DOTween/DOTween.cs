// Replacement of DOTween (DG.Tweening): the list of live tweens, ticked by a hidden object's Update.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Makes tweens of plain values and controls tweens by id.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;

        static DOTween()
        {
            Host.SceneCleared += Clear;
        }

        /// <summary>
        /// Tweens a float from the getter's value at start to endValue through the setter.
        /// </summary>
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Make(null, duration, () => getter(), v => setter(v), endValue, ShortcutExtensions.Lerp);
        }

        /// <summary>
        /// Resumes the tweens with this id.
        /// </summary>
        public static void Play(object id)
        {
            foreach (Tween t in TweensById(id))
            {
                t.playing = true;
            }
        }

        /// <summary>
        /// Pauses the tweens with this id.
        /// </summary>
        public static void Pause(object id)
        {
            foreach (Tween t in TweensById(id))
            {
                t.playing = false;
            }
        }

        /// <summary>
        /// Kills the tweens with this id, without completing them.
        /// </summary>
        public static void Kill(object id)
        {
            foreach (Tween t in TweensById(id))
            {
                t.Kill();
            }
        }

        /// <summary>
        /// The live tweens with this id, oldest first.
        /// </summary>
        public static List<Tween> TweensById(object id)
        {
            return tweens.FindAll(t => !t.killed && Equals(t.id, id));
        }

        /// <summary>
        /// Kills the live tweens of a target; returns how many.
        /// </summary>
        internal static int KillTarget(UnityEngine.Object target)
        {
            List<Tween> found = tweens.FindAll(t => !t.killed && t.IsTargetOf(target));
            foreach (Tween t in found)
            {
                t.Kill();
            }
            return found.Count;
        }

        /// <summary>
        /// Registers a new tween and makes sure a runner will advance it.
        /// </summary>
        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            }
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Advances every live tween by dt seconds.
        /// </summary>
        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Step(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }

        private static void Clear()
        {
            foreach (Tween t in tweens)
            {
                t.killed = true;
            }
            tweens.Clear();
            runner = null;
        }
    }

    /// <summary>
    /// The hidden component whose Update advances the tweens, one step a frame.
    /// </summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }
    }
}
