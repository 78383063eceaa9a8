using UnityEngine;

namespace EduUtils.Visual
{
    public static class VisualExtensions
    {
        /// <summary>
        /// Turns the object about z so that its x axis points at target.
        /// </summary>
        public static void LookAt2D(this Transform transform, Vector3 target)
        {
            Vector3 direction = target - transform.position;
            transform.eulerAngles = new Vector3(0, 0, System.MathF.Atan2(direction.y, direction.x) * 180 / System.MathF.PI);
        }

        public static void LookAt2D(this Transform transform, Transform target)
        {
            transform.LookAt2D(target.position);
        }

        /// <summary>
        /// The object's T, added first if it has none.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
