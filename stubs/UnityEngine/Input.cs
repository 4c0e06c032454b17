// Stand-in for the Unity engine (UnityEngine): input state that tests set (no devices).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition { get; set; }
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        /// <summary>
        /// Entries stay until a test clears them, while Unity reports a button release for one
        /// frame only.
        /// </summary>
        public static readonly HashSet<int> mouseButtonsReleased = new HashSet<int>();
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetMouseButtonUp(int button) => mouseButtonsReleased.Contains(button);
    }
}
