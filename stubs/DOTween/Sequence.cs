// Stand-in for the DOTween library: tweens played one after another on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
	public class Sequence : Tween
	{
		private List<float> m_Starts = new List<float>();
		private List<Tween> m_Tweens = new List<Tween>();

		/// <summary>Plays tween after everything already in the sequence.</summary>
		public Sequence Append(Tween tween)
		{
			tween.m_InSequence = true;
			m_Starts.Add(m_Duration);
			m_Tweens.Add(tween);
			m_Duration += tween.m_Duration;
			return this;
		}

		/// <summary>Waits interval seconds before everything already in the sequence.</summary>
		public Sequence PrependInterval(float interval)
		{
			for (int i = 0; i < m_Starts.Count; i++)
				m_Starts[i] += interval;
			m_Duration += interval;
			return this;
		}

		internal override void Goto(float position)
		{
			for (int i = 0; i < m_Tweens.Count && m_Starts[i] <= position; i++)
				m_Tweens[i].Goto(System.Math.Min(position - m_Starts[i], m_Tweens[i].m_Duration));
		}
	}
}
