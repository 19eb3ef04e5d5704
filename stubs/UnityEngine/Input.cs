// Stand-in for the Unity engine: input as plain state that the host or a test sets; Down/Up hold for the frame after a change.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_LastKeys = new HashSet<KeyCode>();
		static readonly bool[] s_Buttons = new bool[3];
		static readonly bool[] s_LastButtons = new bool[3];
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Touch[] s_Touches = new Touch[0];

		/// <summary>
		/// Settable here so a host or test can place the pointer; in Unity, mousePosition is
		/// read-only.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		public static bool multiTouchEnabled { get; set; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				s_Keys.Add(key);
			else
				s_Keys.Remove(key);
		}

		public static void SetMouseButton(int button, bool down) { s_Buttons[button] = down; }

		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

		public static void SetTouches(params Touch[] touches) { s_Touches = touches; }

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_LastKeys.Contains(key); }

		public static bool GetMouseButton(int button) { return s_Buttons[button]; }

		public static bool GetMouseButtonUp(int button) { return !s_Buttons[button] && s_LastButtons[button]; }

		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static int touchCount { get { return s_Touches.Length; } }

		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		internal static void EndFrame()
		{
			s_LastKeys.Clear();
			s_LastKeys.UnionWith(s_Keys);
			s_Buttons.CopyTo(s_LastButtons, 0);
		}

		internal static void Reset()
		{
			s_Keys.Clear();
			s_LastKeys.Clear();
			System.Array.Clear(s_Buttons);
			System.Array.Clear(s_LastButtons);
			s_Axes.Clear();
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
			multiTouchEnabled = false;
		}
	}
}
