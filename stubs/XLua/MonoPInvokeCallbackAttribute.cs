// Stand-in for the xLua runtime: marks a C# function that native Lua calls back (only a marker here).
using System;

namespace XLua
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
