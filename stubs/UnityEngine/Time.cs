// Stand-in for the Unity engine: frame time advances a fixed step a frame; realtimeSinceStartup is the real clock.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();

		public static float deltaTime { get { return 0.02f; } }

		public static float time { get; private set; }

		internal static int frameCount { get; private set; }

		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

		internal static void Step()
		{
			frameCount++;
			time = frameCount * deltaTime;
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = 0f;
		}
	}
}
