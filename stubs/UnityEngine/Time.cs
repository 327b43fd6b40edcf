// Stand-in for UnityEngine.Time: a fixed frame time of 1/50 s (1 / captureFramerate when that is set), scaled by
// timeScale.
namespace UnityEngine {
	public static class Time {
		internal const float frameTime = 0.02f;
		static float m_DeltaTime, m_Time, m_Unscaled;
		internal static float fixedAccumulator;
		internal static bool inFixedStep;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : m_DeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return m_Time; } }
		public static float realtimeSinceStartup { get { return m_Unscaled; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static int captureFramerate { get; set; }

		internal static void BeginFrame() {
			frameCount++;
			m_DeltaTime = (captureFramerate > 0 ? 1f / captureFramerate : frameTime) * timeScale;
			m_Time += m_DeltaTime;
			// Advances by a fixed 0.02 s per frame in this stub, unlike Unity's wall-clock time,
			// and ignores captureFramerate.
			m_Unscaled += frameTime;
		}

		internal static void Reset() {
			m_DeltaTime = m_Time = m_Unscaled = fixedAccumulator = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
			captureFramerate = 0;
		}
	}
}
