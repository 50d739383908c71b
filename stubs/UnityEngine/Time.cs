// Stand-in for UnityEngine.Time. Time is simulated: EngineLoop.Step advances it by a fixed
// 1/60 s (scaled by timeScale), so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
