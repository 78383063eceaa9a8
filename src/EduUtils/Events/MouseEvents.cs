using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// What the mouse did; the games name the same two events under several names.
    /// </summary>
    public enum MouseEventType
    {
        /// <summary>
        /// The object was pressed.
        /// </summary>
        MOUSE_DOWN,

        /// <summary>
        /// The object was pressed and released over it.
        /// </summary>
        MOUSE_CLICK,

        MouseDown = MOUSE_DOWN,
        CLICK = MOUSE_CLICK,
        CLICKED = MOUSE_CLICK,
        SELECT = MOUSE_CLICK
    }

    public delegate void MouseEventHandler<T>(T target, MouseEventType type);

    /// <summary>
    /// Raises MouseEvent with the T of its object when the object is pressed or clicked.
    /// </summary>
    public class GenericMouseEvent<T> : MonoBehaviour where T : Object
    {
        public event MouseEventHandler<T> MouseEvent;

        /// <summary>
        /// What the handlers get as target: the T component of this object.
        /// </summary>
        protected virtual T target
        {
            get { return GetComponent<T>(); }
        }

        private void OnMouseDown()
        {
            MouseEvent?.Invoke(target, MouseEventType.MOUSE_DOWN);
        }

        private void OnMouseUpAsButton()
        {
            MouseEvent?.Invoke(target, MouseEventType.MOUSE_CLICK);
        }
    }

    /// <summary>
    /// Mouse events with its own game object as target.
    /// </summary>
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        protected override GameObject target
        {
            get { return gameObject; }
        }
    }

    /// <summary>
    /// Mouse events with the ObjectSequence of its object as target.
    /// </summary>
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }
}
