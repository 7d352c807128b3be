using System;
namespace weldaVo.Utilities
{
    /// <summary>
    /// weldaVo utilities keyvalue, used for all config setting related operations.
    /// Declaration of key value variables go here.
    /// </summary>
    public class iKeyVal
    {
        #region publicVariable_NAME
        /// <summary>
        /// Flag for Install Path in Config
        /// </summary>
        public const string NAME_VALUE_INSTALLPATH = "Path";

        /// <summary>
        /// Flag for Recent File Working Path in Config
        /// </summary>
        public const string NAME_FILE_WORKING_PATH = "Recent";

        /// <summary>
        /// Flag for Default File Format in Config
        /// </summary>
        public const string NAME_FILEFORMAT = "DefaultFileFormat";

        /// <summary>
        /// Flag for Local Cache Path in Config
        /// </summary>
        public const string NAME_FILE_CACHE_PATH = "Cache";

        /// <summary>
        /// Flag for Local View Path in Config
        /// </summary>
        public const string NAME_FILE_VIEW_PATH = "View";

        /// <summary>
        /// COMMON section name in config file.
        /// </summary>
        public const string NAME_COMMON = "Common";
        /// <summary>
        /// Name of the templates entry in config, used the same way as the other NAME_ constants
        /// for config lookups. Changing the string breaks reads of values already written under the
        /// old name.
        /// </summary>
        public const string NAME_TEMPLATES = "Templates";

        /// <summary>
        /// Key names for each program's open-dialog filter setting. These are the keys that are
        /// looked up in config, not the filter text itself.
        /// </summary>
        public const string VALUE_WORD_DOCUMENTOPENFILTER = "WordDocumentOpenFilter";
        /// <summary>
        /// Excel's filter key follows the Word pattern: the program name, then
        /// "DocumentOpenFilter".
        /// </summary>
        public const string VALUE_EXCEL_DOCUMENTOPENFILTER = "ExcelDocumentOpenFilter";
        /// <summary>
        /// PowerPoint's filter key. Every filter key has to stay unique, because each one selects a
        /// separate config value.
        /// </summary>
        public const string VALUE_POWERPOINT_DOCUMENTOPENFILTER = "PowerPointDocumentOpenFilter";
        /// <summary>
        /// Visio's filter key. The MS Project filter key appears further down as
        /// VALUE_MSPROJECT_DOCUMENTOPENFILTER and follows the same pattern.
        /// </summary>
        public const string VALUE_VISIO_DOCUMENTOPENFILTER = "VisioDocumentOpenFilter";
        #endregion

        #region Config file related
        /// <summary>
        /// Config File Name
        /// </summary>
        public const string CONFIG_FILE = "iManWork.config";

        /// <summary>
        /// Config Backup File Name for the config file
        /// </summary>
        public const string CONFIG_FILE_BK = "iManWorkBK.config";

        /// <summary>
        /// Config backup file for the servers
        /// </summary>
        public const string AVAILABLE_SERVERS = "iManServers.config";

        /// <summary>
        /// Config backup file for the field mappings
        /// </summary>
        public const string TYPEMAPPING_CONFIG_FILE = "typeMapping.config";

        /// <summary>
        /// Options File Name
        /// </summary>
        public const string OPTION_CONFIG_FILE = "iwOfficeAddinsConfig.xml";

        /// <summary>
        /// Work Shared Options File Name
        /// </summary>
        public const string WORK_OPTIONS_FILE = "imWorkOptions.xml";
        /// <summary>
        /// Same name as WORK_OPTIONS_FILE without ".xml". If either one changes, the other must
        /// change with it, or code that joins a base name to an extension will stop matching the
        /// full file name.
        /// </summary>
        public const string WORK_OPTIONS_FILE_NO_EXT = "imWorkOptions";

        /// <summary>
        /// Chromeout Directory 
        /// </summary>
        public const string CHROMIUM_DIRECTORY = "ChromiumDirectory";
        #endregion

