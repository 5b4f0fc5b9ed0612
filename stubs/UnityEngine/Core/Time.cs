// Stand-in for Unity's Time: the simulated clock advanced by EngineLoop.
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that timers on the simulated clock fire on the expected frame.
        private static double s_Time, s_UnscaledTime, s_Realtime, s_FixedTime;
        private static float s_DeltaTime, s_UnscaledDeltaTime;
        private static int s_FrameCount;
        internal static bool s_InFixedStep;

        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float time => (float)Exact;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => s_FrameCount;

        // Time.time in double; timers compare against it with a small tolerance.
        internal static double Exact => s_InFixedStep ? s_FixedTime : s_Time;
        internal static double ExactRealtime => s_Realtime;
        internal static bool Reached(double due, double now) => now >= due - 1e-6;

        internal static void BeginFrame(float unscaledDelta)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaledDelta;
            s_DeltaTime = unscaledDelta * timeScale;
            s_Time += (double)unscaledDelta * timeScale;
            s_UnscaledTime += unscaledDelta;
            s_Realtime += unscaledDelta;
        }

        internal static void AdvanceFixed() => s_FixedTime += fixedDeltaTime;

        internal static void ResetClock()
        {
            s_Time = s_UnscaledTime = s_Realtime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
