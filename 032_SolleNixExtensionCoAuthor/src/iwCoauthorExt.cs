/*
 * Declares the shared contract for a co-authoring extension: an access-right enum, four
 * event-handler delegates with their argument classes, a static Constants holder and a set of
 * interfaces over documents, sessions, libraries, users, permissions, e-mail and commands. Nothing
 * here runs logic; the only derived values are the window-message ids built from WM_USER. A
 * command implements IfIWorkManagedCommand and receives an IfIWorkContextItems bag keyed by the
 * ContextItem strings, plus IfWorkOptions for settings and e-mail templates. It reaches documents
 * through sessions and libraries. Work it cannot do itself is handed back to the host through
 * events whose args the handler may fill in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;







namespace SolleNix.Extension.CoAuthor
{
    #region Public Enums

    /// <summary>
    /// Access levels passed to IfIWorkUserPermissions.Add for one e-mail address. Only DenyAll has
    /// an explicit value, so the rest count up from it: Read is 1, ReadWrite 2, FullControl 3.
    /// </summary>
    public enum IWorkAccessRight
    {
        /// <summary>
        /// Being 0, DenyAll is also what default(IWorkAccessRight) and an unassigned field of this
        /// type hold, so a permission left unset reads as no access.
        /// </summary>
        DenyAll = 0,
        Read,
        ReadWrite,
        FullControl
    }

    #endregion Public Enums

    #region Public Delegates

    /// <summary>
    /// Signature for user-lookup requests. The matching args carry the parent window, library,
    /// lookup text, caption and a multiple-selection flag, and they expose a settable Selections
    /// array so the handler can return what was picked.
    /// </summary>
    public delegate void WUserLookupNotificationHandler(object sender, WUserLookupNotificationArgs e);
    /// <summary>
    /// Signature for the RevisionCompare event that both IfCoAuthorHistoryCmd and
    /// IfCoAuthorWorklistCmd declare; the args name the two files to compare.
    /// </summary>
    public delegate void WFileCompareNotificationHandler(object sender, WFileCompareNotificationArgs e);
    /// <summary>
    /// Signature for IfCoAuthorCheckinCmd.CheckinAsNewDocument. Its args include a settable
    /// NewDocument, so the handler can pass the created document back to the code that raised the
    /// event.
    /// </summary>
    public delegate void WCheckinAsNewDocumentNotificationHandler(object sender, WCheckinAsNewDocumentNotificationArgs e);
    /// <summary>
    /// Shared signature for the open, unlock, stop, share and sync events; the args hold only the
    /// affected document.
    /// </summary>
    public delegate void WDocumentNotificationHandler(object sender, WDocumentNotificationArgs e);

    #endregion Public Delegates

    #region Constants

    /***************************
     *                         *
     *          Constants      *
     *                         *
     ***************************/
    public static class Constants
    {
        #region Private Fields

        #endregion Private Fields

        #region Public Classes

        /**
         * Work Registry Key Constants
         * Common subkeys
		 */
        public class WorkRegKey
        {
            /// <summary>
            /// Subkey paths are written without a hive prefix, so the code that opens them chooses
            /// the root. Verbatim strings keep the single backslashes as separators.
            /// </summary>
            public const string KEY_COAUTHOR_AUTOCOMPLETE = @"software\jaldenex\worksite\8.0\imanext\autocompleteex\coauthoring";
            public const string KEY_ECHO = @"software\jaldenex\worksite\8.0\common\general\echo";
            public const string KEY_ADVANCED_OPTIONS = @"software\jaldenex\worksite\8.0\common\advanced options";
            public const string KEY_OPTIONS = @"software\jaldenex\worksite\8.0\common\options";
            /// <summary>
            /// Unlike most neighbouring keys this path has no version segment, so the install
            /// location is looked up the same way whatever version keys exist.
            /// </summary>
            public const string KEY_INSTALLPATH = @"software\jaldenex\worksite\client\common\installroot";
            public const string KEY_IMANEXT = @"software\jaldenex\worksite\8.0\imanext";
            /// <summary>
            /// KEY_COAUTHORWORKLIST and KEY_COAUTHORHISTORY below are child paths of this key,
            /// built by appending one segment to the same text.
            /// </summary>
            public const string KEY_COAUTHOR = @"software\jaldenex\worksite\8.0\CoAuthoring";
            public const string KEY_COAUTHORWORKLIST = @"software\jaldenex\worksite\8.0\CoAuthoring\worklist";
            public const string KEY_COAUTHORHISTORY = @"software\jaldenex\worksite\8.0\CoAuthoring\history";
            /// <summary>
            /// The online and offline command keys are siblings that differ only in the last
            /// segment; keep both in step when one changes.
            /// </summary>
            public const string KEY_ONLINE_ADDIN_COMMANDS = @"software\jaldenex\worksite\add-ins\commands\online";
            public const string KEY_OFFLINE_ADDIN_COMMANDS = @"software\jaldenex\worksite\add-ins\commands\offline";
            public const string KEY_OFFSITE = @"software\jaldenex\worksite\client\offsite";
            public const string KEY_PORTABLE = @"software\jaldenex\worksite\8.0\common\general\portable";
            public const string KEY_EMM_CONFIG = @"software\jaldenex\worksite\8.0\EMM\config";
            /// <summary>
            /// Standard Windows location under which mail clients register; its name shape matches
            /// Keyword.OutlookMailClient, which holds a client display name.
            /// </summary>
            public const string KEY_MAIL_CLIENT = @"software\clients\mail";

            /* Coauthoring Network Location Device Key*/
            public const string KEY_NP_COAUTHOR = @"software\weldavo\work\10.0\client\CoAuthoring";
            /* Template folder location for create from template in SaaS account */
            public const string KEYVALUE_ECHO_DIRECTORY = @"ECHO_DIRECTORY";
            /// <summary>
            /// The KEYVALUE_ constants are value names read inside one of the keys above, not
            /// subkeys; this class does not tie each value name to a particular key.
            /// </summary>
            public const string KEYVALUE_ONEDRIVE_MOUNTINGPATH = @"OneDrive Mounting Path";
            public const string KEYVALUE_PATH = @"path";
            public const string KEYVALUE_DEBUGLOG = @"DebugLog";
            public const string KEYVALUE_VERBOSELOG = @"VerboseLog";
            public const string KEYVALUE_DEBUGLOGPATH = @"DebugLogPath";
            public const string KEYVALUE_WINDOWPLACEMENT = @"WindowPlacement";
            public const string KEYVALUE_SPLITTERDISTANCE = @"SplitterDistance";
            public const string KEYVALUE_SORTINGFIELD = @"SortingField";
            public const string KEYVALUE_ASCENDING = @"Ascending";
            public const string KEYVALUE_ONENOTE_FILESHAREPATH = @"OneNote Fileshare Path";
            public const string KEYVALUE_OFFSITE_INSTALLED = @"Is OffSite installed";
            /* Used for SPFS Integration */
            public const string KEYVALUE_ONEDRIVE_SERVICERESOURCE = @"OneDriveServiceResource";
            public const string KEYVALUE_ONEDRIVE_SERVICEENDPOINT = @"OneDriveServiceEndPoint";

            public const string KEYVALUE_HIDDEN_FEATURES = @"HiddenFeatures";
            public const string KEYVALUE_PORTABLE_DIRECTORY = @"PORTABLE_DIRECTORY";

            public const string KEYVALUE_REVIEWINOUTLOOK = @"ReviewInOutlook";
            public const string KEYVALUE_FORCEFILEONSEND = @"ForceFileOnSend";

            public const string KEYVALUE_EMAISENDER = @"EmailSender";

			public const string KEYVALUE_LOGTOFILE = @"LogToFile";
            public const string KEYVALUE_CONFIGURABLE_TENANT_CONNECT = @"ConfigurableTenantConnect";

            /// <summary>
            /// A single bare segment rather than a path, so it cannot be opened as a key by itself.
            /// </summary>
            public const string KEY_OPTIONTAG_COAUTHOR = @"coauthoring";

            /* Used for ST Integration */
            public const string KEYVALUE_ONEDRIVE_ONPREMHOST = @"OneDriveOnPremHost";
            public const string KEYVALUE_ONEDRIVECLIENTID = @"OneDriveClientID";
            public const string KEYVALUE_ONEDRIVERETURNURL = @"OneDriveReturnUrl";
            public const string KEYVALUE_OPEN_IN_ONLINE_EXCEL = @"OpenInOnlineExcel";
            /// <summary>
            /// Value name for the flag that selects the China cloud; the matching ChinaCloud
            /// endpoints are in Adal.
            /// </summary>
            public const string KEYVALUE_ONEDRIVECHINACLOUD = @"OneDriveChinaCloud";

        }

		/**
		 * Misc
		 */
		public class Keyword
        {
            /// <summary>
            /// Plain folder and name segments, not paths. Several come in current and Legacy pairs
            /// (Company/LegacyCompany, Product/LegacyProduct, PortableRoot/LegacyPortableRoot), so
            /// code that must find older locations has both spellings to try.
            /// </summary>
            public const string PortableRoot = @"imPortable";
            public const string LegacyEchoRoot = @"NRTEcho";
            public const string TempRoot = @"BrivaVo";
            public const string CoAuthoringRoot = @"CoAuthoring";
            public const string LoggingRoot = @"Logs";
            public const string Company = @"weldaVo";
            public const string Product = @"Work";
            public const string OneNoteRoot = @"OneNote";
            public const string LegacyCompany = @"Jaldenex";
            public const string LegacyProduct = @"WorkSite";
            public const string LegacyPortableRoot = @"NRPortbl";
            public const string Templates = @"Templates";
            public const string OutlookMailClient = @"Microsoft Outlook";
        }


        /**
         * IM Application ProgIDs
         */
        public class ApplicationProgID
        {
            /// <summary>
            /// COM ProgIDs in the usual Component.Application form; they name automation servers by
            /// class, so one constant covers every installed version that registers that ProgID.
            /// </summary>
            public const string Word = @"Word.Application";
            public const string Excel = @"Excel.Application";
            public const string PowerPoint = @"PowerPoint.Application";
            public const string Outlook = @"Outlook.Application";
            public const string OneNote = @"OneNote.Application";
        }

        public class Adal
        {
            public const string ClientID = @"YOUR_CLIENT_ID";
            public const string ReturnUrl = @"http://www.vendor.example/";
            /// <summary>
            /// Microsoft Graph root used as the token resource for the global cloud.
            /// </summary>
            public const string Resource = @"https://graph.microsoft.com";
            /// <summary>
            /// The common authority path accepts accounts from any tenant instead of a single fixed
            /// one.
            /// </summary>
            public const string Authority = @"https://login.microsoftonline.com/common/oauth2/authorize";
            /// <summary>
            /// China cloud counterparts of Resource and Authority; ChinaCloudBaseUrl adds the v1.0
            /// API path, while no base URL for the global cloud is declared here.
            /// </summary>
            public const string ChinaCloudResource = @"https://microsoftgraph.chinacloudapi.cn";
            public const string ChinaCloudAuthority = @"https://login.chinacloudapi.cn/common/oauth2/authorize";
            public const string ChinaCloudBaseUrl = @"https://microsoftgraph.chinacloudapi.cn/v1.0";
            public const string TenantBaseUrl = @"{0}/_api/v2.0/me";
        }

        /// <summary>
        /// Custom Extended Command Names
        /// </summary>
        public class CustomCommandName
        {
            /// <summary>
            /// Name string for the extended compare command; the file pair it works on travels in
            /// WFileCompareNotificationArgs.
            /// </summary>
            public const string Compare = @"CompareFile";
        }


        /**
		 * Misc max
		 */
        public class Max
        {
            /// <summary>
            /// Plain int limits with no unit stated here. Callers must apply the unit their own
            /// code expects.
            /// </summary>
            public const int FileNameLen = 100;

            /* AutoComplete */
            public const int AutoCompleteEntries = 100;
            public const int SyncWaitTime = 30;

        }

        public class OneDriveRegKey
        {
            /// <summary>
            /// Ordinary escaped strings rather than verbatim ones; "\\" yields a single backslash,
            /// so the paths have the same form as the verbatim keys in WorkRegKey.
            /// </summary>
            public const string KEY_ACCOUNTS = "Software\\Microsoft\\OneDrive\\Accounts";
            /// <summary>
            /// AllFilesystemObjects\shell is the Windows class key whose verbs apply to both files
            /// and folders.
            /// </summary>
            public const string KEY_SHELL = "AllFilesystemObjects\\shell";
            public const string KEYVALUE_BUSINESS = "Business";
            public const string KEYVALUE_USERFOLDER = "UserFolder";

            /// <summary>
            /// Ends with a dot, so it is a prefix that has further text appended to form a full
            /// verb or key name.
            /// </summary>
            public const string KEYVALUE_SPFS_CONTEXTMENU = "SPFS.ContextMenu.";
            /// <summary>
            /// AppliesTo is the shell verb value that holds a condition restricting which items
            /// show the verb.
            /// </summary>
            public const string KEYVALUE_APPLIESTO = "AppliesTo";


        }

        public class UserMessage
        {
            /// <summary>
            /// 0x0400 is 1024, the first message id Windows leaves free for a window class's
            /// private use. Values below it belong to the system.
            /// </summary>
            public const uint WM_USER = 0x0400;
            /// <summary>
            /// 1024 + 1 = 1025; the posting side and the receiving window must use the same number,
            /// as it means nothing outside that pair.
            /// </summary>
            public const uint WM_DOCUMENT_MODIFY_NOTIFICATION = WM_USER + 1;
            /// <summary>
            /// 1024 + 2 = 1026; add any new message as the next offset so the ids stay distinct.
            /// </summary>
            public const uint WM_DOCUMENT_COAUTHORSHARE_NOTIFICATION = WM_USER + 2;
        }

        /// <summary>
        /// Windown name to refresh after checkin/checkout/save-as completes. 
        /// This is to fix defect 900367.
        /// </summary>
        public class KnownWindowName
        {
            /// <summary>
            /// Window class names of the refresh windows, looked up by class rather than by title.
            /// Each app-specific name is WeldaVoRefreshWindow's text with an app suffix.
            /// </summary>
            public const string WordRefreshWindow = @"WeldaVoWndClassWORD";
            public const string ExcelRefreshWindow = @"WeldaVoWndClassEXCEL";
            public const string PowerPointRefreshWindow = @"WeldaVoWndClassPPT";

            public const string WeldaVoRefreshWindow = @"WeldaVoWndClass";
        }

        /// <summary>
        /// Keys for IfIWorkContextItems. In this class each block comment follows the constant it
        /// describes rather than preceding it, so read a comment with the line above it. Casing
        /// differs between keys (iManExt and IManExt); keep each string exact, since whether
        /// lookups ignore case depends on the context implementation.
        /// </summary>
        public static class ContextItem
        {
            /**************************
             * Context Items
             *************************/
            public const string g_bstrApplicationType = "ApplicationName";
            /// <summary>
            /// Key for the current application mode; the AppMode.CollaborativeModeSwitch and
            /// AppMode.Operation keys below extend the same dotted prefix.
            /// </summary>
            public const string g_bstrAppMode = "IManExt.AppMode";

            /*
             * IManExt.AppMode: Current Application mode
             * -not officially documented
             */
            public const string g_bstrAppModeCollaborativeModeSwitch = "IManExt.AppMode.CollaborativeModeSwitch";

            /*
             * IManExt.AppMode.CollaborativeModeSwitch
             * -not officially documented
             */
            public const string g_bstrAppModeOperation = "IManExt.AppMode.Operation";

            /*
             * IManExt.AppMode.Operation - Active operation performed by the extension
             * - no docs
             */
            public const string g_bstrAppName = "AppName";

            /*
             * Sandbox Name used by the Applications
             */
            public const string g_bstrICommandHandled = "IManExt.ICommandHandled";

            /*
             * IManExt.ICommandHandled
             * -not documented
             */
            public const string g_bstrCalledFromICommand = "IManExt.CalledFromICommand";

            /*
             * Indicator if the current command is invoked from
             * ICommand - called by ICommandHandler
             * - not documented
             */
            public const string g_bstrCalledFromIntegration = "IManExt.CalledFromIntegration";

            /*
             * Indicator if the current command is invoked from
             * ICommand - called by Worklise
             * - not documented
             */

            public const string g_bstrCheckinAsNewDocOrNewVer = "IManExt.CheckinAsNewDocOrNewVer";

            /*
             * IManExt.CheckinAsNewDocOrNewVer
             * -Name of the office document (xls, doc, ppt)
             * - no docs
             */
            public const string g_bstrCheckInCmdCheckinDisposition = "iManExt.CheckInCmd.CheckinDisposition";

            /*
             * CheckinDisposition
             * -0 (default): check in as regular doc
             * -1 (Check in as Replacement)
             * -2 (Check int as New Ver)
             */
            public const string g_bstrCheckinCmdCheckInOption = "IManExt.CheckinCmd.CheckInOption";

            /*
             * Checkin Commands drop down handler options
             *  
             * -No doc, but listed in the properties
             */
            public const string g_bstrCheckinCmdNoCmdUI = "IManExt.CheckinCmd.NoCmdUI";
            /// <summary>
            /// Key for default check-in comments; g_bstrCheckoutCmdComments is the check-out
            /// counterpart.
            /// </summary>
            public const string g_bstrCheckInComments = "IManExt.CheckIn.Comments";

            /* IManExt.CheckIn.Comments
             * -Default comments
             * - Not documented
             */

            public const string g_bstrCheckedinDocuments = "CheckedinDocuments";
            /// <summary>
            /// Per its trailing comment, 0 means check in as a new version and 1 allows replacing
            /// the original, matching the two check-in families on IfIWorkDocument.
            /// </summary>
            public const string g_bstrCheckInEnableReplaceOriginal = "IManExt.CheckIn.EnableReplaceOriginal";

            /*
             * IManExt.CheckIn.EnableReplaceOriginal
             * -0 (DDefault): CheckIn As New version
             * -1: CanCheckinAsReplacement
             * - not documented
             */
            public const string g_bstrCoauthoringDocument = "CoAuthoringDocument";

            /*
             * CoAuthoringDocument
             * -Filled for COAuthorStop and COAuthorUnlock with DOCUMENT!!!!
             * -no doc
             */
            public const string g_bstrDestinationObject = "DestinationObject";

            /*
             * DestinationObject
             * - The object that the command will do work on
             * - no doc
             */
            public const string g_bstrExportCmdLinkPrediction = "IManExt.ExportCmd.LinkPrediction";

            /*
             * ExportCmd.LinkPrediction
             * - Not documented
             */
            public const string g_bstrExportCmdPredictedLink = "IManExt.ExportCmd.PredictedLink";

            /*
             * ExportCmd.PredictedLink
             * - Not Documented
             */
            public const string g_bstrICommandExecuteResult = "IManExt.ICommandExecuteResult";

            /*
             * ICommandExecuteResult - Result of flow after executing the ICommand
             * - COAuthor does not use this?
             * - not documented
             * Initial Value - DidNotExecute
             */
            public const string g_bstrIManDestinationObject = "IManDestinationObject";

            /*
             * Used by ICommandHandler --DestinationObject/NewDestinationObject...
             * 
             * - not documented 
             */
            public const string g_bstrIMANDMS = "IMANDMS";

            /*
             * List of Database names that are full text indexed(from Context OR Running process). List of 
             * this is in below key(g_bstrSearchedDatabases) under bstrIManStrings
             */
            public const string g_bstrIManFolderSearchParameters = "FolderSearchParameters";
            /// <summary>
            /// Import keys share the IManExt.Import prefix; g_bstrImportDuplicateProfileFromDoc
            /// further down belongs to the same group.
            /// </summary>
            public const string g_bstrImportDocDescription = "IManExt.Import.DocDescription";
            public const string g_bstrImportedDocument = "ImportedDocument";
            public const string g_bstrImportFileName = "IManExt.Import.FileName";
            public const string g_bstrIntegration = "IManExt.Integration";
            public const string g_bstrKnownAppMode = "KnownAppMode";
            /// <summary>
            /// Monitoring keys all use the lower-case iManExt prefix and must be looked up with
            /// that exact spelling.
            /// </summary>
            public const string g_bstrMonitorKeepCheckedoutDocs = "iManExt.MonitorKeepCheckedoutDocs";
            public const string g_bstrMonitorOpenDocs = "iManExt.MonitorOpenDocs";
            public const string g_bstrMonitorProcessHoldingOpenDocs = "iManExt.MonitorProcessesHoldingOpenDocs";
            public const string g_bstrMonitorProcessHoldingReadOnlyDocs = "iManExt.MonitorProcessesHoldingReadOnlyOpenDocs";
            /// <summary>
            /// Its trailing comment lists the special file types this key can carry.
            /// </summary>
            public const string g_bstrNewApplicationFileType = "iManExt.NewApplicationFileType";

            /*
             * NewApplicationFileType
             * -Special Extended Command file type:typeNoCachedDoc,typeEchoDoc,typeTextSearchDoc
             * 
             * - Not Documents
             */
            public const string g_bstrNewDestinationObject = "NewDestinationObject";

            /*
             * Name of the requested new OBject. Also the result of executing the command
             * -no doc
             */
            public const string g_bstrNewDocuments = "IManExt.NewDocuments";
            /// <summary>
            /// Key for the document used by the new-version command; g_bstrNRTDMS and
            /// g_bstrNRTSessions below are separate keys for the NRT DMS and its sessions.
            /// </summary>
            public const string g_bstrNewVersionCmdDocument = "IManExt.NewVersionCmd.Document";
            public const string g_bstrNRTDMS = "NRTDMS";
            public const string g_bstrNRTSessions = "NRTSessions";
            /// <summary>
            /// Key for the parent window; the event args classes likewise carry a ParentWindow as
            /// an IntPtr handle.
            /// </summary>
            public const string g_bstrParentWindow = "ParentWindow";

            // see jira CM-14362
            /*
             * This item is to fix bug 900366. This key will have the list of WorkSite windows to be refreshed after command completes
             * like close document, save as, check in, check out,
             * close folder, delte folder/document.
             */

            public const string g_bstrRefresh = "IManExt.Refresh";
            /// <summary>
            /// Refresh keys: per the block comment above g_bstrRefresh, that key holds the windows
            /// to refresh after a command completes.
            /// </summary>
            public const string g_bstrRefreshFolder = "IManExt.RefreshFolder";
            public const string g_bstrRemovedIManObjectIDs = "IManExt.RemovedIManObjectIDs";
            public const string g_bstrRequestNewDestinationObject = "RequestNewDestinationObject";
            /// <summary>
            /// Holds the same text as g_bstrSearchedParam further down, so both constants address
            /// one context entry and a write through either is seen through the other.
            /// </summary>
            public const string g_bstrSearchParameters = "SearchParameters";
            public const string g_bstrSearchTerms = "SearchTerms";
            /// <summary>
            /// Keys with the IManExt2 prefix sit beside IManExt ones; the digit is part of the key
            /// and cannot be dropped.
            /// </summary>
            public const string g_bstrSelectableObjectTypes = "IManExt2.BrowseCmd.SelectableObjectTypes";
            public const string g_bstrSelectedFolderObject = "SelectedFolderObject";
            public const string g_bstrSelectedIManContents = "SelectedIManContents";
            public const string g_bstrSelectedIManObject = "SelectedIManObject";
            public const string g_bstrSelectedIManObjects = "SelectedIManObjects";
            public const string g_bstrSelectedIManSession = "SelectedIManSession";
            /// <summary>
            /// The NRT keys parallel the IMan selection keys above for the NRT object model.
            /// </summary>
            public const string g_bstrSelectedNRTDocuments = "SelectedNRTDocuments";
            public const string g_bstrSelectedNRTSessions = "SelectedNRTSessions";
            public const string g_bstrSelectedObjects = "IManExt2.BrowseCmd.SelectedObjects";

            /*
             * Result from ViewCmdProc
             * - not documented o work only
             */
            public const string g_bstrSelectedString = "IManExt.SelectedString";

            /*
             * Lookupd String Result (not used very often). Not Documented
             * - not documented
             */
            public const string g_bstrSelectionDlgCaption = "IManExt.SelectionDlg.Caption";
            /// <summary>
            /// The SelectionDlg keys configure and return results from the selection dialog; all
            /// share the IManExt.SelectionDlg prefix.
            /// </summary>
            public const string g_bstrSelectionDlgDatabasesArray = "IManExt.SelectionDlg.DatabasesArray";
            public const string g_bstrSelectionDlgEnableExternalOption = "IManExt.SelectionDlg.EnableExternalOption";
            public const string g_bstrSelectionDlgEnableSelDatabases = "IManExt.SelectionDlg.EnableSelDatabases";
            public const string g_bstrSelectionDlgHideSelDatabasesMsg = "IManExt.SelectionDlg.HideSelDatabasesMsg";

            /*
             * Work --for Multiple selection
             */
            public const string g_bstrSelectionDlgLookupString = "IManExt.SelectionDlg.LookupString";
            /// <summary>
            /// Flag key for multiple selection in the dialog; g_bstrMultiplSelection further down
            /// is a different key (IManExt2.MultiFileSelection).
            /// </summary>
            public const string g_bstrSelectionDlgMultipleSelection = "IManExt.SelectionDlg.MultipleSelection";
            public const string g_bstrSelectionDlgObject = "IManExt.SelectionDlg.Object";
            public const string g_bstrSelectionDlgParentAlias = "IManExt.SelectionDlg.ParentAlias";
            public const string g_bstrSelectionDlgRestrictToItems = "IManExt.SelectionDlg.RestrictToItems";
            public const string g_bstrSelectionDlgSearchCriteria = "IManExt.SelectionDlg.SearchCriteria";
            public const string g_bstrSelectionDlgSelectedObjects = "IManExt.SelectionDlg.SelectedObjects";
            public const string g_bstrSelectionDlgSelectedString = "IManExt.SelectionDlg.SelectedString";
            public const string g_bstrSelectionDlgShowEnabledOnly = "IManExt.SelectionDlg.ShowEnabledOnly";

            /*
             * Lookup Command Ext Options
             * - not used
             */
            public const string g_bstrSelectionDlgShowExternalOption = "IManExt.SelectionDlg.ShowExternalOption";
            /// <summary>
            /// Serialized forms of the folder and general search parameters, held under their own
            /// keys next to the object-valued ones.
            /// </summary>
            public const string g_bstrSerializedIManFolderSearchParameters = "SerializedFolderSearchParameters";
            public const string g_bstrSerializedSearchParameters = "SerializedSearchParameters";
            public const string g_bstrWindowTitle = "IManExt2.BrowseCmd.WindowTitle";
            public const string g_bstrCheckedoutDocuments = "CheckedOutDocuments";
            /// <summary>
            /// Key for string data; per the block comment above g_bstrIMANDMS, the list of searched
            /// databases sits beneath it.
            /// </summary>
            public const string g_bstrIManStrings = "IManStrings";

            /*
             * Used in May 2009, Software release and to search  synched up documents. List of those
             * are Below key - g_bstrIManDatabases
             */
            public const string g_bstrProfileList = "WeldaVo.ProfileList";
            /// <summary>
            /// Constant name kept as it stands; its value addresses the search scope object.
            /// </summary>
            public const string g_bstrSearchScoe = "SDSearchCmd.ScopeObject";

            //COAuthor -Context from Affinityis a List of the databases that were searched. Some of them could be not indexed.
            public const string g_bstrSearchString = "IManExtSearch.SearchString";
            /// <summary>
            /// Key for the search client object; the block comment above g_bstrNewFolderObject says
            /// a new folder object is passed to it.
            /// </summary>
            public const string g_bstrWESClient = "IManExtSearch.WESClient";
            public const string g_bstrWorklist = "Worklist";
            /*
             * MultipleSelection added for current version of the  Check In Options Dialog, and Save as options Dialog
             */
            public const string g_bstrMultiplSelection = "IManExt2.MultiFileSelection";

            /*
             * New Folder Object passed by DestinationCache workder to WESClient object
             */
            public const string g_bstrNewFolderObject = "iManExt.NewFolderObject";
            /// <summary>
            /// Same value as g_bstrSearchParameters above, so this is the same context entry under
            /// a second name.
            /// </summary>
            public const string g_bstrSearchedDatabases = "SearchedDatabases";
            public const string g_bstrSearchedParam = "SearchParameters";
            public const string g_bstrWebUrl = "WebUrl";
            /// <summary>
            /// Original and revised file names use the same words as the properties of
            /// WFileCompareNotificationArgs, so a compare request can be built from the context
            /// with no renaming.
            /// </summary>
            public const string g_bstrOriginalFileName = "OriginalFileName";
            public const string g_bstrRevisedFileName = "RevisedFileName";

            /**************************
             * Application (non-IM related)
             * g_bstrChangeAppMode
             *************************/
            public const string g_bstrCommandParam = "IManExt.CommandParameter";
            /// <summary>
            /// Keys for editors, viewers and a no-UI flag; g_bstrCmdNoUI is separate from
            /// g_bstrCheckinCmdNoCmdUI, which is specific to check-in.
            /// </summary>
            public const string g_bstrEditors = "IManExt.Editors";
            public const string g_bstrViewers = "IManExt.Viewers";
            public const string g_bstrCmdNoUI = "IManExt.CmdNoUI";
            public const string g_bstrCheckoutCmdComments = "IManExt.CheckoutCmd.Comments";

            /*
             * IManExt.CheckoutCmd.Comments --Default comments
             * - not documented
             */

            public const string g_bstrCheckedoutVersion = "IManExt.CheckedoutVersion";

            /*
             * IManExt.CheckedoutVersion
             * - Copy the latest version number to the extension
             * - not documented
             */
            public const string g_bstrImportDuplicateProfileFromDoc = "IManExt.Import.DuplicateProfileFromDoc";

            /*
             * IManExt.Import.DuplicateProfileFromDoc
             * - The Document Created
             * - not documented
             */
            public const string g_bstrOpenAfterShare = "IManExt.OpenAfterShare";

            // Co-authoring properties
            public const string g_bstrRequestCoauthoringPermission = "IManExt.RequestCoauthoringPermission";
            /// <summary>
            /// Uses a different prefix from the IManExt keys, so it belongs to another namespace of
            /// context items.
            /// </summary>
            public const string g_ReOpenCoAuthoringSynchronizedDocument = "weldaVo.ReOpenCoAuthoringSynchronizedDocument";

            /* CM-750 preserve back selected version number on collapse document */
            public const string g_bstrPreserveOldVersion = "IManExt.PreserveOldVersion";
        }

	    #endregion Public Classes

    }

    #endregion Constants

    #region == Interfaces ==
    /***************************
     *                         *
     *      Interfaces         *
     *                         *
     ***************************/

    public interface IfIWorkContextItems
    {

        /*
         *
         * Properties
        */
        object Context { get; }


        /*
         *
         * Members
        */
        bool IsOffSiteMode();
        /// <summary>
        /// Returns wrappers for the sessions known to the context; documents are reached through
        /// each session's libraries or its GetCoauthoredDocument.
        /// </summary>
        IfIWorkSession[] GetSessions();
        void RemoveSearchContextItems();
        /// <summary>
        /// Untyped lookup by a ContextItem key; the generic overloads below return the value
        /// already typed.
        /// </summary>
        object Item(string item);


        T Item<T>(string item);

        /// <summary>
        /// Overload that takes a fallback value, so callers can read an optional key without a
        /// separate presence check.
        /// </summary>
        T Item<T>(String item, T defaultValue);
        void Add(string item, object obj);
        void Remove(string item);
        void Set(string item, object value);
        void Dump();
    }
    /// <summary>
    /// Single entry point for extension commands. The checkin, history and worklist command
    /// interfaces extend it, so each runs through Execute with the context bag and the options
    /// reader.
    /// </summary>
    public interface IfIWorkManagedCommand
    {
	    /*
	     *
	     * Members
	    */
	    void Execute( IfIWorkContextItems ctx, IfWorkOptions options );
    }

    /// <summary>
    /// Addressing for one document: Nrl and Iwl give fixed forms, and CustomIwl builds a variant
    /// from a command, a suffix and a parameter.
    /// </summary>
    public interface IfIWorkDocumentLink
    {

        /*
         *
         * Properties
        */
        string Nrl { get; }
        string Iwl { get; }


        /*
         *
         * Members
        */
        string CustomIwl(string command, string suffix, string param);
    }

    /// <summary>
    /// Generic wrapper over a host object; IsOK lets callers test validity before touching Object,
    /// and the two shortcut flags tell content from folder shortcuts.
    /// </summary>
    public interface IfIWorkObject
    {
	    /*
	     *
	     * Properties
	    */
	    bool IsOK { get; }
	    bool IsContentShortcut { get; }
	    bool IsFolderShortcut { get; }
	    object Object { get; }
	    string ObjectID { get; }
    }

    /// <summary>
    /// One library: user lookups by id, full name or free text each return arrays, since a lookup
    /// may match several users or none.
    /// </summary>
    public interface IfIWorkLibrary
    {
	    /*
	     *
	     * Properties
	    */
	    object LibraryObject { get; }


	    /*
	     *
	     * Members
	    */
	    IfIWorkUser[] LookupUserByID(string id);
	    IfIWorkUser[] LookupUserByFullName(string fullName);
	    IfIWorkUser[] LookupUser(string user);
	    IfIWorkUser LoginUser { get; }
	    string Name { get; }
	    /// <summary>
	    /// Returns a profile caption for a numeric profile id; IfIWorkDocument.GetProfileValueByID
	    /// reads a value by the same kind of id.
	    /// </summary>
	    string ProfileCaption(int profileID);
	    string ServerName { get; }
    }

    /// <summary>
    /// Document wrapper covering check-out state, co-author paths, versions and the check-in and
    /// unlock actions the commands drive.
    /// </summary>
    public interface IfIWorkDocument
    {

        /*
         *
         * Properties
        */
        object DocumentObject { get; }
        bool CanCheckout { get; }
        bool IsCheckedOut { get; }
        /// <summary>
        /// Co-author check-out and integrated check-out each have their own path and file name
        /// pair, separate from CheckedoutPath and CheckoutPath.
        /// </summary>
        bool IsCoAuthorCheckedOut { get; }
        bool IsCheckedOutByMe { get; }
        string CoAuthorCheckoutPath { get; }
        string CoAuthorCheckoutFileName { get; }
        string IntegratedCheckoutPath { get; }
        string IntegratedCheckoutFileName { get; }
        IfIWorkLibrary Library { get; }
        IfIWorkUser CoAuthoringOwner { get; }
        IfIWorkDocumentLink DocumentLink { get; }
        bool IsLatestVersion { get; }
        IfIWorkDocument LatestVersion { get; }
        string FileExtension { get; }
        string WhereUsedDescription { get; }
        object WhereUsed { get; }
        string CheckedoutPath { get; }
        IfIWorkDocument CoAuthoredVersion { get; }
        bool CanView { get; }
        bool CanEdit { get; }
        string Description { get; }
        long Version { get; }
        long Number { get; }
        long Size { get; }
        DateTime CheckoutTime { get; }
        string CheckoutPath { get; }


        /*
         *
         * Members
        */


        void CheckoutTo(string localCheckoutPath);
        /// <summary>
        /// Check-out overloads add a comment and then a due date, so shorter calls leave those
        /// unset.
        /// </summary>
        void CheckoutTo(string localCheckoutPath, string checkoutComment);
        void CheckoutTo(string localCheckoutPath, string checkoutComment, DateTime dueDate);
        void UpdateCheckoutPath(string newCheckoutPath);
        /// <summary>
        /// Each check-in returns an IfIWorkDocument, so the caller gets the resulting document
        /// back. New-version and replace-original families mirror the CheckinDisposition and
        /// EnableReplaceOriginal context values; keepCheckedOut chooses whether the check-out stays
        /// after check-in.
        /// </summary>
        IfIWorkDocument CheckinAsNewVersionFrom(string checkinFilePath);
        IfIWorkDocument CheckinAsNewVersionFrom(string checkinFilePath, string checkinComment);
        IfIWorkDocument CheckinAsNewVersionFrom(string checkinFilePath, string checkinComment, bool keepCheckedOut);
        IfIWorkDocument CheckinReplaceOriginalFrom(string checkinFilePath);
        IfIWorkDocument CheckinReplaceOriginalFrom(string checkinFilePath, string checkinComment);
        IfIWorkDocument CheckinReplaceOriginalFrom(string checkinFilePath, string checkinComment, bool keepCheckedOut);
        /// <summary>
        /// Returns a bool rather than throwing, so callers must test the result to know whether the
        /// unlock took place.
        /// </summary>
        bool Unlock();
        void CoAuthorAddVersionHistory(string comment);
        /// <summary>
        /// Fills the supplied permissions object from the document's security; callers may call
        /// Clear on it first to start from empty.
        /// </summary>
        void ConvertSecurityToPermissions(IfIWorkUserPermissions permissions);
        void CoAuthorAddViewHistory(string comment);
        void CleanupPortable();
        void Refresh();
        object GetProfileValueByID(int profileID);
    }

    /// <summary>
    /// Session wrapper exposing its libraries and user id.
    /// </summary>
    public interface IfIWorkSession
    {

        /*
         *
         * Properties
        */
        object SessionObject { get; }
        IfIWorkLibrary[] Libraries { get; }
        string UserID { get; }


        /*
         *
         * Members
        */
        IfIWorkDocument GetCoauthoredDocument(string checkoutUrl, string portableRoot);
    }

    /// <summary>
    /// Folder wrapper; the flags let a command check whether a document can be imported into it
    /// before trying.
    /// </summary>
    public interface IfIWorkFolder
    {

        object FolderObject { get; }
        bool IsDocumentFolder { get; }
        bool IsDocumentSearchFolder { get; }
        bool CanImportDocument { get; }
    }

    public interface IfIWorkUser
    {

        /*
         *
         * Properties
        */
        object UserObject { get; }
        string ID { get; }
        string FullName { get; }
        string Email { get; }
    }

    /// <summary>
    /// Per-user rights keyed by e-mail address plus public and view flags. Add takes an
    /// IWorkAccessRight level, and the read and write checks answer per address.
    /// </summary>
    public interface IfIWorkUserPermissions
    {

        /*
         *
         * Properties
        */
        bool PublicPermission { get; set; }
        bool ViewPermission { get; set; }


        /*
         *
         * Members
        */
        void Clear();
        bool IsReadAllowed(String userEmail);
        bool IsWriteAllowed(String userEmail);
        void Add(String userEmail, IWorkAccessRight right);
    }

    /// <summary>
    /// Turns template text, such as what IfWorkOptions.GetEmailTemplate returns, into message text
    /// using the sender, document and link set on it. Attachments is read-only here, and
    /// AllowAttachment is a settable flag beside it.
    /// </summary>
    public interface IfIWorkEmailTransformer
    {

        /*
         *
         * Properties
        */
        string SenderName { get; set; }
        IfIWorkDocument DocumentObject { get; set; }
        string IWLLink { get; set; }
        string[] Attachments { get; }
        bool AllowAttachment { get; set; }


        /*
         *
         * Members
        */
        string Transform(string input);
    }

    /// <summary>
    /// Each notification takes recipients, a transformer for the body and a flag for reviewing in
    /// the mail client; the four methods share one signature and differ only in the event they
    /// announce.
    /// </summary>
    public interface IfCoAuthorEmailSender
    {


        /*
         *
         * Members
        */
        void NotifyOnStart(string[] emailToList, IfIWorkEmailTransformer transformer, bool reviewInEmailClient);
        void NotifyOnFinish(string[] emailToList,IfIWorkEmailTransformer transformer, bool reviewInEmailClient);
        void NotifyOnCancel(string[] emailToList, IfIWorkEmailTransformer transformer, bool reviewInEmailClient);
        void NotifyOnRequestAccess(string[] emailToList, IfIWorkEmailTransformer transformer, bool reviewInEmailClient);
    }

    /// <summary>
    /// Does not extend IfIWorkEmailTransformer, so a finish transformer implements both interfaces
    /// to supply the new document along with the common fields.
    /// </summary>
    public interface IfCoAuthorFinishTransformer
    {

        /*
         *
         * Properties
        */
        IfIWorkDocument NewDocumentOjbect { get; set; }
    }

    /// <summary>
    /// Declares the same event set as IfCoAuthorWorklistCmd, so a host can attach one set of
    /// handlers to either command.
    /// </summary>
    public interface IfCoAuthorHistoryCmd : IfIWorkManagedCommand
    {


        /*
         *
         * Events
        */
        #pragma warning disable 0067
        event WDocumentNotificationHandler CoauthorOpen;
        event WDocumentNotificationHandler CoauthorUnlock;
        event WDocumentNotificationHandler CoauthorStop;
        event WDocumentNotificationHandler CoauthorShare;
        event WDocumentNotificationHandler CoauthorSync;
        event WFileCompareNotificationHandler RevisionCompare;
        #pragma warning restore 0067
    }

    /// <summary>
    /// Adds only a personal message for access requests; like the other transformer extensions it
    /// stands apart from IfIWorkEmailTransformer.
    /// </summary>
    public interface IfCoAuthorRequestAccessTransformer
    {

        /*
         *
         * Properties
        */
        string PersonalMessage { get; set; }
    }

    /// <summary>
    /// Start notices carry both the co-authoring link and a personal message.
    /// </summary>
    public interface IfCoAuthorStartTransformer
    {

        /*
         *
         * Properties
        */
        string CoAuthoringLink { get; set; }
        string PersonalMessage { get; set; }
    }

    public interface IfCoAuthorWorklistCmd : IfIWorkManagedCommand
    {

        /*
         *
         * Events
        */
        #pragma warning disable 0067
        event WDocumentNotificationHandler CoauthorOpen;
        event WDocumentNotificationHandler CoauthorUnlock;
        event WDocumentNotificationHandler CoauthorStop;
        event WDocumentNotificationHandler CoauthorShare;
        event WDocumentNotificationHandler CoauthorSync;
        event WFileCompareNotificationHandler RevisionCompare;
        #pragma warning restore 0067
    }

    /// <summary>
    /// Reads option values with a default for when none is found, and loads e-mail templates by
    /// file name.
    /// </summary>
    public interface IfWorkOptions
    {

        /*
         *
         * Members
        */
        string GetOptionValue(string optionName, string optionKey, string defaultValue);
        string GetEmailTemplate(string templateFileName);
    }

    /// <summary>
    /// Load and Save frame the in-memory entry set; Add returns a bool telling the caller whether
    /// the entry was taken, and FillinAutocompleteBox takes the box as an untyped object.
    /// </summary>
    public interface IfCoAuthorAutoCompleteWorker
    {


        /*
         *
         * Members
        */
        void Load();
        void Save();
        bool Add(string key, string value);
        void FillinAutocompleteBox(Object boxObject, string pattern);
    }

    /// <summary>
    /// The check-in command hands creation of a new document to the host through this event.
    /// </summary>
    public interface IfCoAuthorCheckinCmd : IfIWorkManagedCommand
    {


        /*
         *
         * Events
        */
        #pragma warning disable 0067
        event WCheckinAsNewDocumentNotificationHandler CheckinAsNewDocument;
        #pragma warning restore 0067
    }

    /// <summary>
    /// CommitLoadedHistories takes no arguments, so it can act only on entries that the Load calls
    /// left in the implementing object; call it after loading. It returns an int.
    /// </summary>
    public interface IfCoAuthoringHistory
    {


        /*
         *
         * Members
        */
        void LoadModifyHistory(String comments, String userEmail);
        void LoadViewHistory(String comments);
        int CommitLoadedHistories();
    }
    #endregion                                      // == Interfaces ==

    #region == Delegates ==
    /***************************
     *                         *
     *       Delegates         *
     *                         *
     ***************************/
    [ExcludeFromCodeCoverage]
    public class WUserLookupNotificationArgs : EventArgs
    {

        /*
         *
         * Properties
         */
        public IntPtr ParentWindow { get; set; }
        public IfIWorkLibrary Library { get; set; }
        public string LookupString { get; set; }
        public string FormCaption { get; set; }
        public bool MultipleSelection { get; set; }
        /// <summary>
        /// Settable so the handler can return the chosen users; the element type is object, so
        /// readers must cast.
        /// </summary>
        public Object[] Selections { get; set; }
    }


    [ExcludeFromCodeCoverage]
    public class WFileCompareNotificationArgs : EventArgs
    {

        /*
         *
         * Properties
         */
        public IntPtr ParentWindow { get; set; }
        /// <summary>
        /// Names of the two files to compare, matching the OriginalFileName and RevisedFileName
        /// context keys.
        /// </summary>
        public string OriginalFileName { get; set; }
        public string RevisedFileName { get; set; }
    }


    [ExcludeFromCodeCoverage]
    public class WCheckinAsNewDocumentNotificationArgs : EventArgs
    {

        /*
         *
         * Properties
         */
        public IfIWorkDocument Document { get; set; }
        public string CheckinFileName { get; set; }
        /// <summary>
        /// Tells the handler whether the check-out stays in place after the new document is
        /// created.
        /// </summary>
        public bool KeepCheckedout { get; set; }
        /// <summary>
        /// The raiser reads this after the event returns; if no handler sets it, it remains null.
        /// </summary>
        public IfIWorkDocument NewDocument { get; set; }
    }


    /// <summary>
    /// Carries a single document for the open, unlock, stop, share and sync events.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WDocumentNotificationArgs : EventArgs
    {

        /*
         *
         * Properties
         */
        public IfIWorkDocument Document { get; set; }        
    }
    #endregion                                      // == Delegates ==




}
#pragma warning restore