        #region MS Office related
        /// <summary>
        /// All PPT File Extensions supported by weldaVo Work
        /// </summary>
        public const string PPT_ALLFILE_EXTENSIONS = "pptx,ppt,pptm,ppsx,pps,ppsm,potx,pot,potm,odp";

        /// <summary>
        /// Presentation File Extenstions
        /// </summary>
        public const string PPT_PRESENTATION_EXTENSIONS = "pptx,ppt,pptm,ppsx,pps,ppsm";

        /// <summary>
        /// Templates Extensions
        /// </summary>
        public const string PPT_TEMPLATES_EXTENSIONS = "pot,potx,potm";

        /// <summary>
        /// All Outlines Files Extensions
        /// </summary>
        public const string PPT_ALL_OUTLINES_EXTENSIONS = "txt,rtf,docx,docm,doc,wpd";

        /// <summary>
        /// PowerPoint Addins Extensions
        /// </summary>
        public const string PPT_ADDIN_EXTENSIONS = "ppam,ppa";

        /// <summary>
        /// Holds only "odp", which is also the last entry of PPT_ALLFILE_EXTENSIONS. It is not in
        /// PPT_PRESENTATION_EXTENSIONS, so code that checks only that list treats odp as a
        /// non-presentation file.
        /// </summary>
        public const string PPT_OPENDOC_PRES_EXTENSIONS = "odp";

        /// <summary>
        /// All Word File Extensions supported by weldaVo Work
        /// </summary>
        public const string WD_ALL_FILES_EXTENSIONS = "docx,docm,dotx,dotm,doc,dot,htm,html,rtf,mht,mhtml,xml,odt";

        /// <summary>
        /// Templates Extensions
        /// </summary>
        public const string WD_ALL_TEMPLATES_EXTENSIONS = "dotx,dotm,dot";

        /// <summary>
        /// Macro enabled Document
        /// </summary>
        public const string WD_MACRO_DOC_EXTENSION = "docm";

        /// <summary>
        /// Word 2007 Document
        /// </summary>
        public const string WD_WORDX_EXTENSION = "docx";

        /// <summary>
        /// XML Extension
        /// </summary>
        public const string WD_XML_EXTENSION = "xml";

        /// <summary>
        /// Word 97-2003 Document
        /// </summary>
        public const string WD_97_2003_DOC_EXTENSION = "doc";

        /// <summary>
        /// All Excel File Extensions supported by weldaVo Work.
        /// </summary>
        public const string XL_ALL_FILES_EXTENSIONS = "xlsx,xlsm,xlsb,xlam,xltx,xltm,xls,xlt,htm,html,mht,mhtml,xml,xla,xlm,xlw,odc,ods";
        /// <summary>
        /// Excel File Extensions supported by weldaVo Work.
        /// </summary>
        public const string XL_EXCEL_FILES_EXTENSIONS = "xlsx,xlsm,xlsb,xlam,xltx,xltm,xls,xla,xlt,xlm,xlw";

        /// <summary>
        /// Excel Add ins Extensions
        /// </summary>
        public const string XL_ADDIN_EXTENSIONS = "xlam,xla,xll";

        /// <summary>
        /// XL Templates Extensions
        /// </summary>
        public const string XL_TEMPLATES_EXTENSIONS = "xltx,xltm,xlt";

        /// <summary>
        /// Plain text formats Excel can open. None of them are in XL_ALL_FILES_EXTENSIONS or
        /// XL_EXCEL_FILES_EXTENSIONS, so code that tests text files must check this list on its
        /// own. All these lists are comma separated with no dots or spaces, for example
        /// "prn,txt,csv" splits into three entries. Anything compared against them has to be in the
        /// same form.
        /// </summary>
        public const string XL_TEXT_FILES_EXTENSIONS = "prn,txt,csv";
        #endregion

        #region Visio related
        /// <summary>
        /// All Visio File Extensions supported by weldaVo Work.
        /// </summary>
        public const string VIS_ALL_FILES_EXTENSIONS = "vsdx,vsdm,vsd,vdx,vssx,vssm,vss,vsx,vstx,vstm,vst,vtx,vsw,vdw";

