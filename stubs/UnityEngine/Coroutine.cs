// Stand-in for the Unity engine: a running coroutine; what it yields decides when it resumes.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		readonly IEnumerator m_Routine;
		internal int m_Frame = -1;
		internal bool m_Done;
		object m_Wait;
		Coroutine m_Parent;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}

		/// <summary>A coroutine waits until it ends, an AsyncOperation until it is done; anything else waits a frame.</summary>
		internal bool Ready
		{
			get
			{
				Coroutine c = m_Wait as Coroutine;
				AsyncOperation op = m_Wait as AsyncOperation;
				return c != null ? c.m_Done : op == null || op.isDone;
			}
		}

		/// <summary>Runs to the next yield; a yielded IEnumerator runs as a nested coroutine, and an ended one resumes its waiter.</summary>
		internal void Step()
		{
			m_Frame = Time.frameCount;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (m_Done)
				return;
			if (!more)
			{
				Stop();
				if (m_Parent != null && !m_Parent.m_Done && m_Parent.m_Wait == this && m_Parent.m_Frame != Time.frameCount)
					m_Parent.Step();
				return;
			}
			m_Wait = m_Routine.Current;
			IEnumerator nested = m_Wait as IEnumerator;
			if (nested != null)
				m_Wait = m_Owner.StartCoroutine(nested);
			Coroutine child = m_Wait as Coroutine;
			if (child != null)
				child.m_Parent = this;
		}

		internal void Stop()
		{
			m_Done = true;
			EngineLoop.s_Coroutines.Remove(this);
		}
	}
}
