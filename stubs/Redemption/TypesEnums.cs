// Stands in for the enums of the Redemption library that the callers use.
namespace Redemption
{
    public enum rdoDefaultFolders { olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderDrafts = 16, olFolderJunk = 23 }
    public enum rdoSaveAsType { olMSG = 0, olMSGUnicode = 1 }
    public enum TxStoreKind { skUnknown = 0, skPstAnsi = 1, skPstUnicode = 2, skPrimaryExchangeMailbox = 3, skDelegateExchangeMailbox = 4, skPublicFolders = 5 }
    public enum redDeleteFlags { dfSoftDelete = 0, dfMoveToDeletedItems = 1, dfHardDelete = 2 }
}
namespace Redemption.Extensions
{
    /// <summary>Namespace marker: code imports Redemption.Extensions; its members are added as callers need them.</summary>
    internal static class NamespaceMarker { }
}
