using UnityEngine;

namespace EduUtils.Characters
{
    /// <summary>
    /// Moves its object up and down between minY and maxY, at speed units per second.
    /// </summary>
    public class ArrowKeyMover : MonoBehaviour
    {
        public float speed;
        public float minY;
        public float maxY;
        public bool canMove = true;

        /// <summary>
        /// One frame's step up.
        /// </summary>
        public void moveUp()
        {
            move(speed * Time.deltaTime);
        }

        /// <summary>
        /// One frame's step down.
        /// </summary>
        public void moveDown()
        {
            move(-speed * Time.deltaTime);
        }

        private void move(float step)
        {
            if (!canMove)
            {
                return;
            }
            Vector3 position = transform.position;
            position.y = System.Math.Clamp(position.y + step, minY, maxY);
            transform.position = position;
        }
    }
}
