// Stand-in for UnityEngine.Time (engine stand-in, see README): simulated time. Only Engine.Step moves it,
// by one fixed frame of 1/60 s, scaled by timeScale for time and deltaTime.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            ++frameCount;
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }
    }
}
