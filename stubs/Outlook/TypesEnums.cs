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
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7 }
    public enum OlObjectClass { olApplication = 0, olNamespace = 1, olFolder = 2, olRecipient = 4, olAttachment = 5, olAddressEntry = 8, olAppointment = 26, olMeetingRequest = 53, olMeetingCancellation = 54, olMeetingResponseNegative = 55, olMeetingResponsePositive = 56, olMeetingResponseTentative = 57, olContact = 40, olDistributionList = 69, olDocument = 41, olJournal = 42, olMail = 43, olNote = 44, olPost = 45, olReport = 46, olRemote = 47, olTask = 48, olTaskRequest = 49, olTaskRequestUpdate = 50, olTaskRequestAccept = 51, olTaskRequestDecline = 52, olSharing = 104, olExplorer = 34, olInspector = 35, olStore = 107 }
    public enum OlFolderDisplayMode { olFolderDisplayNormal = 0, olFolderDisplayFolderOnly = 1, olFolderDisplayNoNavigation = 2 }
    public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5, olOLE = 6 }
    public enum OlAccountType { olExchange = 0, olImap = 1, olPop3 = 2, olHttp = 3, olEas = 4, olOtherAccount = 5 }
}
