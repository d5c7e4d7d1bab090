// Stand-in for Unity's UnityEngine.Input (the engine is not available here).
// The host sets the state (SetMouse, PressKey) and calls EndFrame() after each EngineLoop.Tick, so an
// "Up" or a key "Down" is seen during exactly one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 s_MousePosition;
        static bool s_MouseHeld;
        static bool s_MouseUp;
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        // Host side: the (left) mouse / finger at a position, pressed or not.
        public static void SetMouse(Vector3 position, bool down)
        {
            s_MousePosition = position;
            if (!down && s_MouseHeld)
            {
                s_MouseUp = true;
            }
            s_MouseHeld = down;
        }

        // Host side: the key is pressed during the next frame.
        public static void PressKey(KeyCode key)
        {
            s_KeysDown.Add(key);
        }

        // Host side: call after each frame.
        public static void EndFrame()
        {
            s_MouseUp = false;
            s_KeysDown.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
