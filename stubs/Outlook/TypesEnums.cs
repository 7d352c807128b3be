// Stands in for the enums of the Outlook library that the callers use.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlAddressEntryUserType { olExchangeDistributionListAddressEntry = 1, olExchangeRemoteUserAddressEntry = 5, olExchangeUserAddressEntry = 0, olSmtpAddressEntry = 30 }
    public enum OlBodyFormat { olFormatHTML = 2, olFormatPlain = 1, olFormatRichText = 3, olFormatUnspecified = 0 }
    public enum OlDefaultFolders { olFolderCalendar = 9, olFolderConflicts = 19, olFolderContacts = 10, olFolderDeletedItems = 3, olFolderDrafts = 16, olFolderInbox = 6, olFolderJournal = 11, olFolderJunk = 23, olFolderLocalFailures = 21, olFolderNotes = 12, olFolderOutbox = 4, olFolderSentMail = 5, olFolderServerFailures = 22, olFolderSyncIssues = 20, olFolderTasks = 13, olPublicFoldersAllPublicFolders = 18 }
    public enum OlDisplayType { olAgent = 3, olDistList = 1, olForum = 2, olOrganization = 4, olPrivateDistList = 5, olRemoteUser = 6, olUser = 0 }
    public enum OlExchangeConnectionMode { olCachedConnectedDrizzle = 600, olCachedConnectedFull = 700, olCachedConnectedHeaders = 500, olCachedDisconnected = 400, olCachedOffline = 200, olDisconnected = 300, olNoExchange = 0, olOffline = 100, olOnline = 800 }
    public enum OlExchangeStoreType { olAdditionalExchangeMailbox = 4, olExchangeMailbox = 1, olExchangePublicFolder = 2, olNotExchange = 3, olPrimaryExchangeMailbox = 0 }
    public enum OlFlagIcon { olBlueFlagIcon = 5, olGreenFlagIcon = 3, olNoFlagIcon = 0, olOrangeFlagIcon = 2, olPurpleFlagIcon = 1, olRedFlagIcon = 6, olYellowFlagIcon = 4 }
    public enum OlInspectorClose { olDiscard = 1, olPromptForSave = 2, olSave = 0 }
    public enum OlMailRecipientType { olBCC = 3, olCC = 2, olOriginator = 0, olTo = 1 }
    public enum OlSaveAsType { olDoc = 4, olHTML = 5, olICal = 8, olMSG = 3, olMSGUnicode = 9, olRTF = 1, olTXT = 0, olTemplate = 2, olVCal = 7, olVCard = 6 }
    public enum OlSensitivity { olConfidential = 3, olNormal = 0, olPersonal = 1, olPrivate = 2 }
    public enum OlUserPropertyType { olDateTime = 5, olNumber = 3, olText = 1, olYesNo = 6 }
    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
}
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlContextMenu { olItemContextMenu = 0, olViewContextMenu = 1, olFolderContextMenu = 2, olAttachmentContextMenu = 3, olStoreContextMenu = 4, olShortcutContextMenu = 5 }
}
