// Stand-in for the DOTween library: makes tweens and keeps the live ones, which its hidden runner ticks every frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		private static List<Tween> s_Tweens = new List<Tween>();
		private static TweenRunner s_Runner;

		static DOTween()
		{
			EngineLoop.Resetting += () => s_Tweens.Clear();
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		/// <summary>Scales target evenly to endValue over duration seconds.</summary>
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return Add(new Tweener(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration));
		}

		private static T Add<T>(T tween) where T : Tween
		{
			if (s_Runner == null)
			{
				s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			}
			s_Tweens.Add(tween);
			return tween;
		}

		/// <summary>Advances every live tween that no sequence holds, and drops the finished ones.</summary>
		internal static void Update(float deltaTime)
		{
			foreach (Tween tween in s_Tweens.ToArray())
				if (tween.m_Active && !tween.m_InSequence)
					tween.Update(deltaTime);
			s_Tweens.RemoveAll(t => !t.m_Active || t.m_InSequence);
		}
	}
}
