// Replacement of DOTween (DG.Tweening): tweens of Transform and SpriteRenderer values.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a Transform's position and scale and a SpriteRenderer's color.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the position to endValue.
        /// </summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => target.position, v => target.position = v, endValue, Vector3.LerpUnclamped);
        }

        /// <summary>
        /// Moves the position's x to endValue.
        /// </summary>
        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.position.x, x => target.position = WithX(target.position, x), endValue, Lerp);
        }

        /// <summary>
        /// Moves the position's y to endValue.
        /// </summary>
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.position.y, y => target.position = WithY(target.position, y), endValue, Lerp);
        }

        /// <summary>
        /// Moves the local position's x to endValue.
        /// </summary>
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.localPosition.x, x => target.localPosition = WithX(target.localPosition, x), endValue, Lerp);
        }

        /// <summary>
        /// Moves the local position's y to endValue.
        /// </summary>
        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.localPosition.y, y => target.localPosition = WithY(target.localPosition, y), endValue, Lerp);
        }

        /// <summary>
        /// Scales to endValue.
        /// </summary>
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => target.localScale, v => target.localScale = v, endValue, Vector3.LerpUnclamped);
        }

        /// <summary>
        /// Scales every axis to endValue.
        /// </summary>
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Scales the x axis to endValue.
        /// </summary>
        public static Tween DOScaleX(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.localScale.x, x => target.localScale = WithX(target.localScale, x), endValue, Lerp);
        }

        /// <summary>
        /// Scales the y axis to endValue.
        /// </summary>
        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, () => target.localScale.y, y => target.localScale = WithY(target.localScale, y), endValue, Lerp);
        }

        /// <summary>
        /// Moves to endValue in numJumps arcs (at least one) of height jumpPower.
        /// </summary>
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            int jumps = Math.Max(1, numJumps);
            return Make(target, duration, () => target.position, v => target.position = v, endValue, (a, b, t) =>
            {
                float u = Math.Clamp(t, 0f, 1f) * jumps;
                u -= (float)Math.Floor(u);
                Vector3 v = Vector3.LerpUnclamped(a, b, t);
                return WithY(v, v.y + 4f * jumpPower * u * (1f - u));
            });
        }

        /// <summary>
        /// Kills the tweens of this target, without completing them (complete is never asked for).
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target);
        }

        /// <summary>
        /// Changes the color to endValue.
        /// </summary>
        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Make(target, duration, () => target.color, c => target.color = c, endValue, (a, b, t) =>
                new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)));
        }

        /// <summary>
        /// Changes the color's alpha to endValue.
        /// </summary>
        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Make(target, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, Lerp);
        }

        /// <summary>
        /// A tween of target's value from get() at its start to endValue, through lerp and set.
        /// </summary>
        internal static Tween Make<T>(UnityEngine.Object target, float duration, Func<T> get, Action<T> set, T endValue, Func<T, T, float, T> lerp)
        {
            T start = default;
            return DOTween.Add(new Tween(target, duration, () => start = get(), t => set(lerp(start, endValue, t)), () => set(endValue)));
        }

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;

        private static Vector3 WithX(Vector3 v, float x) => new Vector3(x, v.y, v.z);

        private static Vector3 WithY(Vector3 v, float y) => new Vector3(v.x, y, v.z);
    }
}
