// Stand-in for the Unity engine's Time: a fixed step of 1/60 s a frame, so runs do not depend on the machine's speed.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		static float _timeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = FrameStep;
		public static float fixedTime { get { return time; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }
		static float levelLoadTime;

		static double exactTime, exactUnscaled;

		/// <summary>Half a frame: waits and delays end in the frame nearest to their time.</summary>
		internal const float Tolerance = FrameStep / 2f;

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameStep * _timeScale;
			exactTime += (double)FrameStep * _timeScale;
			exactUnscaled += FrameStep;
			time = (float)exactTime;
			unscaledTime = (float)exactUnscaled;
		}
		internal static void LevelLoaded() { levelLoadTime = time; }
		internal static void Reset()
		{
			time = 0f; deltaTime = 0f; unscaledTime = 0f; exactTime = 0; exactUnscaled = 0; frameCount = 0; _timeScale = 1f;
			fixedDeltaTime = FrameStep; levelLoadTime = 0f;
		}
	}
}
