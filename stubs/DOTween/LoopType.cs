// Stand-in for the DOTween library: how a looping tween starts its next loop.
namespace DG.Tweening
{
	public enum LoopType
	{
		/// <summary>Each loop starts again from the beginning.</summary>
		Restart,
	}
}
