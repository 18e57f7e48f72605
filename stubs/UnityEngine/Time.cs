// Stand-in for Unity's Time: simulated time that EngineHost.RunFrame advances by a step of 1/60 s.
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }
        // Unscaled simulated seconds since the engine was reset.
        public static float realtimeSinceStartup { get; internal set; }

        public static int frameCount { get; internal set; }

        internal static void Reset(float step)
        {
            time = 0f; deltaTime = 0f; realtimeSinceStartup = 0f; frameCount = 0;
            _timeScale = 1f; fixedDeltaTime = step;
        }
    }
}
