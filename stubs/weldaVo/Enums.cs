// Stand-in for the DMS type library (Com.Jaldenex.WorkSite.weldaVo): enums with the member names callers use
// Written from the members the project's code calls or implements (part 040 implements many of these).
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    // Access levels in rising order (none, read, read-write, all); callers test "2 <= (int)right" for write access. Synonyms share a value.
    public enum AccessRight
    {
        imRightNone = 0,
        imPrivilegeNone = 0,
        imRightRead = 1,
        imPrivilegeRead = 1,
        imRightReadWrite = 2,
        RightWrite = 2,
        imWrite = 2,
        imEditAccess = 2,
        IMAN_ACCESS_WRITE = 2,
        imFrChange = 2,
        alterAccess = 2,
        imPrivilegeWrite = 2,
        imACLRightDeleteWrite = 2,
        imRightAll = 3,
        RightFull = 3,
        fullControl = 3,
        imFullControl = 3,
        imOwnerAccess = 3,
        IMAN_ACCESS_EDIT = 3,
        imFrDelete = 3,
        imACLRightAll = 3,
        imPrivilegeSubscribe = 3,
    }

    public enum AttributeID
    {
        // values of the same-named profile field in imProfileAttributeID (DOCAUTHOR = nrAuthor = imProfileAuthor ...), so a cast between the two keeps the meaning
        COL_INDEX = 1504,
        DOCARCHIVED = 202,
        DOCAUTHOR = 205,
        DOCCHECKEDOUT = 246,
        DOCCLASS = 207,
        DOCCOMMENT = 260,
        DOCCREATEDATE = 11,
        DOCCUSTOM1 = 208,
        DOCCUSTOM10 = 209,
        DOCCUSTOM11 = 210,
        DOCCUSTOM12 = 211,
        DOCCUSTOM13 = 295,
        DOCCUSTOM14 = 296,
        DOCCUSTOM15 = 297,
        DOCCUSTOM16 = 298,
        DOCCUSTOM17 = 299,
        DOCCUSTOM18 = 300,
        DOCCUSTOM19 = 301,
        DOCCUSTOM2 = 212,
        DOCCUSTOM20 = 302,
        DOCCUSTOM21 = 303,
        DOCCUSTOM22 = 304,
        DOCCUSTOM23 = 305,
        DOCCUSTOM24 = 306,
        DOCCUSTOM25 = 307,
        DOCCUSTOM26 = 308,
        DOCCUSTOM27 = 309,
        DOCCUSTOM28 = 310,
        DOCCUSTOM29 = 213,
        DOCCUSTOM3 = 214,
        DOCCUSTOM30 = 215,
        DOCCUSTOM4 = 216,
        DOCCUSTOM5 = 217,
        DOCCUSTOM6 = 218,
        DOCCUSTOM7 = 219,
        DOCCUSTOM8 = 220,
        DOCCUSTOM9 = 221,
        DOCDATABASE = 0,
        DOCDEFAULTSECURITY = 334,
        DOCDESCRIPTION = 336,
        DOCEDITDATE = 10,
        DOCEDITPROFILEDATE = 348,
        DOCINUSE = 401,
        DOCLASTUSER = 230,
        DOCNAME = 417,
        DOCNUM = 1,
        DOCOPERATOR = 231,
        DOCSUBCLASS = 232,
        DOCTYPE = 233,
        DOCVERSION = 2,
        Value = 1505,
        aidComment = 260,
        aidCustom1 = 208,
        aidCustom2 = 212,
        aidDescription = 336,
        atOperableFileLocation = 1506,
        cAbstract = 1507,
        cAccessDate = 1508,
        cAppName = 1509,
        cAttributes = 1510,
        cAuthor = 1511,
        cAuthors = 1512,
        cCheckinDate = 1513,
        cClient = 1514,
        cClientName = 1515,
        cComment = 1516,
        cCreationDate = 1517,
        cCustom1 = 1518,
        cCustom2 = 1519,
        cDescription = 1520,
        cDocNumber = 1521,
        cDocType = 1522,
        cDocTypist = 1523,
        cEmailAttachments = 1524,
        cEmailCC = 1525,
        cEmailCCList = 1526,
        cEmailDate = 1527,
        cEmailFrom = 1528,
        cEmailImportance = 1529,
        cEmailReceivedDate = 1530,
        cEmailSentDate = 1531,
        cEmailSubject = 1532,
        cEmailTo = 1533,
        cFileAuthorName = 1534,
        cFileDate = 1535,
        cFileTypeName = 1536,
        cFullText1 = 1537,
        cFullText2 = 1538,
        cFullText3 = 1539,
        cFullText4 = 1540,
        cLastRevision = 1541,
        cLibrary = 1542,
        cMatter = 1543,
        cMatterName = 1544,
        cModifiedDate = 1545,
        cOperator = 1546,
        cOut = 1547,
        cPath = 1548,
        cProtected = 1549,
        cRecordQuery = 1550,
        cTestDocument = 1551,
        cTitle = 1552,
        cWisewords = 1553,
        imAttrFullPath = 1554,
        imAttributeIDDescription = 336,
        imAttributeIDType = 233,
        imDocCustom21 = 303,
        imDocCustom22 = 304,
        imDocCustom23 = 305,
        imDocCustom24 = 306,
        imProfileAttrLocalPath = 1555,
        imProfileAuthor = 205,
        imProfileClass = 207,
        imProfileCustom1 = 208,
        imProfileCustom10 = 209,
        imProfileCustom11 = 210,
        imProfileCustom12 = 211,
        imProfileCustom13 = 295,
        imProfileCustom14 = 296,
        imProfileCustom15 = 297,
        imProfileCustom16 = 298,
        imProfileCustom17 = 299,
        imProfileCustom18 = 300,
        imProfileCustom19 = 301,
        imProfileCustom2 = 212,
        imProfileCustom20 = 302,
        imProfileCustom21 = 303,
        imProfileCustom22 = 304,
        imProfileCustom23 = 305,
        imProfileCustom24 = 306,
        imProfileCustom25 = 307,
        imProfileCustom26 = 308,
        imProfileCustom27 = 309,
        imProfileCustom28 = 310,
        imProfileCustom29 = 213,
        imProfileCustom3 = 214,
        imProfileCustom30 = 215,
        imProfileCustom4 = 216,
        imProfileCustom5 = 217,
        imProfileCustom6 = 218,
        imProfileCustom7 = 219,
        imProfileCustom8 = 220,
        imProfileCustom9 = 221,
        imProfileDatabase = 0,
        imProfileDefaultSecurity = 334,
        imProfileDescription = 336,
        imProfileName = 417,
        imProfileOperator = 231,
        imProfileSubclass = 232,
        imProfileType = 233,
        nrAuthor = 205,
        nrClass = 207,
        nrCustom1 = 208,
        nrCustom10 = 209,
        nrCustom11 = 210,
        nrCustom12 = 211,
        nrCustom13 = 295,
        nrCustom14 = 296,
        nrCustom15 = 297,
        nrCustom16 = 298,
        nrCustom17 = 299,
        nrCustom18 = 300,
        nrCustom19 = 301,
        nrCustom2 = 212,
        nrCustom20 = 302,
        nrCustom21 = 303,
        nrCustom22 = 304,
        nrCustom23 = 305,
        nrCustom24 = 306,
        nrCustom25 = 307,
        nrCustom26 = 308,
        nrCustom27 = 309,
        nrCustom28 = 310,
        nrCustom29 = 213,
        nrCustom3 = 214,
        nrCustom30 = 215,
        nrCustom4 = 216,
        nrCustom5 = 217,
        nrCustom6 = 218,
        nrCustom7 = 219,
        nrCustom8 = 220,
        nrCustom9 = 221,
        nrDatabase = 0,
        nrDefaultSecurity = 334,
        nrDescription = 336,
        nrName = 417,
        nrOperator = 231,
        nrSubClass = 232,
        nrType = 233,
    }

    public enum AttributeType
    {

    }

    public enum CheckOutOptions
    {

    }

    public enum CheckinDisposition
    {
        DOCIRELEASE = 0,
        DOCISAVE_AS = 1,
        DOCISAVE_NEW_DOCUMENT = 2,
        DOCISAVE_NEW_VERSION = 3,
        imCheckinOverwriteOriginal = 4,
        imCheckinReplaceOriginal = 5,
        imCheckinSaveAsNewDocument = 6,
        imCheckinSaveAsNewVersion = 7,
        imCheckinStdAndKeepCheckedOut = 8,
    }

    public enum CheckinOptions
    {
        CloseDocAndCheckin = 0,
        DOCIOPT_DELETE_LOCAL = 1,
        DOCIOPT_KEEP_LOCAL = 2,
        imCheckinKeepCheckedOut = 3,
    }

    public enum ControlType
    {

    }

    public enum DatabaseOperation
    {
        DBOP_READ_ONLY_OFFLINE = 0,
        DatabaseOperation_CreateFolder = 1,
        NRTDatabaseOperationNone = 2,
    }

    public enum DocumentOperation
    {
        DocumentOperation_EditDocumentProfile = 0,
        imDocumentOperationCheckout = 1,
        opSave = 2,
    }

    public enum DocumentSubType
    {

    }

    public enum EMClientType
    {
        EMCLI_OL2003 = 0,
        EMClientTypeOutlook = 1,
        EMClientWDM = 2,
        EM_OUTLOOK = 3,
        OUTLOOK_CLIENT = 4,
        emNativeEM = 5,
        olOutlook = 6,
    }

    public enum EMFilingRequestType
    {
        EMFLR_MANUAL = 0,
        EMFilingRequestTypeSingle = 1,
        EMRequestNew = 2,
        EMclientCommands = 3,
        emFileMessages = 4,
        olFileSimple = 5,
    }

    public enum EMFolderMappingStatus
    {
        EMFM_WSC_CREATE_SUBFOLDERS = 0,
        EMFolderMappingStatusOK = 1,
        emfsFAILED = 2,
        emfsPENDING = 3,
        emfsSUCCESSFUL = 4,
        emfsUNKNOWN = 5,
        olStatusUnknown = 6,
    }

    public enum EMOperation
    {
        DirtyFilingRequest = 0,
        EMOP_ADD = 1,
        EMOP_MOVE = 2,
        EMOperationMove = 3,
        EMOperationPull_DeleteMessageInOutlook = 4,
        EMOperationPull_LeaveMessageInOutlook = 5,
        EMOperationSave = 6,
        emOpCopy = 7,
        emOpMove = 8,
        olDeleteMessage = 9,
        olLeaveMessage = 10,
    }

    public enum EMRequestStatus
    {
        EFSREQ_STATUS_LOCKED = 0,
        EMRequestQueued = 1,
        EMnoStatus = 2,
    }

    public enum FolderOperation
    {
        ADDDOCUMENT = 0,
        COPYDOCUMENTBETWEENFOLDERS = 1,
        CREATEDOCUMENT = 2,
        EDIT = 3,
        LOGEVENT = 4,
        MOVEDOCUMENTBETWEENFOLDERS = 5,
        REMOVEDOCUMENT = 6,
        SAVE = 7,
    }

    public enum FormType
    {
        EditForm = 0,
        MainForm = 1,
        dcForm = 2,
        menuForm = 3,
        zeroForm = 4,
    }

    public enum GetCopyOptions
    {
        imGetCopyBackedUpIfNecessary = 0,
        imGetCopyOptionsDefault = 1,
    }

    public enum HistEvent
    {
        HEVT_AS_DOW = 0,
        HEVT_RELATE = 1,
        ieHeNone = 2,
        imHistEvCheckInNew = 3,
        imHistoryOpened = 4,
    }

    public enum IntMode
    {
        imIntModeNative = 0,
        imIntModeWindowed = 1,
        imIntModeXTND = 2,
    }

    public enum NOSType
    {
        nosTypeUser = 0,
    }

    public enum PageOperation
    {
        imPgCopyContents = 0,
        imPgCreateFolder = 1,
        imPgDelete = 2,
        imPgDocCreateDoc = 3,
        imPgDocCreateVersion = 4,
        imPgDocRouteFor = 5,
        imPgDocRouteForTransient = 6,
        imPgDocSetClass = 7,
        imPgProfileDoc = 8,
    }

    public enum PageUpdateOptions
    {

    }

    public enum SearchAttributeType
    {
        imSearchAttrEqual = 0,
        imSearchUserName = 1,
    }

    public enum SecurityType
    {

    }

    public enum SessionOperation
    {

    }

    // Same levels as AccessRight (values match, so a cast converts); imARUpdate is a level of its own.
    public enum imAccessRight
    {
        imRightNone = 0,
        imNoAccess = 0,
        fAccessDenied = 0,
        imRightRead = 1,
        fAccessRead = 1,
        imARRead = 1,
        imRightReadWrite = 2,
        fAccessReadWrite = 2,
        IM_READWRITE = 2,
        imARWrite = 2,
        imRightAll = 3,
        fAccessAll = 3,
        IM_FULLCONTROL = 3,
        imARDelete = 3,
        imARUpdate = 4,
    }

    public enum imAttributeType
    {
        imTextType = 0,
    }

    public enum imCheckOutOptions
    {

    }

    public enum imCheckinDisposition
    {
        imCheckinAndDiscardCheckout = 0,
        imCheckinAsConvenienceVersion = 1,
        imCheckinAsNewVersion = 2,
        imCheckinDoNotCheckIn = 3,
        imCheckinDontChange = 4,
        imCheckinNewDocument = 5,
        imCheckinNewVersion = 6,
        imCheckinNone = 7,
        imCheckinOverwriteOriginal = 8,
        imCheckinReplaceExisting = 9,
        imCheckinReplaceOnly = 10,
        imCheckinReplaceOriginal = 11,
        imCheckinSaveAsNewDocument = 12,
        imCheckinSaveAsVersion = 13,
        imCheckinWithNewVersion = 14,
        imCheckinWithNewVersionAndRename = 15,
        imNewVersion = 16,
        imReplaceOriginal = 17,
    }

    public enum imCheckinOptions
    {
        imCheckinOptionDefault = 0,
        imDefaultCheckin = 0,
        imcheckin_None = 0,
        imCheckinKeepCheckedOut = 1,
        imCheckinKeepLocal = 2,
    }

    public enum imContentsOp
    {
        IM_CONTENTS_OP_ADD = 0,
        imcontentsDocIns = 1,
    }

    public enum imControlType
    {

    }

    public enum imDatabaseOperation
    {
        imAllowFullText = 0,
        imCreateProfile = 1,
        imDBOP_ALLOW_FLATSPACE_DOCS = 2,
        imDBOP_READ_ONLY_OFFLINE = 3,
        imDBOpChangeProfileDefinitions = 4,
        imDatabaseAllowFolderContainer = 5,
        imDatabaseOperationGetDocuments = 6,
        imDatabaseSetCommonProfileValue = 7,
        imFileInDatabase = 8,
        imdbCreateDocument = 9,
        imdoPublishFolder = 10,
        imdoUIBrowse = 11,
        imdocImportEx = 12,
    }

    public enum imDateRangeType
    {
        imDATE_ABSOLUTE = 0,
        imDateRangeRelative = 1,
        imDateRangeTypeAbsolute = 2,
        imDateRangeTypeAbsoluteRange = 3,
        imDateRangeTypeRelative = 4,
        kimDateRangeTypeAbsoluteDateRange = 5,
        kimDateRangeTypeRelativeDateRange = 6,
    }

    public enum imDocumentOperation
    {
        imDocumentOperationImport = 0,
        imSaveOp = 1,
        imdocCheckIn = 2,
        imdocGetSecurity = 3,
        imdocModifyProfile = 4,
    }

    public enum imDocumentSubType
    {

    }

    public enum imFolderAttributeID
    {
        FLDCLIENT = 0,
        FLDCLIENTNAME = 1,
        FLDCREATEDATE = 2,
        FLDCUSTOM1 = 3,
        FLDCUSTOM2 = 4,
        FLDDESCRIPTOR = 5,
        FLDMATTER = 6,
        FLDMATTERDESC = 7,
        FLDMODIFYDATE = 8,
        FLDNAME = 9,
        FLDNUM = 10,
        FLDOWNER = 11,
        FLDPARENTID = 12,
        imFLDATTR_CUST_1 = 3,
        imFLDATTR_NAMEFULLTEXT = 14,
        imFolderAttributeName = 9,
        imFolderDescription = 5,
        imFolderName = 9,
        imFolderParentID = 12,
        imFolderSubType = 19,
    }

    public enum imFolderOp
    {
        ADDDOCUMENT = 0,
        EDIT = 1,
        REMOVEDOCUMENT = 2,
        SAVE = 3,
        SECURITY = 4,
    }

    public enum imFoldersOp
    {
        imAddFolder = 0,
        imFoldersAddOp = 1,
        imFoldersRemoveOp = 2,
        imRemoveFolder = 3,
    }

    public enum imFormType
    {
        imFormDetailForm = 0,
        imFormEditForm = 1,
        imFormMainForm = 2,
        imFormMenuForm = 3,
        imFormZeroForm = 4,
    }

    public enum imFullTextSearchLocation
    {
        imFTSLocationFull = 0,
        imFullTextSearchLocationAny = 1,
        imFullTextSearchLocationAnywhere = 2,
        imFullTextSearchLocationBody = 3,
        imFullTextSearchLocationComment = 4,
        imFullTextSearchLocationDocProfile = 5,
        imFullTextSearchLocationName = 6,
        imFullTextSearchLocationNameOrComment = 7,
    }

    public enum imGetCopyOptions
    {
        imGetCopyBackedUpIfNecessary = 0,
        imLeaveReadOnly = 1,
        imNativeFormat = 2,
    }

    public enum imGranularity
    {
        imGranularityDay = 0,
        kimGranularityDay = 1,
        kimGranularityHour = 2,
        kimGranularityMinute = 3,
        kimGranularityMonth = 4,
        kimGranularityQuarter = 5,
        kimGranularitySecond = 6,
        kimGranularityWeek = 7,
        kimGranularityYear = 8,
    }

    public enum imHistEvent
    {
        imHevtNew = 0,
        imHevtSelect = 1,
        imHistEvCheckInNew = 2,
        imHistEvCreateDocPrivate = 3,
        imHistEvNewVersion = 4,
        imHistEventCheckInNew = 5,
        imHistEventChectInDiscard = 6,
        imHistPROFILEUPDATED = 7,
        imHistViewed = 8,
        imhistOther = 9,
    }

    public enum imIntMode
    {

    }

    public enum imNOS
    {

    }

    public enum imNOSType
    {

    }

    public enum imObjectType
    {
        DatabaseAdditionalProperties = 88,
        DatabaseAdditionalProperty = 164,
        IManBinder = 2,
        IManContent = 3,
        IManDocument = 4,
        IManDocuments = 5,
        IManWorkArea = 6,
        fTypeBadObType = 7,
        imAttributeDefinition = 8,
        imAttributeDefinitions = 9,
        imCONTENTS = 10,
        imCabinet = 11,
        imCheckinResult = 12,
        imClientMatterFile = 13,
        imControl = 14,
        imControls = 15,
        imCustomAttribute = 16,
        imDOCUMENT = 17,
        imDatabase = 18,
        imDocFolder = 19,
        imDocument = 20,
        imDocumentFolder = 21,
        imDocumentSearch = 22,
        imDocumentTypes = 23,
        imDocuments = 24,
        imFavoritesFolder = 25,
        imFavoritesFolders = 26,
        imFileSearchRegion = 27,
        imFolder = 28,
        imFolderGeneric = 29,
        imFolderSearchParameter = 30,
        imFolderSearchParameters = 31,
        imFolderShortcut = 32,
        imFolders = 33,
        imForm = 34,
        imForms = 35,
        imGROUP = 36,
        imIManFolder = 37,
        imIManObject_Unknown = 38,
        imIManTab = 39,
        imIManWorkspace_Subfolders = 40,
        imIManWorkspaces = 41,
        imMatter = 42,
        imNRTFolders = 43,
        imNRTNrtFolder = 44,
        imNRTShortcutFolder = 45,
        imOBJECT_TYPE_DOCCLASS = 46,
        imOBJECT_TYPE_DOCTYPE = 47,
        imOBJECT_TYPE_FOLDER = 48,
        imOBJECT_TYPE_FOLDER_DOCS = 49,
        imOBJECT_TYPE_FOLDER_DOCS_COLLECTION = 50,
        imOBJECT_TYPE_FOLDER_DOC_SEARCH = 51,
        imOBJECT_TYPE_FOLDER_DOC_SEARCH_COLLECTION = 52,
        imOTDocumentFolder = 53,
        imOTDocumentFolderShortcut = 54,
        imOTFolder = 55,
        imObjTypeCabinet = 56,
        imObjTypeFolder = 57,
        imObjTypeISHFolder = 58,
        imObjTypeProject = 59,
        imObjectDocSearchFolder = 60,
        imObjectFolderShortcut = 61,
        imObjectMapFolder = 62,
        imObjectTypeAdditionalProperties = 63,
        imObjectTypeAdditionalProperty = 64,
        imObjectTypeDatabase = 65,
        imObjectTypeDocFolder = 66,
        imObjectTypeDocument = 67,
        imObjectTypeDocumentFolder = 68,
        imObjectTypeFolder = 69,
        imObjectTypeFolderShortcut = 70,
        imObjectTypeLaunchMethod = 71,
        imObjectTypeLaunchMethods = 72,
        imObjectTypeProfileUpdateResult = 73,
        imObjectTypeRelatedDocuments = 74,
        imObjectTypeRelativeDate = 75,
        imObjectTypeSearchParameter = 76,
        imObjectTypeSearchParameters = 77,
        imObjectTypeTab = 78,
        imObjectTypeWorkspace = 79,
        imObjectType_FolderShortcut = 80,
        imObjectType_WS_Folder = 81,
        imPreferences_AdditionalField = 82,
        imProject = 83,
        imRecentFolder = 84,
        imSession = 85,
        imSessions = 86,
        imStrings = 87,
        imSubscriptionFolder = 0,
        imSubscriptionFolders = 89,
        imTABFOLDER = 90,
        imTab = 91,
        imTypeACL = 92,
        imTypeACLs = 93,
        imTypeAdditionalProperties = 94,
        imTypeAdditionalProperty = 95,
        imTypeAttributeDefinition = 96,
        imTypeAttributeDefinitions = 97,
        imTypeCheckinResult = 98,
        imTypeContent = 99,
        imTypeContents = 100,
        imTypeCustomAttribute = 101,
        imTypeCustomAttributes = 102,
        imTypeDMS = 103,
        imTypeDatabase = 104,
        imTypeDatabaseTemplateFolder = 105,
        imTypeDatabaseWorkspace = 106,
        imTypeDatabases = 107,
        imTypeDate = 108,
        imTypeDateRange = 109,
        imTypeDeletedWorkspace = 110,
        imTypeDoc = 111,
        imTypeDocExtension = 112,
        imTypeDocVersion = 113,
        imTypeDocument = 114,
        imTypeDocumentClass = 115,
        imTypeDocumentClasses = 116,
        imTypeDocumentFolder = 117,
        imTypeDocumentSearchFolder = 118,
        imTypeDocumentShortcut = 119,
        imTypeDocumentType = 120,
        imTypeDocumentTypes = 121,
        imTypeFavoritesFolder = 122,
        imTypeFilingRequest = 123,
        imTypeFilingRequests = 124,
        imTypeFilter = 125,
        imTypeFolder = 126,
        imTypeFolderMapping = 127,
        imTypeFolderSearchParameters = 128,
        imTypeFolderShortcut = 129,
        imTypeFolders = 130,
        imTypeGroup = 131,
        imTypeGroups = 132,
        imTypeHistoryList = 133,
        imTypeNRTFolder = 134,
        imTypeNone = 135,
        imTypeProfile = 136,
        imTypeProfileError = 137,
        imTypeProfileErrors = 138,
        imTypeProfileSearchParameters = 139,
        imTypeProfileUpdateResult = 140,
        imTypeRelativeDate = 141,
        imTypeSearchParameter = 142,
        imTypeSecurity = 143,
        imTypeSecurityTemplate = 144,
        imTypeSession = 145,
        imTypeSessions = 146,
        imTypeShortcutFolder = 147,
        imTypeStrings = 148,
        imTypeSubscriptionFolder = 149,
        imTypeTab = 150,
        imTypeTopLevelFolderShortcut = 151,
        imTypeUser = 152,
        imTypeView = 153,
        imTypeWSFolderShortcut = 154,
        imTypeWorkArea = 155,
        imTypeWorkspace = 156,
        imTypeWorkspaceNRT = 157,
        imTypeWorkspaceSearchFolder = 158,
        imUSER = 159,
        imUSERPREFERENCES = 160,
        imUSERS = 161,
        imWSSession = 162,
        imWorkFolder = 163,
        imWorkspace = 1,
        im_FolderObject = 165,
        im_profile = 166,
        imTypeUsers = 167,
        imTypeWorkspaces = 168,
        imTypeContentShortcut = 169,
        imTypeSyncPrefs = 170,
        imTypeUserPreferences = 171,
        imTypeAttributeSelections = 172,
        imTypeRules = 173,
    }

    public enum imPreferenceType
    {
        PREVIEW_FAVORITES = 0,
        PREVIEW_RECENT = 1,
        imEXTERNAL = 2,
        imFILESERVER = 3,
        imMYFAVORITES = 4,
        imMYMATTERS = 5,
        imMyFavorites = 6,
        imPTFavorites = 7,
        imPTSubscriptions = 8,
        imPrefClearRecentFolderList = 9,
        imPrefCompany = 10,
        imPrefFavoriteFolderFeature = 11,
        imPreferenceCheckedOutDocuments = 12,
        imPreferenceExplorer = 13,
        imPreferenceFavorites = 14,
        imPreferenceRecentWorkspaces = 15,
        imPreferenceSearchHistory = 16,
        imPreferenceSubscriptions = 17,
        imPreferenceWorklist = 18,
        imRecentDocuments = 19,
        imRecentWorkspaces = 20,
    }

    public enum imProfileAttributeID
    {
        // names of one attribute share a value (imProfile*, imPA*, attribute*, ... spellings); the numbers of
        // database, document number, version, dates, size and the custom descriptions are the ones 056 (WSCaptions) names
        imPADatabaseName = 0,
        imProfileAttributeID_DATABASE = 0,
        imProfileDatabase = 0,
        imPADocID = 1,
        imPROFILEATTR_DOCNUM = 1,
        imProfileAttrDocNum = 1,
        imProfileDocNum = 1,
        imProfileDocNumber = 1,
        imProfileNum = 1,
        imPAVersion = 2,
        imProfileVersion = 2,
        imPAEditDate = 10,
        imPAEditDateTime = 10,
        imPROFILEATTR_MODDATE = 10,
        imProfileAttributeID_LASTEDITDATE = 10,
        imProfileDateModified = 10,
        imProfileEditDate = 10,
        imProfileEditDateTime = 10,
        imProfileModifyDate = 10,
        imPACreationDate = 11,
        imPrAttrNrCreationDate = 11,
        imProfileAttributeID_CREATIONDATE = 11,
        imProfileCreateDate = 11,
        imProfileCreationDate = 11,
        imProfileDateCreated = 11,
        imProfileRetainDays = 12,
        imPASize = 13,
        imProfileSize = 13,
        imProfileDeclared = 14,
        imProfileIsRelated = 15,
        imProfileCustom1Description = 60,
        imProfileCustom2Description = 61,
        imProfileCustom3Description = 62,
        imProfileCustom4Description = 63,
        imProfileCustom5Description = 64,
        imProfileCustom6Description = 65,
        imProfileCustom7Description = 66,
        imProfileCustom8Description = 67,
        imProfileCustom9Description = 68,
        imProfileCustom10Description = 69,
        imProfileCustom11Description = 70,
        imProfileCustom12Description = 71,
        imProfileCustom29Description = 76,
        imProfileCustom30Description = 77,
        imProfileQuickRetrieve = 110,
        imProfileAccessTime = 200,
        imProfileAttrAlias = 201,
        imProfileArchived = 202,
        imProfileAssignedTo = 203,
        imAttrFileExtension = 204,
        attributeAuthor = 205,
        imPAAuthor = 205,
        imPrAttrNrAuthor = 205,
        imProfileAttrAuthor = 205,
        imProfileAttributeIDAuthor = 205,
        imProfileAttributeID_AUTHOR = 205,
        imProfileAuthor = 205,
        attributeCaption = 206,
        attributeClass = 207,
        imPAClass = 207,
        imPROFILEATTR_DOCCLASS = 207,
        imPrAttrNrClass = 207,
        imProfileAttrClass = 207,
        imProfileAttributeIDClass = 207,
        imProfileAttributeID_DOCCLASS = 207,
        imProfileClass = 207,
        attributeCustom1 = 208,
        imCUSTOM1 = 208,
        imPRO_CUSTOM1 = 208,
        imProfileAttributeID_CUSTOM1 = 208,
        imProfileCustom1 = 208,
        attributeCustom10 = 209,
        imPRO_CUSTOM10 = 209,
        imProfileAttrCustom10 = 209,
        imProfileAttributeID_CUSTOM10 = 209,
        imProfileCustom10 = 209,
        attributeCustom11 = 210,
        imPRO_CUSTOM11 = 210,
        imProfileAttrCustom11 = 210,
        imProfileAttributeID_CUSTOM11 = 210,
        imProfileCustom11 = 210,
        attributeCustom12 = 211,
        imPRO_CUSTOM12 = 211,
        imProfileAttrCustom12 = 211,
        imProfileAttributeID_CUSTOM12 = 211,
        imProfileCustom12 = 211,
        attributeCustom2 = 212,
        imPRO_CUSTOM2 = 212,
        imProfileAttributeID_CUSTOM2 = 212,
        imProfileCustom2 = 212,
        attributeCustom29 = 213,
        imPRO_CUSTOM29 = 213,
        imProfileAttrCustom29 = 213,
        imProfileAttributeID_CUSTOM29 = 213,
        imProfileCustom29 = 213,
        attributeCustom3 = 214,
        imPRO_CUSTOM3 = 214,
        imProfileAttributeID_CUSTOM3 = 214,
        imProfileCustom3 = 214,
        attributeCustom30 = 215,
        imPRO_CUSTOM30 = 215,
        imProfileAttrCustom30 = 215,
        imProfileAttributeID_CUSTOM30 = 215,
        imProfileCustom30 = 215,
        attributeCustom4 = 216,
        imPRO_CUSTOM4 = 216,
        imProfileAttributeID_CUSTOM4 = 216,
        imProfileCustom4 = 216,
        attributeCustom5 = 217,
        imPRO_CUSTOM5 = 217,
        imProfileAttrCustom5 = 217,
        imProfileAttributeID_CUSTOM5 = 217,
        imProfileCustom5 = 217,
        attributeCustom6 = 218,
        imPRO_CUSTOM6 = 218,
        imProfileAttrCustom6 = 218,
        imProfileAttributeID_CUSTOM6 = 218,
        imProfileCustom6 = 218,
        attributeCustom7 = 219,
        imPRO_CUSTOM7 = 219,
        imProfileAttrCustom7 = 219,
        imProfileAttributeID_CUSTOM7 = 219,
        imProfileCustom7 = 219,
        attributeCustom8 = 220,
        imPRO_CUSTOM8 = 220,
        imProfileAttrCustom8 = 220,
        imProfileAttributeID_CUSTOM8 = 220,
        imProfileCustom8 = 220,
        attributeCustom9 = 221,
        imPRO_CUSTOM9 = 221,
        imProfileAttrCustom9 = 221,
        imProfileAttributeID_CUSTOM9 = 221,
        imProfileCustom9 = 221,
        attributeEmailFrom = 222,
        attributeEmailRead = 223,
        attributeEmailReceived = 224,
        attributeEmailRecipients = 225,
        attributeEmailSent = 226,
        attributeEmailSubject = 227,
        attributeFolderMonikerPath = 228,
        attributeLastRevision = 229,
        attributeLastUser = 230,
        imPALastUser = 230,
        imProfileLastUser = 230,
        attributeOperator = 231,
        imPAOperator = 231,
        imPrAttrNrOperator = 231,
        imProfileAttrOperator = 231,
        imProfileAttributeID_OPERATOR = 231,
        imProfileOperator = 231,
        attributeSubclass = 232,
        imPASubClass = 232,
        imProfileAttrSubClass = 232,
        imProfileAttributeIDSubClass = 232,
        imProfileSubClass = 232,
        imProfileSubclass = 232,
        attributeType = 233,
        imAttrType = 233,
        imPAType = 233,
        imPrAttrNrType = 233,
        imProfileAttrType = 233,
        imProfileAttributeID_DOCTYPE = 233,
        imProfileType = 233,
        attributeWSComments = 234,
        attributeWSName = 235,
        imProfileAuthorDescription = 236,
        imPrAttrBcsFileId = 237,
        imPrAttrBcsStgXIII = 238,
        imPrAttrBcsStgXIV = 239,
        imPrAttrBcsStgXV = 240,
        imPrAttrBcsStgXVI = 241,
        imPrAttrBcsStgXVII = 242,
        imPrAttrBcsStgXVIII = 243,
        imPABeingIndexed = 244,
        imPACheckedInOnClose = 245,
        imPACheckedOut = 246,
        imProfileCheckedOut = 246,
        imPACheckInDateTime = 247,
        imPACheckOutComment = 248,
        imProfileCheckoutComment = 248,
        imProfileCheckoutComments = 248,
        imProfileCheckoutDate = 249,
        imPACheckOutDateTime = 250,
        imPACheckOutDueDate = 251,
        imProfileCheckoutDueDate = 251,
        imPALocation = 252,
        imProfileCheckoutLocation = 252,
        imProfileLocation = 252,
        imProfileCheckoutPath = 253,
        imPADefaultPath = 254,
        imProfileCheckoutPathname = 254,
        imProfileCheckOutUserID = 255,
        imProfileCheckoutWhen = 256,
        imProfileClassDescription = 257,
        imProfileClassId = 258,
        imProfileClient = 259,
        imPAComment = 260,
        imProfileComment = 260,
        imPROFILEATTR_COMP_AUTO_NUMBER = 261,
        imProfileContainerID = 262,
        imPACreationDateTime = 263,
        imPrAttrCreationTime = 263,
        imProfileAttributeID_CREATIONDATETIME = 263,
        imProfileCreationTime = 263,
        imPACSBoolean1 = 264,
        imPACSBoolean2 = 265,
        imPACSBoolean3 = 266,
        imPACSBoolean4 = 267,
        imPACSDate1 = 268,
        imPACSDate2 = 269,
        imPACSDate3 = 270,
        imPACSDate4 = 271,
        imPACSDouble1 = 272,
        imPACSDouble2 = 273,
        imPACSDouble3 = 274,
        imPACSDouble4 = 275,
        imPACSNumber1 = 276,
        imPACSNumber10 = 277,
        imPACSNumber11 = 278,
        imPACSNumber12 = 279,
        imPACSNumber13 = 280,
        imPACSNumber14 = 281,
        imPACSNumber15 = 282,
        imPACSNumber16 = 283,
        imPACSNumber2 = 284,
        imPACSNumber3 = 285,
        imPACSNumber4 = 286,
        imPACSNumber5 = 287,
        imPACSNumber6 = 288,
        imPACSNumber7 = 289,
        imPACSNumber8 = 290,
        imPACSNumber9 = 291,
        imPACSString29 = 292,
        imPACSString30 = 293,
        imPACSString31 = 294,
        imProfileAttrCustom13 = 295,
        imProfileAttributeIDCustom13 = 295,
        imProfileAttributeID_CUSTOM13 = 295,
        imProfileCustom13 = 295,
        imProfileAttrCustom14 = 296,
        imProfileAttributeIDCustom14 = 296,
        imProfileAttributeID_CUSTOM14 = 296,
        imProfileCustom14 = 296,
        imProfileAttrCustom15 = 297,
        imProfileAttributeIDCustom15 = 297,
        imProfileAttributeID_CUSTOM15 = 297,
        imProfileCustom15 = 297,
        imProfileAttrCustom16 = 298,
        imProfileAttributeIDCustom16 = 298,
        imProfileAttributeID_CUSTOM16 = 298,
        imProfileCustom16 = 298,
        imProfileAttrCustom17 = 299,
        imProfileCustom17 = 299,
        imProfileAttrCustom18 = 300,
        imProfileCustom18 = 300,
        imProfileAttrCustom19 = 301,
        imProfileCustom19 = 301,
        imProfileAttrCustom20 = 302,
        imProfileCustom20 = 302,
        imProfileAttrCustom21 = 303,
        imProfileAttributeIDCustom21 = 303,
        imProfileCustom21 = 303,
        imProfileAttrCustom22 = 304,
        imProfileAttributeIDCustom22 = 304,
        imProfileCustom22 = 304,
        imProfileAttrCustom23 = 305,
        imProfileAttributeIDCustom23 = 305,
        imProfileCustom23 = 305,
        imProfileAttrCustom24 = 306,
        imProfileAttributeIDCustom24 = 306,
        imProfileCustom24 = 306,
        imProfileAttrCustom25 = 307,
        imProfileCustom25 = 307,
        imProfileAttrCustom26 = 308,
        imProfileCustom26 = 308,
        imProfileAttrCustom27 = 309,
        imProfileCustom27 = 309,
        imProfileAttrCustom28 = 310,
        imProfileCustom28 = 310,
        imProfileAttrCustom31 = 311,
        imProfileCustom31 = 311,
        imProfileAttrCustom32 = 312,
        imProfileCustom32 = 312,
        imProfileAttrCustom33 = 313,
        imProfileAttrCustom34 = 314,
        imProfileAttrCustom35 = 315,
        imProfileAttrCustom36 = 316,
        imProfileCustomAttribute1 = 317,
        imProfileCustomAttribute10 = 318,
        imProfileCustomAttribute11 = 319,
        imProfileCustomAttribute12 = 320,
        imProfileCustomAttribute2 = 321,
        imProfileCustomAttribute3 = 322,
        imProfileCustomAttribute4 = 323,
        imProfileCustomAttribute5 = 324,
        imProfileCustomAttribute6 = 325,
        imProfileCustomAttribute7 = 326,
        imProfileCustomAttribute8 = 327,
        imProfileCustomAttribute9 = 328,
        imProfileCustomNumericAttribute1 = 329,
        imProfileCustomNumericAttribute2 = 330,
        imProfileCustomNumericAttribute3 = 331,
        imProfileCustomNumericAttribute4 = 332,
        imProfileDatabaseID = 333,
        imPrAttrNrDefaultSecurity = 334,
        imProfileDefaultSecurity = 334,
        imProfileAttrDescomp_id = 335,
        imPADescription = 336,
        imPrAttrNrDescription = 336,
        imProfileAttributeIDDescription = 336,
        imProfileDescription = 336,
        imProfileDisplayLanguage = 337,
        DMSAttributeAuthor = 338,
        imProfileDocAuthor = 205,
        imProfileAttributeID_DOCCLASSNUMBER = 340,
        imProfileDocEditDate = 341,
        imProfileDocLockState = 342,
        imProfileDocNumAndVer = 343,
        imProfileDocumentRef = 344,
        imProfileDocumentSubType = 345,
        imProfileDocumentTypeID = 346,
        imProfileEchoEnabled = 347,
        imPAEditProfileDateTime = 348,
        imProfileEditProfileTime = 348,
        imPAEditTime = 349,
        imProfileAttrEditTime = 349,
        imProfileEditTime = 349,
        imPROFILEATTR_EMAILID = 350,
        imProfileAttrExtendedClass16 = 351,
        imProfileAttrExtendedClass17 = 352,
        imProfileAttrExtendedClass18 = 353,
        imProfileAttrExtendedClass19 = 354,
        imProfileAttrExtendedClass20 = 355,
        imProfileAttrExtendedClass21 = 356,
        imProfileAttrExtendedClass22 = 357,
        imProfileAttrExtendedClass23 = 358,
        imProfileAttrExtendedClass24 = 359,
        imProfileAttrExtendedClass25 = 360,
        imProfileAttrExtendedClass26 = 361,
        imProfileAttrExtendedClass27 = 362,
        imPAExtension = 363,
        imProfileExtension = 363,
        imPAExternalAsNormal = 364,
        imProfileExternalAsNormal = 364,
        imPAFileDateTime = 365,
        imPAFileEditDateTime = 366,
        imPAFileName = 367,
        imPAFolderParent = 368,
        imProfileForceCheckIn = 369,
        imProfileFrozen = 370,
        imProfileFullText = 371,
        imPAHasAttachment = 372,
        imProfileHasAttachment = 372,
        imProfileAttributeIsRecord = 373,
        imProfileAttributeLanguage = 374,
        imPAICustom01 = 375,
        imPAICustom02 = 376,
        imPAICustom03 = 377,
        imPAICustom04 = 378,
        imPAICustom05 = 379,
        imPAICustom06 = 380,
        imPAICustom07 = 381,
        imPAICustom08 = 382,
        imPAICustom09 = 383,
        imPAICustom10 = 384,
        imPAICustom11 = 385,
        imPAICustom12 = 386,
        imPAICustom13 = 387,
        imPAICustom14 = 388,
        imPAICustom15 = 389,
        imPAICustom16 = 390,
        imPAICustom17 = 391,
        imPAICustom18 = 392,
        imPAICustom19 = 393,
        imPAICustom20 = 394,
        imPAICustom21 = 395,
        imPAImanFilesDateTime = 396,
        imImpPltDocSubType = 397,
        imPAIndexable = 398,
        imProfileIndexable = 398,
        imPAIndexFlags = 399,
        imPAIndexing = 400,
        imProfileInUse = 401,
        imPAInUseBy = 402,
        imProfileInUseBy = 402,
        imProfileInUseByDescription = 403,
        imPAIsExternal = 404,
        imProfileIsExternal = 404,
        imPROFILEATTR_LANGUAGE = 405,
        imProfileLanguage = 405,
        imProfileAttributeIDLAST = 406,
        imProfileAttributeID_LASTEDITDATETIME_SERVER = 407,
        imProfileLastUserDescription = 408,
        imPALocalFileExists = 409,
        imProfileLocalPath = 410,
        imPALockStatus = 411,
        imProfileMarkedForArchive = 412,
        imProfileMatter = 413,
        imPAMessageID = 414,
        imPROFILEATTR_MESSAGEID = 414,
        imProfileMessageID = 414,
        imProfileAttributeIDMessageUniqueID = 415,
        imProfileMessageUniqueID = 415,
        imProfileModifyTime = 416,
        imPAName = 417,
        imPrAttrNrName = 417,
        imProfileAttrDocName = 417,
        imProfileName = 417,
        name = 417,
        imPANetNode = 418,
        imProfileNetNode = 418,
        imPrAttrNrCheckInUser = 419,
        imPrAttrNrCreationDateGmt = 420,
        imPrAttrNrDBNo = 421,
        imPrAttrNrModificationDate = 422,
        imPrAttrNrModificationDateGmt = 423,
        imPrAttrNrOwner = 424,
        imProfileOwner = 424,
        imPrAttrNrReference = 425,
        imPrAttrNrTypist = 426,
        imProfileAttributeID_TYPIST = 426,
        imProfileTypist = 426,
        imPAID = 427,
        imProfileObjectCreationDate = 428,
        imProfileObjectModifyDate = 429,
        imPAOffsiteFlags = 430,
        imProfileOperatorDescription = 431,
        imProfileAttributeID_ORIGINATIONDATE = 432,
        imProfileAttributeIDParentFolder = 433,
        imProfileAttrPractice = 434,
        imProfileAttrPracticeDescomp_id = 435,
        imProfilePrivilegedData = 436,
        imProAttrClientName = 437,
        imProAttrNotYetDefined = 438,
        PROFILE_AUTHOR = 439,
        PROFILE_AUTHORNAME = 440,
        PROFILE_CLASS = 441,
        PROFILE_CLASS_DESC = 442,
        PROFILE_CREATE_DATE = 443,
        PROFILE_CUSTOM_29 = 444,
        PROFILE_CUSTOM_30 = 445,
        PROFILE_CUSTOM_B_1 = 446,
        PROFILE_CUSTOM_B_2 = 447,
        PROFILE_CUSTOM_C_1 = 448,
        PROFILE_CUSTOM_C_10 = 449,
        PROFILE_CUSTOM_C_2 = 450,
        PROFILE_CUSTOM_C_3 = 451,
        PROFILE_CUSTOM_C_4 = 452,
        PROFILE_CUSTOM_C_5 = 453,
        PROFILE_CUSTOM_C_6 = 454,
        PROFILE_CUSTOM_C_7 = 455,
        PROFILE_CUSTOM_C_8 = 456,
        PROFILE_CUSTOM_C_9 = 457,
        PROFILE_CUSTOM_D_1 = 458,
        PROFILE_CUSTOM_D_2 = 459,
        PROFILE_CUSTOM_I_1 = 460,
        PROFILE_CUSTOM_I_2 = 461,
        PROFILE_CUSTOM_N_1 = 462,
        PROFILE_CUSTOM_N_2 = 463,
        imProfileProfileDate4 = 464,
        PROFILE_DEFAULT_ACCESS = 465,
        PROFILE_EDITOR = 466,
        PROFILE_EDITORNAME = 467,
        PROFILE_EXTENSION = 468,
        PROFILE_LIBRARY = 469,
        PROFILE_MODIFY_DATE = 470,
        PROFILE_MODIFY_TIME = 471,
        PROFILE_NETWORK_LOCATION = 472,
        imProfileAttributeID_PROFILER = 473,
        PROFILE_SECURITY = 474,
        PROFILE_SUBTYPE = 475,
        PROFILE_TYPE = 476,
        imProfileProjectItemParentSid = 477,
        imProfileProjectItemSid = 478,
        imProfileRetentionTime = 479,
        imPASaveLaterActionID = 480,
        imProfileAttributeIDSCOPE = 481,
        imProfileAttrSecurity = 482,
        imProfileSecurityType = 483,
        imPrAttrSTGI = 484,
        imPrAttrSTGII = 485,
        imPrAttrSTGIII = 486,
        imPrAttrSTGIV = 487,
        imPrAttrSTGIX = 488,
        imPrAttrSTGV = 489,
        imPrAttrSTGVI = 490,
        imPrAttrSTGVII = 491,
        imPrAttrSTGVIII = 492,
        imPrAttrSTGX = 493,
        imPrAttrSTGXI = 494,
        imPrAttrSTGXII = 495,
        imProfileSubClassDescription = 496,
        imProfileAttrSubPractice = 497,
        imProfileAttrSubPracticeDescomp_id = 498,
        imPASubType = 499,
        imPrAttrSubType = 499,
        imProfileAttributeID_SUBTYPE = 499,
        imProfileSubType = 499,
        imProfileSubTypeNum = 499,
        imProfileAttributeIDText = 500,
        imProfileTypeDescription = 501,
        imProfileAttributeID_TYPENAME = 502,
        imProfileWorkspaceID = 503,
        wsCheckOutUserID = 504,
    }

    public enum imSearchAttributeType
    {
        imContains = 0,
        imMatchExact = 1,
        imSEARCHATTR_NAME_CODE = 2,
        imSearchAttrEqual = 3,
        imSearchBoth = 4,
        imSearchContains = 5,
        imSearchForApplicationExtension = 6,
        imStartsWith = 7,
        imStringVersusReference = 8,
    }

    public enum imSearchEmail
    {
        EMAIL_NONE = 0,
        SEARCH_SUBJECT_ONLY = 1,
        SEARCH_SUBJECT_W_ATTACHMENTS = 2,
        imSEARCH_CC = 3,
        imSEARCH_TO = 4,
        imSearchEmailNoneOnly = 5,
        imSearchEmailNotEmail = 6,
        imSearchEmailOff = 7,
        imSearchEmailOnlyDocuments = 8,
        imSearchEmailOnlyEmail = 9,
    }

    public enum imSearchEnabledDisabled
    {
        imSEARCH_IGNOREENABLEDCOLUMN = 0,
        imSearchBothEnabledAndDisabled = 1,
        imSearchEnabledOnly = 2,
        imSearchEnabledOrDisabled = 3,
    }

    public enum imSecurityType
    {
        // public (the default), private, view-only; synonyms share a value
        imPublic = 0,
        imSTAllUsers = 0,
        imSecPublic = 0,
        imSecurityPublic = 0,
        imSecurityTypePublic = 0,
        imPrivate = 1,
        imSTPersonal = 1,
        imSecurityPrivate = 1,
        imSecurityTypePrivate = 1,
        imView = 2,
        imSecurityTypeView = 2,
        imSecurityView = 2,
    }

    public enum imWorkspaceOperation
    {

    }

    public enum imWorkspaceSubtype
    {

    }
    public static class Constants
    {

    }

    public static class DocLink
    {

    }

    public static class DocumentUtils
    {

    }

    public static class WebLink
    {

    }

    public static class WeldaVoConstants
    {

    }

    public enum UserAttributeID
    {
        nrUserEmail = 1,
        imUserEMail = 1,
        imUserEmail = 1,
        EMAIL_ADDRESS = 1,
        ADMIN_EMAIL_ADDRESS1 = 1,
    }

    public enum imDocVersionControl
    {
        imDocVersionControlAbsolute = 1,
    }

    public enum imProfileErrorCode
    {
    }
}
