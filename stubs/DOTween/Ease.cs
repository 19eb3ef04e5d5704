// Stand-in for the DOTween library: the ease curves the game names.
namespace DG.Tweening
{
	public enum Ease
	{
		InOutSine,
		OutQuint,
	}
}
