/*
 * One credential entry that pairs a KVCredKeyType with an unmanaged pointer to its key.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct KVCredentialComponent_string
	{
		internal KVCredKeyType keytype;
		internal System.IntPtr keyobj_skey;
	}
}
