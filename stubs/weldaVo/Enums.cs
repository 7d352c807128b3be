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
        COL_INDEX = 1473,
        DOCARCHIVED = 23,
        DOCAUTHOR = 5,
        DOCCHECKEDOUT = 22,
        DOCCLASS = 8,
        DOCCOMMENT = 24,
        DOCCREATEDATE = 11,
        DOCCUSTOM1 = 25,
        DOCCUSTOM10 = 34,
        DOCCUSTOM11 = 35,
        DOCCUSTOM12 = 36,
        DOCCUSTOM13 = 37,
        DOCCUSTOM14 = 38,
        DOCCUSTOM15 = 39,
        DOCCUSTOM16 = 40,
        DOCCUSTOM17 = 41,
        DOCCUSTOM18 = 42,
        DOCCUSTOM19 = 43,
        DOCCUSTOM2 = 26,
        DOCCUSTOM20 = 44,
        DOCCUSTOM21 = 45,
        DOCCUSTOM22 = 46,
        DOCCUSTOM23 = 47,
        DOCCUSTOM24 = 48,
        DOCCUSTOM25 = 49,
        DOCCUSTOM26 = 50,
        DOCCUSTOM27 = 51,
        DOCCUSTOM28 = 52,
        DOCCUSTOM29 = 53,
        DOCCUSTOM3 = 27,
        DOCCUSTOM30 = 54,
        DOCCUSTOM4 = 28,
        DOCCUSTOM5 = 29,
        DOCCUSTOM6 = 30,
        DOCCUSTOM7 = 31,
        DOCCUSTOM8 = 32,
        DOCCUSTOM9 = 33,
        DOCDATABASE = 0,
        DOCDEFAULTSECURITY = 17,
        DOCDESCRIPTION = 3,
        DOCEDITDATE = 10,
        DOCEDITPROFILEDATE = 85,
        DOCINUSE = 21,
        DOCLASTUSER = 18,
        DOCNAME = 4,
        DOCNUM = 1,
        DOCOPERATOR = 6,
        DOCSUBCLASS = 9,
        DOCTYPE = 7,
        DOCVERSION = 2,
        Value = 1474,
        aidComment = 24,
        aidCustom1 = 25,
        aidCustom2 = 26,
        aidDescription = 3,
        atOperableFileLocation = 1475,
        cAbstract = 1476,
        cAccessDate = 1477,
        cAppName = 1478,
        cAttributes = 1479,
        cAuthor = 1480,
        cAuthors = 1481,
        cCheckinDate = 1482,
        cClient = 1483,
        cClientName = 1484,
        cComment = 1485,
        cCreationDate = 1486,
        cCustom1 = 1487,
        cCustom2 = 1488,
        cDescription = 1489,
        cDocNumber = 1490,
        cDocType = 1491,
        cDocTypist = 1492,
        cEmailAttachments = 1493,
        cEmailCC = 1494,
        cEmailCCList = 1495,
        cEmailDate = 1496,
        cEmailFrom = 1497,
        cEmailImportance = 1498,
        cEmailReceivedDate = 1499,
        cEmailSentDate = 1500,
        cEmailSubject = 1501,
        cEmailTo = 1502,
        cFileAuthorName = 1503,
        cFileDate = 1504,
        cFileTypeName = 1505,
        cFullText1 = 1506,
        cFullText2 = 1507,
        cFullText3 = 1508,
        cFullText4 = 1509,
        cLastRevision = 1510,
        cLibrary = 1511,
        cMatter = 1512,
        cMatterName = 1513,
        cModifiedDate = 1514,
        cOperator = 1515,
        cOut = 1516,
        cPath = 1517,
        cProtected = 1518,
        cRecordQuery = 1519,
        cTestDocument = 1520,
        cTitle = 1521,
        cWisewords = 1522,
        imAttrFullPath = 1523,
        imAttributeIDDescription = 3,
        imAttributeIDType = 7,
        imDocCustom21 = 45,
        imDocCustom22 = 46,
        imDocCustom23 = 47,
        imDocCustom24 = 48,
        imProfileAttrLocalPath = 1524,
        imProfileAuthor = 5,
        imProfileClass = 8,
        imProfileCustom1 = 25,
        imProfileCustom10 = 34,
        imProfileCustom11 = 35,
        imProfileCustom12 = 36,
        imProfileCustom13 = 37,
        imProfileCustom14 = 38,
        imProfileCustom15 = 39,
        imProfileCustom16 = 40,
        imProfileCustom17 = 41,
        imProfileCustom18 = 42,
        imProfileCustom19 = 43,
        imProfileCustom2 = 26,
        imProfileCustom20 = 44,
        imProfileCustom21 = 45,
        imProfileCustom22 = 46,
        imProfileCustom23 = 47,
        imProfileCustom24 = 48,
        imProfileCustom25 = 49,
        imProfileCustom26 = 50,
        imProfileCustom27 = 51,
        imProfileCustom28 = 52,
        imProfileCustom29 = 53,
        imProfileCustom3 = 27,
        imProfileCustom30 = 54,
        imProfileCustom4 = 28,
        imProfileCustom5 = 29,
        imProfileCustom6 = 30,
        imProfileCustom7 = 31,
        imProfileCustom8 = 32,
        imProfileCustom9 = 33,
        imProfileDatabase = 0,
        imProfileDefaultSecurity = 17,
        imProfileDescription = 3,
        imProfileName = 4,
        imProfileOperator = 6,
        imProfileSubclass = 9,
        imProfileType = 7,
        nrAuthor = 5,
        nrClass = 8,
        nrCustom1 = 25,
        nrCustom10 = 34,
        nrCustom11 = 35,
        nrCustom12 = 36,
        nrCustom13 = 37,
        nrCustom14 = 38,
        nrCustom15 = 39,
        nrCustom16 = 40,
        nrCustom17 = 41,
        nrCustom18 = 42,
        nrCustom19 = 43,
        nrCustom2 = 26,
        nrCustom20 = 44,
        nrCustom21 = 45,
        nrCustom22 = 46,
        nrCustom23 = 47,
        nrCustom24 = 48,
        nrCustom25 = 49,
        nrCustom26 = 50,
        nrCustom27 = 51,
        nrCustom28 = 52,
        nrCustom29 = 53,
        nrCustom3 = 27,
        nrCustom30 = 54,
        nrCustom4 = 28,
        nrCustom5 = 29,
        nrCustom6 = 30,
        nrCustom7 = 31,
        nrCustom8 = 32,
        nrCustom9 = 33,
        nrDatabase = 0,
        nrDefaultSecurity = 17,
        nrDescription = 3,
        nrName = 4,
        nrOperator = 6,
        nrSubClass = 9,
        nrType = 7,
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
        // the folder page's names of the document folder and folder shortcut types
        imOTDocumentFolder = imTypeDocumentFolder,
        imOTDocumentFolderShortcut = imTypeFolderShortcut,
        imOTFolder = imTypeDocumentFolder,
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
        imProfileDeclared = 111,
        imProfileIsRelated = 15,
        attributeCustom1 = 25,
        imCUSTOM1 = 25,
        imPRO_CUSTOM1 = 25,
        imProfileAttributeID_CUSTOM1 = 25,
        imProfileCustom1 = 25,
        attributeCustom2 = 26,
        imPRO_CUSTOM2 = 26,
        imProfileAttributeID_CUSTOM2 = 26,
        imProfileCustom2 = 26,
        attributeCustom3 = 27,
        imPRO_CUSTOM3 = 27,
        imProfileAttributeID_CUSTOM3 = 27,
        imProfileCustom3 = 27,
        attributeCustom4 = 28,
        imPRO_CUSTOM4 = 28,
        imProfileAttributeID_CUSTOM4 = 28,
        imProfileCustom4 = 28,
        attributeCustom5 = 29,
        imPRO_CUSTOM5 = 29,
        imProfileAttrCustom5 = 29,
        imProfileAttributeID_CUSTOM5 = 29,
        imProfileCustom5 = 29,
        attributeCustom6 = 30,
        imPRO_CUSTOM6 = 30,
        imProfileAttrCustom6 = 30,
        imProfileAttributeID_CUSTOM6 = 30,
        imProfileCustom6 = 30,
        attributeCustom7 = 31,
        imPRO_CUSTOM7 = 31,
        imProfileAttrCustom7 = 31,
        imProfileAttributeID_CUSTOM7 = 31,
        imProfileCustom7 = 31,
        attributeCustom8 = 32,
        imPRO_CUSTOM8 = 32,
        imProfileAttrCustom8 = 32,
        imProfileAttributeID_CUSTOM8 = 32,
        imProfileCustom8 = 32,
        attributeCustom9 = 33,
        imPRO_CUSTOM9 = 33,
        imProfileAttrCustom9 = 33,
        imProfileAttributeID_CUSTOM9 = 33,
        imProfileCustom9 = 33,
        attributeCustom10 = 34,
        imPRO_CUSTOM10 = 34,
        imProfileAttrCustom10 = 34,
        imProfileAttributeID_CUSTOM10 = 34,
        imProfileCustom10 = 34,
        attributeCustom11 = 35,
        imPRO_CUSTOM11 = 35,
        imProfileAttrCustom11 = 35,
        imProfileAttributeID_CUSTOM11 = 35,
        imProfileCustom11 = 35,
        attributeCustom12 = 36,
        imPRO_CUSTOM12 = 36,
        imProfileAttrCustom12 = 36,
        imProfileAttributeID_CUSTOM12 = 36,
        imProfileCustom12 = 36,
        imProfileAttrCustom13 = 37,
        imProfileAttributeIDCustom13 = 37,
        imProfileAttributeID_CUSTOM13 = 37,
        imProfileCustom13 = 37,
        imProfileAttrCustom14 = 38,
        imProfileAttributeIDCustom14 = 38,
        imProfileAttributeID_CUSTOM14 = 38,
        imProfileCustom14 = 38,
        imProfileAttrCustom15 = 39,
        imProfileAttributeIDCustom15 = 39,
        imProfileAttributeID_CUSTOM15 = 39,
        imProfileCustom15 = 39,
        imProfileAttrCustom16 = 40,
        imProfileAttributeIDCustom16 = 40,
        imProfileAttributeID_CUSTOM16 = 40,
        imProfileCustom16 = 40,
        imProfileAttrCustom17 = 41,
        imProfileCustom17 = 41,
        imProfileAttrCustom18 = 42,
        imProfileCustom18 = 42,
        imProfileAttrCustom19 = 43,
        imProfileCustom19 = 43,
        imProfileAttrCustom20 = 44,
        imProfileCustom20 = 44,
        imProfileAttrCustom21 = 45,
        imProfileAttributeIDCustom21 = 45,
        imProfileCustom21 = 45,
        imProfileAttrCustom22 = 46,
        imProfileAttributeIDCustom22 = 46,
        imProfileCustom22 = 46,
        imProfileAttrCustom23 = 47,
        imProfileAttributeIDCustom23 = 47,
        imProfileCustom23 = 47,
        imProfileAttrCustom24 = 48,
        imProfileAttributeIDCustom24 = 48,
        imProfileCustom24 = 48,
        imProfileAttrCustom25 = 49,
        imProfileCustom25 = 49,
        imProfileAttrCustom26 = 50,
        imProfileCustom26 = 50,
        imProfileAttrCustom27 = 51,
        imProfileCustom27 = 51,
        imProfileAttrCustom28 = 52,
        imProfileCustom28 = 52,
        attributeCustom29 = 53,
        imPRO_CUSTOM29 = 53,
        imProfileAttrCustom29 = 53,
        imProfileAttributeID_CUSTOM29 = 53,
        imProfileCustom29 = 53,
        attributeCustom30 = 54,
        imPRO_CUSTOM30 = 54,
        imProfileAttrCustom30 = 54,
        imProfileAttributeID_CUSTOM30 = 54,
        imProfileCustom30 = 54,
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
        imProfileCustom29Description = 72,
        imProfileCustom30Description = 73,
        imProfileQuickRetrieve = 110,
        imProfileAccessTime = 99,
        imProfileAttrAlias = 201,
        imProfileArchived = 23,
        imProfileAssignedTo = 203,
        imAttrFileExtension = 204,
        attributeAuthor = 5,
        imPAAuthor = 5,
        imPrAttrNrAuthor = 5,
        imProfileAttrAuthor = 5,
        imProfileAttributeIDAuthor = 5,
        imProfileAttributeID_AUTHOR = 5,
        imProfileAuthor = 5,
        imProfileAttributeIDText = 206,
        imProfileDocAuthor = 206,
        attributeCaption = 207,
        attributeClass = 8,
        imPAClass = 8,
        imPROFILEATTR_DOCCLASS = 8,
        imPrAttrNrClass = 8,
        imProfileAttrClass = 8,
        imProfileAttributeIDClass = 8,
        imProfileAttributeID_DOCCLASS = 8,
        imProfileClass = 8,
        attributeEmailFrom = 209,
        attributeEmailRead = 210,
        attributeEmailReceived = 211,
        attributeEmailRecipients = 212,
        attributeEmailSent = 213,
        attributeEmailSubject = 214,
        attributeFolderMonikerPath = 215,
        attributeLastRevision = 216,
        attributeLastUser = 18,
        imPALastUser = 18,
        imProfileLastUser = 18,
        attributeOperator = 6,
        imPAOperator = 6,
        imPrAttrNrOperator = 6,
        imProfileAttrOperator = 6,
        imProfileAttributeID_OPERATOR = 6,
        imProfileOperator = 6,
        attributeSubclass = 9,
        imPASubClass = 9,
        imProfileAttrSubClass = 9,
        imProfileAttributeIDSubClass = 9,
        imProfileSubClass = 9,
        imProfileSubclass = 9,
        attributeType = 7,
        imAttrType = 7,
        imPAType = 7,
        imPrAttrNrType = 7,
        imProfileAttrType = 7,
        imProfileAttributeID_DOCTYPE = 7,
        imProfileType = 7,
        attributeWSComments = 221,
        attributeWSName = 222,
        imProfileAuthorDescription = 74,
        imPrAttrBcsFileId = 224,
        imPrAttrBcsStgXIII = 225,
        imPrAttrBcsStgXIV = 226,
        imPrAttrBcsStgXV = 227,
        imPrAttrBcsStgXVI = 228,
        imPrAttrBcsStgXVII = 229,
        imPrAttrBcsStgXVIII = 230,
        imPABeingIndexed = 231,
        imPACheckedInOnClose = 232,
        imPACheckedOut = 22,
        imProfileCheckedOut = 22,
        imPACheckInDateTime = 234,
        imPACheckOutComment = 108,
        imProfileCheckoutComment = 108,
        imProfileCheckoutComments = 108,
        imProfileCheckoutDate = 236,
        imPACheckOutDateTime = 237,
        imPACheckOutDueDate = 107,
        imProfileCheckoutDueDate = 107,
        imPALocation = 16,
        imProfileCheckoutLocation = 16,
        imProfileLocation = 16,
        imProfileCheckoutPath = 106,
        imPADefaultPath = 241,
        imProfileCheckoutPathname = 241,
        imProfileCheckOutUserID = 242,
        imProfileCheckoutWhen = 109,
        imProfileClassDescription = 77,
        imProfileClassId = 245,
        imProfileClient = 246,
        imPAComment = 24,
        imProfileComment = 24,
        imPROFILEATTR_COMP_AUTO_NUMBER = 248,
        imProfileContainerID = 89,
        imPACreationDateTime = 250,
        imPrAttrCreationTime = 250,
        imProfileAttributeID_CREATIONDATETIME = 250,
        imProfileCreationTime = 250,
        imPACSBoolean1 = 251,
        imPACSBoolean2 = 252,
        imPACSBoolean3 = 253,
        imPACSBoolean4 = 254,
        imPACSDate1 = 255,
        imPACSDate2 = 256,
        imPACSDate3 = 257,
        imPACSDate4 = 258,
        imPACSDouble1 = 259,
        imPACSDouble2 = 260,
        imPACSDouble3 = 261,
        imPACSDouble4 = 262,
        imPACSNumber1 = 263,
        imPACSNumber10 = 264,
        imPACSNumber11 = 265,
        imPACSNumber12 = 266,
        imPACSNumber13 = 267,
        imPACSNumber14 = 268,
        imPACSNumber15 = 269,
        imPACSNumber16 = 270,
        imPACSNumber2 = 271,
        imPACSNumber3 = 272,
        imPACSNumber4 = 273,
        imPACSNumber5 = 274,
        imPACSNumber6 = 275,
        imPACSNumber7 = 276,
        imPACSNumber8 = 277,
        imPACSNumber9 = 278,
        imPACSString29 = 279,
        imPACSString30 = 280,
        imPACSString31 = 281,
        imProfileAttrCustom31 = 96,
        imProfileCustom31 = 96,
        imProfileAttrCustom32 = 283,
        imProfileCustom32 = 283,
        imProfileAttrCustom33 = 284,
        imProfileAttrCustom34 = 285,
        imProfileAttrCustom35 = 286,
        imProfileAttrCustom36 = 287,
        imProfileCustomAttribute1 = 288,
        imProfileCustomAttribute10 = 289,
        imProfileCustomAttribute11 = 290,
        imProfileCustomAttribute12 = 291,
        imProfileCustomAttribute2 = 292,
        imProfileCustomAttribute3 = 293,
        imProfileCustomAttribute4 = 294,
        imProfileCustomAttribute5 = 295,
        imProfileCustomAttribute6 = 296,
        imProfileCustomAttribute7 = 297,
        imProfileCustomAttribute8 = 298,
        imProfileCustomAttribute9 = 299,
        imProfileCustomNumericAttribute1 = 300,
        imProfileCustomNumericAttribute2 = 301,
        imProfileCustomNumericAttribute3 = 302,
        imProfileCustomNumericAttribute4 = 303,
        imProfileDatabaseID = 304,
        imPrAttrNrDefaultSecurity = 17,
        imProfileDefaultSecurity = 17,
        imProfileAttrDescomp_id = 306,
        imPADescription = 3,
        imPrAttrNrDescription = 3,
        imProfileAttributeIDDescription = 3,
        imProfileDescription = 3,
        imProfileDisplayLanguage = 308,
        DMSAttributeAuthor = 309,
        imProfileAttributeID_DOCCLASSNUMBER = 310,
        imProfileDocEditDate = 311,
        imProfileDocLockState = 312,
        imProfileDocNumAndVer = 313,
        imProfileDocumentRef = 314,
        imProfileDocumentSubType = 315,
        imProfileDocumentTypeID = 316,
        imProfileEchoEnabled = 98,
        imPAEditProfileDateTime = 85,
        imProfileEditProfileTime = 85,
        imPAEditTime = 81,
        imProfileAttrEditTime = 81,
        imProfileEditTime = 81,
        imPROFILEATTR_EMAILID = 320,
        imProfileAttrExtendedClass16 = 321,
        imProfileAttrExtendedClass17 = 322,
        imProfileAttrExtendedClass18 = 323,
        imProfileAttrExtendedClass19 = 324,
        imProfileAttrExtendedClass20 = 325,
        imProfileAttrExtendedClass21 = 326,
        imProfileAttrExtendedClass22 = 327,
        imProfileAttrExtendedClass23 = 328,
        imProfileAttrExtendedClass24 = 329,
        imProfileAttrExtendedClass25 = 330,
        imProfileAttrExtendedClass26 = 331,
        imProfileAttrExtendedClass27 = 332,
        imPAExtension = 82,
        imProfileExtension = 82,
        imPAExternalAsNormal = 103,
        imProfileExternalAsNormal = 103,
        imPAFileDateTime = 335,
        imPAFileEditDateTime = 336,
        imPAFileName = 337,
        imPAFolderParent = 338,
        imProfileForceCheckIn = 339,
        imProfileFrozen = 340,
        imProfileFullText = 83,
        imPAHasAttachment = 102,
        imProfileHasAttachment = 102,
        imProfileAttributeIsRecord = 343,
        imProfileAttributeLanguage = 344,
        imPAICustom01 = 345,
        imPAICustom02 = 346,
        imPAICustom03 = 347,
        imPAICustom04 = 348,
        imPAICustom05 = 349,
        imPAICustom06 = 350,
        imPAICustom07 = 351,
        imPAICustom08 = 352,
        imPAICustom09 = 353,
        imPAICustom10 = 354,
        imPAICustom11 = 355,
        imPAICustom12 = 356,
        imPAICustom13 = 357,
        imPAICustom14 = 358,
        imPAICustom15 = 359,
        imPAICustom16 = 360,
        imPAICustom17 = 361,
        imPAICustom18 = 362,
        imPAICustom19 = 363,
        imPAICustom20 = 364,
        imPAICustom21 = 365,
        imPAImanFilesDateTime = 366,
        imImpPltDocSubType = 367,
        imPAIndexable = 14,
        imProfileIndexable = 14,
        imPAIndexFlags = 369,
        imPAIndexing = 370,
        imProfileInUse = 21,
        imPAInUseBy = 19,
        imProfileInUseBy = 19,
        imProfileInUseByDescription = 80,
        imPAIsExternal = 101,
        imProfileIsExternal = 101,
        imPROFILEATTR_LANGUAGE = 375,
        imProfileLanguage = 375,
        imProfileAttributeIDLAST = 376,
        imProfileAttributeID_LASTEDITDATETIME_SERVER = 377,
        imProfileLastUserDescription = 79,
        imPALocalFileExists = 379,
        imProfileLocalPath = 380,
        imPALockStatus = 381,
        imProfileMarkedForArchive = 97,
        imProfileMatter = 383,
        imPAMessageID = 384,
        imPROFILEATTR_MESSAGEID = 384,
        imProfileMessageID = 384,
        imProfileAttributeIDMessageUniqueID = 100,
        imProfileMessageUniqueID = 100,
        imProfileModifyTime = 386,
        imPAName = 4,
        imPrAttrNrName = 4,
        imProfileAttrDocName = 4,
        imProfileName = 4,
        name = 4,
        imPANetNode = 20,
        imProfileNetNode = 20,
        imPrAttrNrCheckInUser = 389,
        imPrAttrNrCreationDateGmt = 390,
        imPrAttrNrDBNo = 391,
        imPrAttrNrModificationDate = 392,
        imPrAttrNrModificationDateGmt = 393,
        imPrAttrNrOwner = 394,
        imProfileOwner = 394,
        imPrAttrNrReference = 395,
        imPrAttrNrTypist = 396,
        imProfileAttributeID_TYPIST = 396,
        imProfileTypist = 396,
        imPAID = 397,
        imProfileObjectCreationDate = 398,
        imProfileObjectModifyDate = 399,
        imPAOffsiteFlags = 400,
        imProfileOperatorDescription = 75,
        imProfileAttributeID_ORIGINATIONDATE = 402,
        imProfileAttributeIDParentFolder = 403,
        imProfileAttrPractice = 404,
        imProfileAttrPracticeDescomp_id = 405,
        imProfilePrivilegedData = 406,
        imProAttrClientName = 407,
        imProAttrNotYetDefined = 408,
        PROFILE_AUTHOR = 409,
        PROFILE_AUTHORNAME = 410,
        PROFILE_CLASS = 411,
        PROFILE_CLASS_DESC = 412,
        PROFILE_CREATE_DATE = 413,
        PROFILE_CUSTOM_29 = 414,
        PROFILE_CUSTOM_30 = 415,
        PROFILE_CUSTOM_B_1 = 416,
        PROFILE_CUSTOM_B_2 = 417,
        PROFILE_CUSTOM_C_1 = 418,
        PROFILE_CUSTOM_C_10 = 419,
        PROFILE_CUSTOM_C_2 = 420,
        PROFILE_CUSTOM_C_3 = 421,
        PROFILE_CUSTOM_C_4 = 422,
        PROFILE_CUSTOM_C_5 = 423,
        PROFILE_CUSTOM_C_6 = 424,
        PROFILE_CUSTOM_C_7 = 425,
        PROFILE_CUSTOM_C_8 = 426,
        PROFILE_CUSTOM_C_9 = 427,
        PROFILE_CUSTOM_D_1 = 428,
        PROFILE_CUSTOM_D_2 = 429,
        PROFILE_CUSTOM_I_1 = 430,
        PROFILE_CUSTOM_I_2 = 431,
        PROFILE_CUSTOM_N_1 = 432,
        PROFILE_CUSTOM_N_2 = 433,
        imProfileProfileDate4 = 434,
        PROFILE_DEFAULT_ACCESS = 435,
        PROFILE_EDITOR = 436,
        PROFILE_EDITORNAME = 437,
        PROFILE_EXTENSION = 438,
        PROFILE_LIBRARY = 439,
        PROFILE_MODIFY_DATE = 440,
        PROFILE_MODIFY_TIME = 441,
        PROFILE_NETWORK_LOCATION = 442,
        imProfileAttributeID_PROFILER = 443,
        PROFILE_SECURITY = 444,
        PROFILE_SUBTYPE = 445,
        PROFILE_TYPE = 446,
        imProfileProjectItemParentSid = 105,
        imProfileProjectItemSid = 104,
        imProfileRetentionTime = 449,
        imPASaveLaterActionID = 450,
        imProfileAttributeIDSCOPE = 451,
        imProfileAttrSecurity = 452,
        imProfileSecurityType = 453,
        imPrAttrSTGI = 454,
        imPrAttrSTGII = 455,
        imPrAttrSTGIII = 456,
        imPrAttrSTGIV = 457,
        imPrAttrSTGIX = 458,
        imPrAttrSTGV = 459,
        imPrAttrSTGVI = 460,
        imPrAttrSTGVII = 461,
        imPrAttrSTGVIII = 462,
        imPrAttrSTGX = 463,
        imPrAttrSTGXI = 464,
        imPrAttrSTGXII = 465,
        imProfileSubClassDescription = 78,
        imProfileAttrSubPractice = 467,
        imProfileAttrSubPracticeDescomp_id = 468,
        imPASubType = 84,
        imPrAttrSubType = 84,
        imProfileAttributeID_SUBTYPE = 84,
        imProfileSubType = 84,
        imProfileSubTypeNum = 84,
        imProfileTypeDescription = 76,
        imProfileAttributeID_TYPENAME = 471,
        imProfileWorkspaceID = 472,
        wsCheckOutUserID = imProfileCheckOutUserID,   // the checkout user's ID under the add-in's name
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

    /// <summary>Security rights by rank, compared as numbers with IManUserACL.Right / IManGroupACL.Right (imAccessRight).</summary>
    public enum imSecurityRight
    {
        imSecRightChange = imAccessRight.imRightReadWrite,
    }

    /// <summary>Object types under their other names (the imObjectType values).</summary>
    public enum ewObjectType
    {
        ewOTWorkspace = imObjectType.imTypeWorkspace,
    }

    /// <summary>Object type constants of the client's folder views.</summary>
    public static class CWSObjectType
    {
        /// <summary>A virtual folder: a search folder, whose documents come from its saved search.</summary>
        public const imObjectType WSVirtualFolder = imObjectType.imTypeDocumentSearchFolder;
    }
}
