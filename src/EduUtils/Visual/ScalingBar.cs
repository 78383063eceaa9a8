using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// A bar whose width shows a percentage.
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        private float current;

        /// <summary>
        /// 0 to 100; the bar's x scale is precentage / 100.
        /// </summary>
        public float precentage
        {
            get { return current; }
            set
            {
                current = value;
                Vector3 scale = transform.localScale;
                scale.x = value / 100;
                transform.localScale = scale;
            }
        }
    }
}
