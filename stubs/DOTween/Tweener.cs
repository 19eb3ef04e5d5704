// Stand-in for the DOTween library: a tween of one value from where it stands when the tween starts.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		private Func<Vector3> m_Getter;
		private Action<Vector3> m_Setter;
		private Vector3 m_To;
		private Vector3 m_From;
		private bool m_Started;

		internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
		{
			m_Getter = getter;
			m_Setter = setter;
			m_To = to;
			m_Duration = duration;
		}

		internal override void Goto(float position)
		{
			if (!m_Started)
			{
				m_From = m_Getter();
				m_Started = true;
			}
			m_Setter(Vector3.Lerp(m_From, m_To, Eased(position)));
		}
	}
}
