using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Travel time at a steady speed: time seconds for each distance units.
    /// </summary>
    public class TimeCalculator
    {
        private readonly float distance;
        private readonly float time;

        public TimeCalculator(float distance, float time)
        {
            this.distance = distance;
            this.time = time;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) / distance * time;
        }
    }
}
