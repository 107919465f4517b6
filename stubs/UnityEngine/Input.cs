// Stand-in for UnityEngine.Input (Unity is not on this machine): the host sets the mouse, the
// touches and the keys pressed this frame from typed commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static bool touchSupported;
        public static bool mousePresent = true;
        public static readonly bool[] mouseButton = new bool[3];
        public static readonly bool[] mouseButtonDown = new bool[3];
        public static readonly bool[] mouseButtonUp = new bool[3];
        public static readonly List<Touch> touches = new List<Touch>();
        /// <summary>
        /// The host fills this set, and unlike Unity nothing in this class clears it after a frame,
        /// so GetKeyDown stays true until the key is removed.
        /// </summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButton[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtonDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseButtonUp[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }
}
