// The rest of the WSMAPIEx interop types embedded in this assembly: the message
// coclass, the session and the custom-property list that IMAPIExMessage and BulkMailItem name. Only the members
// BulkLoader calls. WSMAPIEx is the MAPI helper library installed with the product; it is not on this machine, so
// `new MAPIExMessage()` asks COM for its class and fails here (the callers catch that).
using System;
using System.Runtime.InteropServices;

namespace Interop.WSMAPIEx
{
    [ComImport]
    [Guid("65256F81-2CE5-4F19-A150-3F2277A4608D")]
    [CoClass(typeof(MAPIExMessageClass))]
    public interface MAPIExMessage : IMAPIExMessage
    {
    }

    [ComImport]
    [Guid("D4F8F6B1-8C1F-4B53-9F0A-3C2B8B0E5A11")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MAPIExMessageClass
    {
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F21")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MAPIExSession
    {
        [DispId(1)] object MAPIOBJECT { [DispId(1)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }

    [ComImport]
    [Guid("8A0E3B52-3E61-4B0F-8D2C-6F1A9C4E7B33")]
    [CoClass(typeof(MAPIExCustomPropsClass))]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MAPIExCustomProps
    {
        [DispId(1)] void Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] PropertySetId PropSet, [In] MAPIExDataType DataType, [In, MarshalAs(UnmanagedType.Struct)] object Value);
        [DispId(2)] object GetValue([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(3)] void SetValueByName([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object Value);
        [DispId(4)] void Remove([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }

    [ComImport]
    [Guid("2B7D9C64-5E0F-4A8B-B1C3-7E9F0A2D4C55")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MAPIExCustomPropsClass
    {
    }
}
