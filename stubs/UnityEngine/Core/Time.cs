// Stand-in for UnityEngine (Unity 4 API): Time — not the real engine; Engine.Step advances it one fixed step per frame.
namespace UnityEngine
{
	/// <summary>
	/// Advance moves the clock one frame per call; realtimeSinceStartup sums those steps, unlike
	/// Unity's wall clock.
	/// </summary>
	public static class Time
	{
		static float s_Delta, s_Time, s_Real, s_Scale = 1f;
		internal static bool s_InFixed;
		static int s_Frame;

		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
		public static float time { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static int frameCount { get { return s_Frame; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return s_Scale; } set { s_Scale = value < 0f ? 0f : value; } }

		internal static void Advance(float frame)
		{
			s_Frame++;
			s_Delta = frame * s_Scale;
			s_Time += s_Delta;
			s_Real += frame;
		}
		internal static void Reset()
		{
			s_Delta = s_Time = s_Real = 0f; s_Scale = 1f; s_Frame = 0; s_InFixed = false; fixedDeltaTime = 0.02f;
		}
	}
}
