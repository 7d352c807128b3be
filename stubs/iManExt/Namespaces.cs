// Stand-in for namespaces of the DMS client's managed helper libraries (iManExtManagedUtil and
// its MFCDialogs / weldaVoManager parts, IMANEXTLib) that the project's files import with `using`
// but take no type from yet. Each namespace holds only this marker. The assembly (part 016 with these stand-ins)
// is marked as the import of the client's type libraries.
[assembly: System.Runtime.InteropServices.ImportedFromTypeLib("iManExt")]

namespace iManExtManagedUtil
{
    internal static class NamespaceMarker
    {
    }
}

namespace iManExtManagedUtil.MFCDialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace iManExtManagedUtil.weldaVoManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace IMANEXTLib
{
    internal static class NamespaceMarker
    {
    }
}
