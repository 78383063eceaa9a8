// Replacement of DOTween (DG.Tweening): the chained settings of a tween.
namespace DG.Tweening
{
    /// <summary>
    /// Settings that return the tween itself, so that they chain in any order.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Sets the easing curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// Waits this many seconds before starting.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// Plays the tween loops times (-1: endless) in the given way.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>
        /// Tags the tween, for DOTween.Play, Pause, Kill and TweensById.
        /// </summary>
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        /// <summary>
        /// Calls action once, when the tween completes.
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
