using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its children at a time: the direct children of its transform, in order.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        /// <summary>
        /// Index of the shown child; a scene may set it before the game starts.
        /// </summary>
        public ushort currentChildIndex;

        /// <summary>
        /// The direct children, in order.
        /// </summary>
        public GameObject[] children
        {
            get
            {
                GameObject[] result = new GameObject[transform.childCount];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = transform.GetChild(i).gameObject;
                }
                return result;
            }
        }

        /// <summary>
        /// Index of the shown child; setting it shows that child.
        /// </summary>
        public ushort CurrentChildIndex
        {
            get { return currentChildIndex; }
            set { setCurrentChildIndex(value); }
        }

        public GameObject CurrentChild
        {
            get { return transform.GetChild(currentChildIndex).gameObject; }
        }

        private void Awake()
        {
            setCurrentChildIndex(currentChildIndex);
        }

        /// <summary>
        /// Shows child index and hides every other child.
        /// </summary>
        public void setCurrentChildIndex(int index)
        {
            currentChildIndex = (ushort)index;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i == index);
            }
        }
    }
}
