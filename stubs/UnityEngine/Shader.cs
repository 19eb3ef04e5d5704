// Stand-in for the Unity engine: a shader asset by name; the global shader values live in a table.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		internal static readonly Dictionary<string, Vector4> s_Globals = new Dictionary<string, Vector4>();

		internal Shader(string name) { m_Name = name; }

		public static void SetGlobalVector(string name, Vector4 value) { s_Globals[name] = value; }

		public static Vector4 GetGlobalVector(string name)
		{
			Vector4 v;
			s_Globals.TryGetValue(name, out v);
			return v;
		}
	}
}
