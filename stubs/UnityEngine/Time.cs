// Stand-in for UnityEngine.Time: game time that moves only with the engine's frames
// (1/60 s a frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return Engine.FrameTime * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float realtimeSinceStartup
        {
            // This counts fixed frames, unlike Unity's real clock time, so it stays put between
            // frames.
            get { return unscaledTime; }
        }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
        }
    }
}
