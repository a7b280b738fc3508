// Stand-in for the Unity engine: Time, frames of fixed length, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get; internal set; }
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            // This moves on by the simulated frame length. Unity reads the real clock.
            realtimeSinceStartup += frame;
            deltaTime = frame * s_timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
