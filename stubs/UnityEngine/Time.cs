// Stand-in for Unity's Time (UnityEngine): simulated clocks advanced by StubPlayer, 0.02 s per frame, so runs are deterministic.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, dt, fixedT, real;
        internal static int frames;
        internal static bool inFixed;
        static float scale = 1f;

        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        public static float time { get { return (float)(inFixed ? fixedT : t); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : (float)dt; } }
        /// <summary>
        /// fixedDeltaTime is fixed at 0.02 here and has no setter, unlike Unity's, which can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float unscaledDeltaTime { get { return frames == 0 ? 0f : 0.02f; } }
        public static float realtimeSinceStartup { get { return (float)real; } }

        internal static void Clear()
        {
            t = dt = fixedT = real = 0;
            frames = 0;
            inFixed = false;
            scale = 1f;
        }
    }
}
