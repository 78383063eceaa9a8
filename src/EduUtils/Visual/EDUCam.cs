using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// The scene's camera, reachable from anywhere through Instance.
    /// </summary>
    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance { get; private set; }

        /// <summary>
        /// The Camera on this object.
        /// </summary>
        public Camera attachedCamera { get; private set; }

        private void Awake()
        {
            Instance = this;
            attachedCamera = GetComponent<Camera>();
        }
    }
}
