using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>The game's camera, found on the main camera when nothing set it.</summary>
    public class EDUCam : MonoBehaviour
    {
        static EDUCam instance;
        public static EDUCam Instance =>
            instance != null ? instance : instance = Camera.main.gameObject.GetOrAddComponent<EDUCam>();

        public Camera attachedCamera => GetComponent<Camera>();
        public Vector3 mousePosition => Input.mousePosition;

        void Awake() => instance = this;
    }
}
