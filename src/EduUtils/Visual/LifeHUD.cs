using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows the lives left: one child per life.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        /// <summary>
        /// Hides the last shown life and returns how many are left (never below 0).
        /// </summary>
        public int decreaseLifes()
        {
            int lifes = 0;
            GameObject last = null;
            foreach (Transform life in transform)
            {
                if (life.gameObject.activeSelf)
                {
                    lifes++;
                    last = life.gameObject;
                }
            }
            if (last == null)
            {
                return 0;
            }
            last.SetActive(false);
            return lifes - 1;
        }
    }
}
