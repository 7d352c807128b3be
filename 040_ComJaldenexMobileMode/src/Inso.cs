/*
 * Identifies a file's type through a native library. On each call it loads SCCFI.DLL, resolves its
 * FIInit and FIIdFile exports, and wraps them as managed delegates. It then calls FIInit before
 * FIIdFile and returns the type value that FIIdFile writes to its out parameter.
 */
using System;
using System.Runtime.InteropServices;
namespace Com.Jaldenex.MobileMode
{
	public  class Inso
	{
		[DllImport("kernel32.dll")]
		static extern IntPtr LoadLibrary(string dllname);

		[DllImport("kernel32.dll")]
		static extern IntPtr GetProcAddress(IntPtr hModule, string procname);

		delegate int MyFIInit();

		delegate int MyFIIdFile(
			int openType,
			[MarshalAs(UnmanagedType.LPWStr)] string file,
			int offset,
			out int fileType);

		public static int FIIdFile(string file)
		{
			IntPtr hInsoCccDll = LoadLibrary("SCCFI.DLL");
			IntPtr hInit = GetProcAddress(hInsoCccDll, "FIInit");
			IntPtr hFIIdFile = GetProcAddress(hInsoCccDll, "FIIdFile");

			MyFIInit dFIInit = (MyFIInit)Marshal.GetDelegateForFunctionPointer(hInit, typeof(MyFIInit));
			MyFIIdFile dFIIdFile = (MyFIIdFile)Marshal.GetDelegateForFunctionPointer(hFIIdFile, typeof(MyFIIdFile));

			// FIInit is called before FIIdFile on every call, and its return value is not checked.
			dFIInit();
			int type;
			// The open type 4 and offset 0 are passed as fixed values, and the caller gets only
			// the out parameter.
			dFIIdFile(4, file, 0, out type);
			return type;
		}
	}
}
