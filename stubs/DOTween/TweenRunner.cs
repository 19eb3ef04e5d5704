// Stand-in for the DOTween library: the hidden behaviour that ticks the live tweens each frame.
using UnityEngine;

namespace DG.Tweening
{
	internal class TweenRunner : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}
