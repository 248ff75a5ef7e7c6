// Stand-in for the Unity engine: Time, the frame clock that EngineLoop advances.
namespace UnityEngine
{
    public static class Time
    {
        private static float _deltaTime;
        private static bool _inFixedStep;

        /// <summary>
        /// Inside a fixed step this still gives the frame's accumulated time, unlike Unity, where
        /// Time.time read from FixedUpdate returns fixedTime.
        /// </summary>
        public static float time { get; private set; }

        public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;

        public static float unscaledTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float fixedTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            _deltaTime = dt * timeScale;
            time += _deltaTime;
        }

        internal static void BeginFixedStep()
        {
            _inFixedStep = true;
            fixedTime += fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            _inFixedStep = false;
        }

        internal static void Reset()
        {
            time = 0f;
            unscaledTime = 0f;
            _deltaTime = 0f;
            fixedTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            _inFixedStep = false;
        }
    }
}
