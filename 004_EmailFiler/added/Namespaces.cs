// Namespaces that the program's files import with `using` but take no type from:
// EmailFiler.EmailFilerRes (the program's own resource namespace; Destination.cs and OutlookHelper.cs
// import it from inside namespace EmailFiler, so it resolves under EmailFiler.EmailFiler) and EOL.Result
// (stands in for an outside result library that MailboxOwnerValidator.cs imports). Each holds only this marker.
namespace EmailFiler.EmailFiler.EmailFilerRes
{
    internal static class NamespaceMarker
    {
    }
}

namespace EOL.Result
{
    internal static class NamespaceMarker
    {
    }
}
