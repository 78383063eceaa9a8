using UnityEngine;

namespace EduUtils.Events
{
    public delegate void ColliderEventHandler(ColliderEventSystem eventTarget, Collider2D other);

    /// <summary>
    /// Raises TriggerEntered and ColliderEntered with the other collider when a 2D contact begins.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public event ColliderEventHandler TriggerEntered;
        public event ColliderEventHandler ColliderEntered;

        private void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEntered?.Invoke(this, other);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            ColliderEntered?.Invoke(this, collision.collider);
        }
    }
}