        /// <summary>
        /// All cases where we can support Open As Copy.
        /// </summary>
        public const string VIS_ALL_OPEN_AS_COPY_EXTENSIONS = "svg,svgz,dwg,dxf,emz,emf,gif,jpg,jpeg,png,tif,tiff,bmp,dib,wmf";

        /// <summary>
        /// Visio Drawing File Extensions.
        /// </summary>
        public const string VIS_DRAWING_EXTENSIONS = "vsdx,vsdm,vsd,vdx";

        /// <summary>
        /// Visio Stencil File Extensions.
        /// </summary>
        public const string VIS_STENCIL_EXTENSIONS = "vssx,vssm,vss,vsx";

        /// <summary>
        /// Visio Templates File Extensions.
        /// </summary>
        public const string VIS_TEMPLATES_EXTENSIONS = "vstx,vstm,vst,vtx";
        #endregion

        #region Msproject related
        /// <summary>
        /// All Project file Extensions
        /// </summary>
        public const string PROJ_ALL_FILES_EXTENSIONS = "mpp,mpt";

        /// <summary>
        /// All .mpp files
        /// </summary>
        public const string PROJ_MPP_EXTENSIONS = "mpp";

        /// <summary>
        /// All .mpt files
        /// </summary>
        public const string PROJ_TEMPLATES_EXTENSIONS = "mpt";

        /// <summary>
        /// .XLSX files
        /// </summary>
        public const string PROJ_XLSX_EXTENSION = "xlsx";

        /// <summary>
        /// .XLSB files
        /// </summary>
        public const string PROJ_XLSB_EXTENSION = "xlsb";

        /// <summary>
        /// .Excel files
        /// </summary>
        public const string PROJ_XLS_EXTENSION = "xls";

        /// <summary>
        /// .txt files
        /// </summary>
        public const string PROJ_TXT_EXTENSION = "txt";

        /// <summary>
        /// .csv files
        /// </summary>
        public const string PROJ_CSV_EXTENSION = "csv";
        #endregion

        /// <summary>
        /// pdf exension
        /// </summary>
        public const string PDF_EXT = "pdf";

        /// <summary>
        /// All Adobe Illustrator file Extensions
        /// </summary>
        public const string ADOBE_ILLUSTRATOR_EXTENSIONS = "ai";

        /// <summary>
        /// All Bitmap Image file Extensions
        /// </summary>
        public const string BITMAP_EXTENSIONS = "bmp";

        /// <summary>
        /// All email file Extensions
        /// </summary>
        public const string EMAIL_EXTENSIONS = "eml";

        /// <summary>
        /// All GIF Image file Extensions
        /// </summary>
        public const string GIF_EXTENSIONS = "gif";

        /// <summary>
        /// All JPEG Image file Extensions
        /// </summary>
        public const string JPEG_EXTENSIONS = "jpg,jpeg";

        /// <summary>
        /// All PNG Image file Extensions
        /// </summary>
        public const string PNG_EXTENSIONS = "png";

        /// <summary>
        /// All Adobe Photoshop file Extensions
        /// </summary>
        public const string PSD_EXTENSIONS = "psd";

        /// <summary>
        /// All Zip file Extensions
        /// </summary>
        public const string ZIP_EXTENSIONS = "zip";

        #region Url Scheme related variable
        /// <summary>
        /// Name of the iManLink dll in the Add-In manager.
        /// </summary>
        public const string WELDAVO_LINK = "weldaVoLink";

        /// <summary>
        /// Emails always to be filed as private.
        /// </summary>
        public const string NAME_ALWAYS_MAKE_EMAILS_PVT = "AlwaysPrivateForEmails";

        /// <summary>
        /// Name of the flag for the delayed login.
        /// </summary>
        public const string NAME_DELAYEDLOGIN = "DelayedLogin";

