// OLE interfaces (IOleClientSite, IStorage) that the rich-edit object code passes around, declared as the
// system's ole32 defines them, with only the members whose slots the callers reach.
using System;
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Windows
{
    [ComImport, Guid("00000118-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleClientSite
    {
    }

    [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorage
    {
    }
}
