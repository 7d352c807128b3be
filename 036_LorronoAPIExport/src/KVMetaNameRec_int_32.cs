/*
 * Sequential-layout pair of 32-bit fields: a type value and an integer name.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct KVMetaNameRec_int_32
	{
		internal System.Int32 type;
		internal System.Int32 iname;
	}
}