        /// <summary>
        /// INTEGRATION section name in config file.
        /// </summary>
        public const string NAME_INTEGRATION = "INTEGRATION";

        /// <summary>
        /// Name Value pair for acrobat path
        /// </summary>
        public const string NAME_VALUE_ACROBATPATH = "AcrobatPath";

        /// <summary>
        /// Name Value pair for AllowOfflineSync path
        /// </summary>
        public const string NAME_VALUE_ALLOWOFFLINESYNC = "AllowOfflineSync";

        /// <summary>
        /// Name Value pair for AutoFadeInterval path
        /// </summary>
        public const string NAME_VALUE_AUTOFADEINTERVAL = "AutoFadeInterval";

        /// <summary>
        /// Name Value pair for AutoLogin path
        /// </summary>
        public const string NAME_VALUE_AUTOLOGIN = "AutoLogin";

        /// <summary>
        /// Flag for Iwork Integration path in Config
        /// </summary>
        public const string NAME_VALUE_INT_CONFIGFILE = "IntegrationConfigFile";

        /// <summary>
        ///  Name Value pair for Diagnosis
        /// </summary>
        public const string NAME_VALUE_DIAGNOSIS = "Diagnosis";


        /// <summary>
        /// Name Value pair for DelayedLoginOpenCommand path
        /// </summary>
        public const string NAME_VALUE_OPENCMD = "OpenCommand";

        /// <summary>
        /// Name Value pair for Office Path
        /// </summary>
        public const string NAME_VALUE_OFFICEPATH = "iOfficePath";

        /// <summary>
        /// Name Value pair for Password
        /// </summary>
        public const string NAME_VALUE_PASSWORD = "Password";

        /// <summary>
        /// Name Value pair for PROMPT_FOR_CONNECT_MODE Mode
        /// </summary>
        public const string NAME_VALUE_PROMPT_FOR_CONNECTMODE = "PromptUserForSpecifiedConnectMode";

        /// <summary>
        /// Name Value pair for SelfShutdown path
        /// </summary>
        public const string NAME_VALUE_SELFSHUTDOWN = "SelfShutdown";

        /// <summary>
        /// Name Value pair for Version Editing section
        /// </summary>
        public const string NAME_VERSION_EDITING = "Version Editing";

        /// <summary>
        /// Name Value pair for Server Name path
        /// </summary>
        public const string NAME_VALUE_SERVERNAME = "ServerName";

        /// <summary>
        /// Name Value pair for Service Port path
        /// </summary>
        public const string NAME_VALUE_SERVICEPORT = "Service Port";

        /// <summary>
        /// Name Value pair for simulation
        /// </summary>
        public const string NAME_VALUE_SIMULATION = "Simulation";

        /// <summary>
        /// Name Value pair for Trusted Login.
        /// </summary>
        public const string NAME_VALUE_TRUSTEDLOGIN = "TrustedLogin";

        /// <summary>
        /// Name Value pair for Universal Search Url
        /// </summary>
        public const string NAME_VALUE_UNISEARCHURL = "UniversalSearchURL";

        /// <summary>
        /// Name Value pair for User ID
        /// </summary>
        public const string NAME_VALUE_USERID = "UserId";

        /// <summary>
        /// Name Value pair for User Log path
        /// </summary>
        public const string NAME_VALUE_USERLOG = "UserLog";

        /// <summary>
        /// Name Value pair for DebugLog  path
        /// </summary>
        public const string NAME_VALUE_DEBUGLOG = "DebugLog";

        /// <summary>
        /// Name Value pair for initial login screen x cordinate
        /// </summary>
        public const string NAME_VALUE_LASTLOCX = "LastLocX";

        /// <summary>
        /// Name Value pair for initial login screen y cordinate
        /// </summary>
        public const string NAME_VALUE_LASTLOCY = "LastLocY";

        /// <summary>
        /// Name Value pair for Logging
        /// </summary>
        public const string NAME_VALUE_LOGGING = "Logging";

