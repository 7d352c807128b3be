// The add-in's embedded interop types of the ribbon-link objects of the product's Outlook integrations: each takes
// the user to the Outlook folder linked to a DMS folder (GoToLocation). They are installed
// with the product and are not on this machine: `new` asks COM for the class and fails here (the callers catch that).
using System.Runtime.InteropServices;

namespace Interop.imFileSite
{
    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1001"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IimFileSiteRibbonLink
    {
        [DispId(1)] void GoToLocation([MarshalAs(UnmanagedType.IDispatch)] object Location);
    }

    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1001"), CoClass(typeof(imFileSiteRibbonLinkClass))]
    public interface imFileSiteRibbonLink : IimFileSiteRibbonLink
    {
    }

    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1002"), ClassInterface(ClassInterfaceType.None)]
    public class imFileSiteRibbonLinkClass
    {
    }
}

namespace Interop.imFileSiteEx
{
    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1003"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IimFileSiteRibbonLink
    {
        [DispId(1)] void GoToLocation([MarshalAs(UnmanagedType.IDispatch)] object Location);
    }

    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1003"), CoClass(typeof(imFileSiteRibbonLinkClass))]
    public interface imFileSiteRibbonLink : IimFileSiteRibbonLink
    {
    }

    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1004"), ClassInterface(ClassInterfaceType.None)]
    public class imFileSiteRibbonLinkClass
    {
    }
}

namespace Interop.NRTExchLib
{
    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1005"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INRTExchIWRibbonLink
    {
        [DispId(1)] void GoToLocation([MarshalAs(UnmanagedType.IDispatch)] object Location);
    }

    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1005"), CoClass(typeof(NRTExchIWRibbonLinkClass))]
    public interface NRTExchIWRibbonLink : INRTExchIWRibbonLink
    {
    }

    [ComImport, Guid("6E6C5A31-7E0B-4C43-9D0B-2F1E4A7A1006"), ClassInterface(ClassInterfaceType.None)]
    public class NRTExchIWRibbonLinkClass
    {
    }
}
