/*
 * Holds the same type and integer name pair as the 32-bit record, widened to 64-bit fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct KVMetaNameRec_int_64
	{
		internal System.Int64 type;
		internal System.Int64 iname;
	}
}
