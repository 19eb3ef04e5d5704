using System;
using UnityEngine;

public static class GameContext
{
	/// <summary>
	/// The GameObject that GameMain lives on.
	/// </summary>
	public static GameObject root;

	public static bool Is64Bit()
	{
		return IntPtr.Size == 8;
	}
}