        /// <summary>
        /// Name Value pair for query placeholder
        /// </summary>
        public const string NAME_VALUE_QUERYPLACEHOLDER = "QueryPlaceholder";

        /// <summary>
        /// Name Value pair for Restrict Wildcards in Description Search.
        /// </summary>
        public const string NAME_VALUE_RESTRICT_DESC = "RestrictLeadingWildcardDescriptionSearch";

        /// <summary>
        /// Name Value pair for Restrict Wildcards in Description Search for WorkSite.
        /// </summary>
        public const string NAME_VALUE_RESTRICT_DESC_WS = "RestrictLeadingWildcardDescriptionSearchWS";

        /// <summary>
        /// Name Value pair for Use Square Brackets in Title.
        /// </summary>
        public const string NAME_VALUE_USESQUAREBRACKETINTITLE = "Use Square Brackets in Title";

        /// <summary>
        /// Name Value pair for use folder Security
        /// </summary>
        public const string NAME_VALUE_USE_FOLDER_SECURITY = "UseFolderSecurity";

        /// <summary>
        /// Name of the portable directory
        /// </summary>
        public const string NAME_PORTABLE_DIRECTORY = "PORTABLE_DIRECTORY";

        /// <summary>
        /// Secure Addins disable 2007Replace Original Value (For internal use)
        /// </summary>
        public const string VALUENAME_DISABLE2007REPLACEORIGINAL = "Disable2007ReplaceOriginal";

        /// <summary>
        /// Value pair for WorkSite Accessible Enhancements.
        /// </summary>
        public const string VALUE_ACCESSIILITY = "Accessibility";

        /// <summary>
        /// Value pair for specifying all versions.
        /// </summary>
        public const string VALUE_ALL_VERSIONS = "Versions";

        /// <summary>
        /// Value pair for Always Upload new Documents.
        /// </summary>
        public const string VALUE_ALWAYSUPLOADNEWDOCUMENTS = "AlwaysUploadNewDocuments";

        /// <summary>
        /// Value pair for Always Upload on Replace Original
        /// </summary>
        public const string VALUE_ALWAYSUPLOADONREPLACEORIGINAL = "AlwaysUploadOnReplaceOriginal";

        /// <summary>
        /// Value pair for Always Sort Worklist by Edit Date
        /// </summary>
        public const string VALUE_ALWAYS_SORT_WORKLIST_BYEDITDATE = "AlwaysSortWorkListbyEditDate";

        /// <summary>
        /// Value pair for Collaborative Mode Switch
        /// </summary>
        public const string VALUE_COLLABORATIVE_MODE_SWITCH = "CollaborativeModeSwitch";

        /// <summary>
        /// Value pair for Corporate Mode
        /// </summary>
        public const string VALUE_CORPORATE_MODE = "Corporate";

        /// <summary>
        /// Value pair for default save as option.
        /// </summary>
        public const string VALUE_DEFAULTSAVEASOPTION = "Default SaveAs Option";

        /// <summary>
        /// Value Pair for default sync conflict pref
        /// </summary>
        public const string NAME_VALUE_DEFAULTSYNCACTION = "OffSiteDefaultConflictResolution";

        /// <summary>
        /// Value Pair for default to all db
        /// </summary>
        public const string NAME_VALUE_DEFAULTTOALLDB = "DefaulttoAllDB";

        /// <summary>
        /// Value pair for Delete Local files during import.
        /// </summary>
        public const string VALUE_DEL_LOCAL_FILE_IMPORT = "DeleteLocalFilesAfterImport";

        /// <summary>
        /// Value pair for Disable No Button
        /// </summary>
        public const string VALUE_DISABLE_NO_BUTTON = "Disable No Button";

        /// <summary>
        /// Value pair for Do not use wildcards.
        /// </summary>
        public const string VALUE_DONOT_USE_WILDCARDS_SEARCH_DESC = "Do not use wild cards";

        /// <summary>
        /// Value for Echo Directory
        /// </summary>
        public const string VALUE_ECHO_DIRECTORY = "ECHO_DIRECTORY";

