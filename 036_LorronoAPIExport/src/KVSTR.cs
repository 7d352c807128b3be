using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
	// This structure is used internally by the wrapper and need not 
	// be exposed to the end user.
	[StructLayout(LayoutKind.Sequential)]
	internal struct KVSTR
	{
		internal System.IntPtr pcString;
		/// <summary>
		/// Byte length of the buffer at pcString, held apart from the pointer.
		/// </summary>
		internal Int32 cbString;
	}
}
