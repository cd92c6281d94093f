// Stand-in for Unity's Input (UnityEngine): only what Engine.Click injects (mouse button up for one frame).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static bool mouseUpPending;
        internal static bool mouseUpThisFrame;

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            return new Touch();
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUpThisFrame;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }
}
