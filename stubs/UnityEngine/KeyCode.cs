// Stand-in for the Unity engine: the keys the scripts read.
namespace UnityEngine
{
	public enum KeyCode
	{
		A = 97,
		C = 99,
		D = 100,
		E = 101,
		Q = 113,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304
	}
}
