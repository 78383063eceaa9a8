using UnityEngine;

namespace EduUtils.GameUtil
{
    public static class Geom
    {
        /// <summary>
        /// The same angle in 0..360 (360 excluded).
        /// </summary>
        public static float normalRotation(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        /// <summary>
        /// Pushes body with force in the direction from from to to.
        /// </summary>
        public static void launchObj(Rigidbody2D body, Vector3 from, Vector3 to, float force)
        {
            body.AddForce(((Vector2)(to - from)).normalized * force);
        }
    }
}