        /// <summary>
        /// Value for Echo Drive
        /// </summary>
        public const string VALUE_ECHO_DRIVE = "ECHO_DRIVE";

        /// <summary>
        /// Value for Echo Modified
        /// </summary>
        public const string VALUE_ECHO_MODIFIED = "ECHO_MODIFIED";

        /// <summary>
        /// Value for Echo Size
        /// </summary>
        public const string VALUE_ECHO_SIZE = "ECHO_SIZE";

        /// <summary>
        /// Secure Addins enable Excel Print Logging Value (For internal use)
        /// </summary>
        public const string VALUE_ENABLEEXCELPRINTLOGGING =
            "EnableExcelPrintLogging";

        /// <summary>
        /// Secure Addins enable PowerPoint Print Logging Value (For internal use)
        /// </summary>
        public const string VALUE_ENABLEPOWERPOINTPRINTLOGGING =
            "EnablePowerPointPrintLogging";

        /// <summary>
        /// Secure Addins enable two way relations value (For internal use)
        /// </summary>
        public const string VALUE_ENABLETWOWAYRELATION =
            "EnableTwoWayRelation";

        /// <summary>
        /// Secure Addins enable Word Print Logging Value  (For internal use)
        /// </summary>
        public const string VALUE_ENABLEWORDPRINTLOGGING =
            "EnableWordPrintLogging";

        /// <summary>
        /// Value pair for Enable Cost Recovery.
        /// </summary>
        public const string VALUE_ENABLE_COST_RECOVERY = "Enable Cost Recovery";

        /// <summary>
        /// Value pair for enableMCC
        /// </summary>
        public const string VALUE_ENABLE_MCC = "EnableMCC";

        /// <summary>
        /// Value pair for Enable OLE linking support
        /// </summary>
        public const string VALUE_ENABLE_OLE_LINKING_SUPPORT = "Enable OLE linking support";

        /// <summary>
        /// Value pair for Enable Save As Save As New Version
        /// </summary>
        public const string VALUE_ENABLE_SAVEASNEWVERSION = "SaveAsNewVersion";

        /// <summary>
        /// Value pair for Enhanced Application Open Support
        /// </summary>
        public const string VALUE_ENHANCEDAPPLICATIONOPEN = "EnhancedApplicationIntegrationOpen";

        /// <summary>
        /// Value pair for Enhanced Application Save Support
        /// </summary>
        public const string VALUE_ENHANCEDAPPLICATIONSAVE = "EnhancedApplicationIntegrationSave";

        /// <summary>
        /// Secure Addins Excel Application Type
        /// </summary>
        public const string VALUE_EXCEL_APPLICATION_TYPE = "ExcelApplicationType";

        /// <summary>
        /// Value pair specifying GUI Mode. (For internal)
        /// </summary>
        public const string VALUE_GUI_MODE = "GUIMode";

        /// <summary>
        /// Value pair for Hosted DM Service Port
        /// </summary>
        public const string VALUE_HOSTED_DM_SERVICE_PORT = "Hosted DM ServicePort";

        /// <summary>
        ///Secure Addins Default Blackline value  (For internal use)
        /// </summary>
        public const string VALUE_LEGAL_BLACKLINE = "Legal Blackline";

        /// <summary>
        /// Value for local open
        /// </summary>
        public const string VALUE_LOCAL_OPEN = "LOCALOPEN";

        /// <summary>
        /// Value pair for Local Path
        /// </summary>
        public const string VALUE_LOCAL_PATH = "LocalPath";

        /// <summary>
        /// Value for local saveas
        /// </summary>
        public const string VALUE_LOCAL_SAVE_AS = "LOCALSAVEAS";

        /// <summary>
        /// Value pair specyfing local server.
        /// </summary>
        public const string VALUE_LOCAL_SERVER = "Local";

        /// <summary>
        /// Value pair for Mail Local Attachment
        /// </summary>
        public const string VALUE_MAIL_LOCAL_ATTACHMENT = "Mail Local Attachment";

