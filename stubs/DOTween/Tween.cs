// Replacement of DOTween (DG.Tweening): the tween itself, its callback, eases and loop types.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Called when a tween completes.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// The easing curves the games use; OutQuad is the default.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InBack,
        OutBack,
        InOutBack,
        OutBounce
    }

    /// <summary>
    /// How a looping tween repeats.
    /// </summary>
    public enum LoopType
    {
        /// <summary>Forward, then backward, and so on.</summary>
        Yoyo
    }

    /// <summary>
    /// A running animation of one value, advanced by <see cref="DOTween"/> on each frame.
    /// </summary>
    public class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal object id;
        internal TweenCallback onComplete;
        internal bool playing = true;
        internal bool killed;

        private readonly UnityEngine.Object target;
        private readonly bool hasTarget;
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;
        private readonly Action applyEnd;
        private double elapsed;
        private bool started;
        private bool completed;

        /// <summary>
        /// Slack for the float sums of frame times, so that n frames of dt count as n * dt.
        /// </summary>
        private const double Slack = 1e-5;

        /// <summary>
        /// A tween of the given target (null for none) lasting duration seconds: begin records the
        /// start value, apply sets the value at an eased position (0 the start, 1 the end), applyEnd
        /// sets the end value itself.
        /// </summary>
        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply, Action applyEnd)
        {
            this.target = target;
            hasTarget = target is not null;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            this.applyEnd = applyEnd;
        }

        internal bool IsTargetGone => hasTarget && target == null;

        internal bool IsTargetOf(UnityEngine.Object o) => hasTarget && ReferenceEquals(target, o);

        /// <summary>
        /// Stops the tween, without completing it.
        /// </summary>
        public void Kill()
        {
            killed = true;
        }

        /// <summary>
        /// The elapsed part of the tween's loops, 0 to 1, delay excluded.
        /// </summary>
        public float ElapsedPercentage(bool includeLoops = true)
        {
            if (completed)
            {
                return 1f;
            }
            if (duration <= 0f)
            {
                return 0f;
            }
            return Math.Clamp((float)Math.Max(0.0, elapsed - delay) / (duration * loops), 0f, 1f);
        }

        /// <summary>
        /// Advances by dt seconds; a tween that is over is marked killed.
        /// </summary>
        internal void Step(float dt)
        {
            if (killed)
            {
                return;
            }
            if (IsTargetGone)
            {
                killed = true;
                return;
            }
            if (!playing)
            {
                return;
            }
            elapsed += dt;
            if (elapsed + Slack < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            if (loops > 0 && elapsed + Slack >= delay + duration * loops)
            {
                killed = true;
                completed = true;
                applyEnd();
                try
                {
                    onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                return;
            }
            if (duration > 0f)
            {
                float position = (float)Math.Max(0.0, elapsed - delay) / duration;
                int cycle = (int)Math.Floor(position);
                float t = position - cycle;
                apply(Evaluate(ease, loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1f - t : t));
            }
        }

        /// <summary>
        /// The eased position of t (0 to 1) along the given curve.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// Reads the value a tween drives.
    /// </summary>
    public delegate T DOGetter<T>();

    /// <summary>
    /// Writes the value a tween drives.
    /// </summary>
    public delegate void DOSetter<T>(T value);
}
