using System;
using System.Runtime.InteropServices;

namespace Tekla.Structural.Common
{
	/// <summary>
	/// Registers objects in, and revokes them from, the running object table.
	/// </summary>
	public static class RunningObjectTable
	{
		/// <summary>
		/// Flag values for RegisterActiveObject: 0 is ACTIVEOBJECT_STRONG and 1 is
		/// ACTIVEOBJECT_WEAK.
		/// </summary>
		const int STRONG = 0;
		const int WEAK   = 1;

		/// <summary>
		/// Registers a CLR object using its registered COM object's GUID.
		/// </summary>
		public static int Register(object unknown, bool strong)
		{
			return Register(unknown, unknown.GetType(), strong);
		}

		public static int Register(object unknown, Type type, bool strong)
		{
			// The CLSID comes from the runtime type, so a subclass registers under its own GUID.
			var clsid = type.GUID;
			int handle;

			OleAutNativeMethods.RegisterActiveObject(unknown, ref clsid, strong ? STRONG : WEAK, out handle);
			return handle;
		}

		public static void Release(int handle)
		{
			OleAutNativeMethods.RevokeActiveObject(handle, IntPtr.Zero);
		}

		static class OleAutNativeMethods
		{
			const string OleAut = "OleAut32.dll";

			/// <summary>
			/// PreserveSig = false turns a failing HRESULT into an exception, so no handle is
			/// returned on failure.
			/// </summary>
			[DllImport(OleAut, PreserveSig = false)]
			public static extern void RegisterActiveObject([MarshalAs(UnmanagedType.IUnknown)] object iunknown, ref Guid clsid, int flags, out int handle);

			[DllImport(OleAut, PreserveSig = false)]
			public static extern void RevokeActiveObject(int handle, IntPtr reserved);
		}
	}
}
