// Stand-in for the Unity engine: a background operation a coroutine can wait on.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>The operation's work, if any, runs at the start of the next frame; then it is done.</summary>
		internal AsyncOperation(Action work = null)
		{
			EngineLoop.s_NextFrame.Add(() =>
			{
				if (work != null)
					work();
				isDone = true;
			});
		}

		public bool isDone { get; private set; }

		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
