/*
 * Metadata name record that pairs a KVMetaNameType with a name marshalled as a pointer to an ANSI
 * C string.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct KVMetaNameRec_string
	{
		internal KVMetaNameType type;
		[MarshalAs(UnmanagedType.LPStr)]
		internal System.String sname;
	}
}
