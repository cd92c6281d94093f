// Stand-in for Unity's Time (UnityEngine): simulated clock, 1/60 s per frame, advanced by Engine.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal static double now;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime
        {
            get { return FrameSeconds * timeScale; }
        }

        public static int frameCount { get; internal set; }
    }
}
