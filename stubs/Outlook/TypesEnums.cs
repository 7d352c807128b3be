// Stands in for the enums of the Outlook library that the callers use.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlAddressEntryUserType { olExchangeRemoteUserAddressEntry = 5, olExchangeUserAddressEntry = 0, olSmtpAddressEntry = 30 }
    public enum OlBodyFormat { olFormatHTML = 2, olFormatPlain = 1, olFormatRichText = 3 }
    public enum OlDefaultFolders { olFolderCalendar = 9, olFolderConflicts = 19, olFolderContacts = 10, olFolderDeletedItems = 3, olFolderDrafts = 16, olFolderInbox = 6, olFolderJournal = 11, olFolderJunk = 23, olFolderLocalFailures = 21, olFolderNotes = 12, olFolderOutbox = 4, olFolderSentMail = 5, olFolderServerFailures = 22, olFolderSyncIssues = 20, olFolderTasks = 13, olPublicFoldersAllPublicFolders = 18 }
    public enum OlDisplayType { olDistList = 1, olRemoteUser = 6, olUser = 0 }
    public enum OlExchangeConnectionMode { olOnline = 800 }
    public enum OlExchangeStoreType { olAdditionalExchangeMailbox = 4, olExchangeMailbox = 1, olExchangePublicFolder = 2, olNotExchange = 3, olPrimaryExchangeMailbox = 0 }
    public enum OlFlagIcon { olBlueFlagIcon = 5, olGreenFlagIcon = 3, olNoFlagIcon = 0, olOrangeFlagIcon = 2, olPurpleFlagIcon = 1, olRedFlagIcon = 6, olYellowFlagIcon = 4 }
    public enum OlInspectorClose { olSave = 0 }
    public enum OlMailRecipientType { olBCC = 3, olCC = 2, olOriginator = 0, olTo = 1 }
    public enum OlSaveAsType { olHTML = 5, olMSG = 3, olMSGUnicode = 9, olTXT = 0 }
    public enum OlSensitivity { olConfidential = 3, olNormal = 0, olPersonal = 1, olPrivate = 2 }
    public enum OlUserPropertyType { olDateTime = 5, olText = 1, olYesNo = 6 }
    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
}
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlContextMenu { }
}
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0 }
    public enum OlObjectClass { olNamespace = 1, olFolder = 2, olMail = 43, olStore = 107 }
    public enum OlFolderDisplayMode { olFolderDisplayNormal = 0 }
    public enum OlAttachmentType { olByValue = 1 }
}