        /// <summary>
        /// Secure Addins Document Metadata Update value.(For internal use)
        /// </summary>
        public const string VALUE_MAINTAINCOMPATIBILITYWITH97AND2003 =
            "MaintainCompatibilityWith97And2003";

        /// <summary>
        /// Value pair for MailMerge Main
        /// </summary>
        public const string VALUE_MAIN_MAILMERGE = "MM-Main";

        /// <summary>
        /// Value for Maximum Matter Worklist Items Value
        /// </summary>
        public const string VALUE_MAXIMUMMATTERWORKLIST = "MaximumMatterWorklistItems";

        /// <summary>
        /// Value for MaxRows
        /// </summary>
        public const string VALUE_MAXROWS_SEARCH = "Maximum Rows";

        /// <summary>
        /// Value for MaxRows
        /// </summary>
        public const string VALUE_MAXROWS_NONSEARCH = "MaxRowsNonSearch";

        /// <summary>
        /// Value for MRU File Description Lenght
        /// </summary>
        public const string VALUE_MAX_RECENT_FILE_DESC_LENGTH = "MaxRecentFileDescriptionLength";

        /// <summary>
        /// Value pair for MailMerge Main Part  (For internal use)
        /// </summary>
        public const string VALUE_MM_SELECT_DATAHEADER = "MM-DataHeader";

        /// <summary>
        /// Value pair for MailMerge Select Main (For internal use)
        /// </summary>
        public const string VALUE_MM_SELECT_MAIN = "MM-SelectMain";

        /// <summary>
        /// Value for MS Project Document Open Filter
        /// </summary>
        public const string VALUE_MSPROJECT_DOCUMENTOPENFILTER = "MSProjectDocumentOpenFilter";

        /// <summary>
        /// Value pair for MSM Servers
        /// </summary>
        public const string VALUE_MULTIPLE_SERVERS = "MultipleServers";

        /// <summary>
        /// Value for Not to filter OCRCompare
        /// </summary>
        public const string VALUE_NOT_FILTER_OCR_COMPARE = "Do not filter OcrCompare";

        /// <summary>
        /// Value pair for ODMA Service Type.
        /// </summary>
        public const string VALUE_ODMA32_DEFAULT = "DEFAULT";

        /// <summary>
        /// Value for Offsite Addin found check.
        /// </summary>
        public const string VALUE_OFFSITE_INSTALLED = "Is OffSite installed";

        /// <summary>
        /// Value for OptimizeVersionEditingUpload
        /// </summary>
        public const string VALUE_OPTIMIZEVERSIONEDITINGUPLOAD = "OptimizeVersionEditingUpload";

        /// <summary>
        /// Value for Default Portable Database
        /// </summary>
        public const string VALUE_PORTABLE_DEFAULT_DB = "Default Database";

        /// <summary>
        /// Value for PORTABLE Drive
        /// </summary>
        public const string VALUE_PORTABLE_DRIVE = "PORTABLE_DRIVE";

        /// <summary>
        /// Secure Addins Powerpoint Application Type
        /// </summary>
        public const string VALUE_POWERPOINT_APPLICATION_TYPE = "PowerPointApplicationType";

        /// <summary>
        /// Secure Addins Powerpoint Default File Format
        /// </summary>
        public const string VALUE_POWERPOINT_DEFAULT_SAVEFORMAT = "DefaultFormat";

        /// <summary>
        /// Value for Preserve Old Version
        /// </summary>
        public const string VALUE_PRESERVE_OLD_VERSION = "PreserveOldVersion";

        /// <summary>
        /// Value for Print Preview Override.
        /// </summary>
        public const string VALUE_PRINT_PREVIEW_OVERRIDE = "PrintPreviewOverride";

        /// <summary>
        /// Secure Addins Project Application Type
        /// </summary>
        public const string VALUE_PROJECT_APPLICATION_TYPE = "ProjectApplicationType";

