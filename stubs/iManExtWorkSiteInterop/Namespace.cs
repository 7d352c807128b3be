// Stand-in for the DMS client's managed interop library iManExt.WorkSite.Interop: files of the
// project import its namespace with `using` but take no type from it yet, so it holds only this
// marker.
namespace iManExt.WorkSite.Interop
{
    internal static class NamespaceMarker
    {
    }
}
