using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Runs work on a worker thread, and hands actions back to the main thread, where Update runs them.
/// </summary>
public class Loom : SingletonMonoBehaviour<Loom>
{
	private static List<Action> m_Queue = new List<Action>();

	/// <summary>
	/// Called from the main thread, so the behaviour that drains the queue is made there.
	/// </summary>
	public static void RunAsync(Action action)
	{
		_ = Instance;
		ThreadPool.QueueUserWorkItem(_ => action());
	}

	/// <summary>
	/// Called from work that RunAsync started, so the Loom is up.
	/// </summary>
	public static void QueueOnMainThread(Action action)
	{
		lock (m_Queue)
			m_Queue.Add(action);
	}

	protected override void Awake()
	{
		base.Awake();
		// Actions queued for an earlier (destroyed) Loom are dropped.
		lock (m_Queue)
			m_Queue.Clear();
	}

	void Update()
	{
		Action[] actions;
		lock (m_Queue)
		{
			actions = m_Queue.ToArray();
			m_Queue.Clear();
		}
		foreach (Action action in actions)
			action();
	}
}