        /// <summary>
        /// Value pair for Rebuild Type Map
        /// </summary>
        public const string VALUE_REBUILDTYPEMAP = "ReBuildTypeMap";

        /// <summary>
        /// Value pair for remove merge link on close
        /// </summary>
        public const string VALUE_REMOVEMERGELINKONCLOSE = "RemoveMergeLinkOnClose";

        /// <summary>
        /// Value Pair for report possible unlock error message.
        /// </summary>
        public const string VALUE_REPORT_POSSIBLEUNLOCK_ERROR_MESSAGE = "ReportPossibleUnlockErrorMessage";

        /// <summary>
        /// Value Pair for Search Box Hint Text
        /// </summary>
        public const string VALUE_SEARCHBOXHINTTEXT = "SearchBoxHintText";

        /// <summary>
        /// Value for setfooter
        /// </summary>
        public const string VALUE_SETFOOTER = "SETFOOTER";

        /// <summary>
        /// Value pair for Shapehotfix
        /// </summary>
        public const string VALUE_SHAPEHOTFIX = "ShapeHotfix";

        /// <summary>
        /// Value for Showing Exception Message Box
        /// </summary>
        public const string VALUE_SHOW_EXCPETIONMESSAGEBOX = "ShowExceptionMessageBox";

        /// <summary>
        /// Value for MRU NRL.
        /// </summary>
        public const string VALUE_SHOW_NRL_IN_EXCEL_MRU = "ShowNrlInExcelFileMRU";

        /// <summary>
        /// Value for MRU NRL.
        /// </summary>
        public const string VALUE_SHOW_NRL_IN_WORD_MRU = "ShowNrlInWordFileMRU";

        /// <summary>
        /// Show profile for checkin as newversion value
        /// </summary>
        public const string VALUE_SHOW_PROFILE_ON_CHECKIN_NEWVERSION = "Show profile for checkin as newversion";

        /// <summary>
        /// Value for Worklist per database value
        /// </summary>
        public const string VALUE_SHOW_WORKLIST_PER_DATABASE = "ShowWorklistPerDatabase";

        /// <summary>
        /// Value pair to preseve USER SAASOPTIONS
        /// </summary>
        public const string VALUE_TOOLSOPTIONSSAVEAS = "ToolOptionsSaveAs";

        /// <summary>
        /// Secure Addins Use Forms Per Database Value 
        /// </summary>
        public const string VALUE_USEFORMS_PERDB =
            "Use Forms Per Database";

        /// <summary>
        /// Value pair for Use Square brackets in Title.
        /// </summary>
        public const string VALUE_USESQUAREBRACKETSINTITLE = "Use Square Brackets in Title";

        /// <summary>
        /// Value pair for Use Hosted DM
        /// </summary>
        public const string VALUE_USE_HOSTED_DM = "Use Hosted DM";
        /// <summary>
        /// Secure Addins Use new Import Command.
        /// </summary>
        public const string VALUE_USE_NEW_IMPORT_COMMAND = "UseNewImportCmd";

        /// <summary>
        /// Secure Addins visio Application Type
        /// </summary>
        public const string VALUE_VISIO_APPLICATION_TYPE = "VisioApplicationType";

        /// <summary>
        /// Secure Addins Word Application Type
        /// </summary>
        public const string VALUE_WORD_APPLICATION_TYPE = "WordApplicationType";

        /// <summary>
        /// Secure Addins Word insert file filter
        /// </summary>
        public const string VALUE_WORD_INSERTFILEFILTER = "WordInsertFileFilter";

        /// <summary>
        /// Secure Addins Compatible with WS85SP3u1 value  (For internal use)
        /// </summary>
        public const string VALUE_WS85SP3U1_IMANEXTENSIBILITY_COMPATIBLE =
            "WS85SP3U1iManExtensibilityCompatible";
        #endregion

        /// <summary>
        /// Office Caption format string.
        /// </summary>
        public static string VALUE_OFFICECAPTIONFORMAT;
    }
}
