// Stand-in for Unity's engine (UnityEngine): Input, Touch, TouchPhase, KeyCode. Not Unity's code; our own small stand-in written from the game's calls. The host sets the input for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseDown;
        internal static Touch[] touchArray = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static Touch[] touches { get { return (Touch[])touchArray.Clone(); } }

        public static int touchCount { get { return touchArray.Length; } }

        // After each frame; the mouse position stays.
        internal static void Clear()
        {
            keys.Clear();
            mouseDown = false;
            touchArray = new Touch[0];
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public enum KeyCode
    {
        Escape,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }
}
