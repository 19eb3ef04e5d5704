/*
 * Declares the native entry points of the Docking library, all using the C calling convention.
 * CreateDocking registers a ResponseFunc callback and returns a context handle, Request sends an
 * ID and three strings through that handle, and DestroyDocking releases it.
 */
using System;
using System.Runtime.InteropServices;

namespace DockingModule
{
	public class DockingPlugin
	{
		
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void ResponseFunc( Int32 nRespID, Int32 retCode, Int32 nReqID, Int32 nResponseType, IntPtr szInfo, UInt32 len, string szInfo2 );
		
		private const string PluginPath = "Docking";

		[DllImport (PluginPath, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr CreateDocking(ResponseFunc callback, string szInfo);

		[DllImport (PluginPath, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Request(IntPtr pContext, Int32 reqID, string szInfo1, string szInfo2, string szInfo3);
				
		[DllImport (PluginPath, CallingConvention = CallingConvention.Cdecl)]
		public static extern void DestroyDocking(IntPtr pContext);
	}

}
