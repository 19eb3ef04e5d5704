// Stand-in for the DOTween library: a tween's timeline, with its ease, loops, completion and kill.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal float m_Duration;
		internal bool m_Active = true;
		internal bool m_InSequence;
		private Ease m_Ease;
		private int m_Loops = 1;
		private int m_Loop;
		private float m_Position;
		private Action m_OnComplete;

		public Tween SetEase(Ease ease)
		{
			m_Ease = ease;
			return this;
		}

		public Tween OnComplete(Action action)
		{
			m_OnComplete = action;
			return this;
		}

		/// <summary>loops -1 loops for ever.</summary>
		public Tween SetLoops(int loops, LoopType loopType)
		{
			m_Loops = loops;
			return this;
		}

		/// <summary>False once killed or completed.</summary>
		public bool IsActive()
		{
			return m_Active;
		}

		/// <summary>Stops the tween; complete first jumps it to its end and calls its OnComplete.</summary>
		public void Kill(bool complete)
		{
			if (complete && m_Active)
				Finish();
			m_Active = false;
		}

		internal void Update(float deltaTime)
		{
			m_Position += deltaTime;
			while (m_Position >= m_Duration && m_Duration > 0f && (m_Loops < 0 || m_Loop + 1 < m_Loops))
			{
				Goto(m_Duration);
				m_Position -= m_Duration;
				m_Loop++;
			}
			if (m_Position >= m_Duration && m_Loops >= 0)
				Finish();
			else
				Goto(m_Position);
		}

		private void Finish()
		{
			Goto(m_Duration);
			m_Active = false;
			if (m_OnComplete != null)
				m_OnComplete();
		}

		/// <summary>Sets what the tween drives to where it stands at position seconds into a loop.</summary>
		internal abstract void Goto(float position);

		internal float Eased(float position)
		{
			float t = m_Duration > 0f ? Mathf.Clamp01(position / m_Duration) : 1f;
			switch (m_Ease)
			{
				case Ease.InOutSine: return (1f - MathF.Cos(MathF.PI * t)) / 2f;
				case Ease.OutQuint: return 1f - MathF.Pow(1f - t, 5f);
				default: return t;
			}
		}
	}
}
