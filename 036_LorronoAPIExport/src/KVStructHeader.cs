/*
 * Sequential header with 16-bit version and size fields, a 32-bit reserved word and a reserved
 * pointer.
 */
using System;
using System.Runtime.InteropServices;
namespace Lorrono.API.Export
{
  [StructLayout(LayoutKind.Sequential)]
  internal struct KVStructHeader
  {
    internal System.UInt16 version;
    internal System.UInt16 size;
    internal System.UInt32 reserved;
    internal System.IntPtr internal_reserved;
  }
}
