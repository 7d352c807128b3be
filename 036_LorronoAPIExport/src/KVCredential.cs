/*
 * Sequential-layout credential holding an item count and an unmanaged pointer to its items.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
  [StructLayout(LayoutKind.Sequential)]
  internal struct KVCredential
  {
    internal int itemCount;
    internal System.IntPtr items;
  }
}
