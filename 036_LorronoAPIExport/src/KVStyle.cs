/*
 * Style record that holds the name, start markup and end markup as KVSTR pointer and length pairs,
 * plus 32-bit flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct KVStyle
	{
		internal Lorrono.API.Export.KVSTR StyleName;
		internal Lorrono.API.Export.KVSTR MarkupStart;
		internal Lorrono.API.Export.KVSTR MarkupEnd;
		internal System.UInt32 dwFlags;
	}
}
