// Stand-in for Unity's Input (UnityEngine): only what Engine.Click injects (mouse button up for one frame).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Ended = 3
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static bool mouseUpPending;
        internal static bool mouseUpThisFrame;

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

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }
}
