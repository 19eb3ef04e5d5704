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
		private bool m_Forever;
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

		/// <summary>loops -1 loops for ever (the game sets no other count).</summary>
		public Tween SetLoops(int loops, LoopType loopType)
		{
			m_Forever = loops < 0;
			return this;
		}

		/// <summary>False once killed or completed.</summary>
		public bool IsActive()
		{
			return m_Active;
		}

		/// <summary>Stops the tween where it stands (the game never asks to complete it first).</summary>
		public void Kill(bool complete)
		{
			m_Active = false;
		}

		/// <summary>A looping tween ends each loop at its end and starts the next; any other ends once and calls its OnComplete.</summary>
		internal void Update(float deltaTime)
		{
			m_Position += deltaTime;
			while (m_Forever && m_Duration > 0f && m_Position >= m_Duration)
			{
				Goto(m_Duration);
				m_Position -= m_Duration;
			}
			if (m_Position < m_Duration || m_Forever)
			{
				Goto(m_Position);
				return;
			}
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
			return m_Ease == Ease.InOutSine ? (1f - MathF.Cos(MathF.PI * t)) / 2f : 1f - MathF.Pow(1f - t, 5f);
		}
	}
}
