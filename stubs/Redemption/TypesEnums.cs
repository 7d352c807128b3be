// Stands in for the enums of the Redemption library that the callers use.
namespace Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10,
        olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16, olPublicFoldersAllPublicFolders = 18,
        olFolderConflicts = 19, olFolderSyncIssues = 20, olFolderLocalFailures = 21, olFolderServerFailures = 22, olFolderJunk = 23,
        olFolderRssSubscriptions = 25, olFolderToDo = 28, olFolderManagedEmail = 29, olFolderSuggestedContacts = 30,
        olPublicFoldersFavorites = 9029, olFolderArchive = 9031, olFolderAllItemsSearch = 9032
    }
    public enum rdoSaveAsType { olMSG = 0, olMSGUnicode = 1 }
    public enum TxStoreKind { skUnknown = 0, skPstAnsi = 1, skPstUnicode = 2, skPrimaryExchangeMailbox = 3, skDelegateExchangeMailbox = 4, skPublicFolders = 5, skBCM = 6, skIMAP4 = 7, skHotmail = 8, skEAS = 9 }
    public enum rdoFlagIcon { olNoFlagIcon = 0, olPurpleFlagIcon = 1, olOrangeFlagIcon = 2, olGreenFlagIcon = 3, olYellowFlagIcon = 4, olBlueFlagIcon = 5, olRedFlagIcon = 6 }
    public enum rdoFolderKind { fkRoot = 0, fkGeneric = 1, fkSearch = 2 }
    /// <summary>MAPI property types (the low word of a property tag).</summary>
    public enum PropIdEnum { PT_LONG = 0x0003, PT_STRING8 = 0x001E, PT_UNICODE = 0x001F, PT_SYSTIME = 0x0040 }
    public enum redDeleteFlags { dfSoftDelete = 0, dfMoveToDeletedItems = 1 }
}
namespace Redemption.Extensions
{
    /// <summary>Namespace marker: code imports Redemption.Extensions; its members are added as callers need them.</summary>
    internal static class NamespaceMarker { }
}
