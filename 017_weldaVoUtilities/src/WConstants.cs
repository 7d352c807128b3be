/*
 * Groups shared string and numeric constants into nested static classes by area: size units,
 * update service, portable storage, document commands and IDs, plug-in extensibility, help files,
 * browser directories, Office integration, registry paths and value names, REST headers and
 * queries, and agent process and pipe names. Every member is const except the size-unit array,
 * which is static readonly because an array cannot be const. Many path constants end in a
 * backslash, so a further segment can be concatenated without adding a separator.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.IO;
    using System.Security.AccessControl;

    /// <summary>
    /// All constants
    /// </summary>
    public static class WConstants
    {
        public static class Measurement
        {
            /// <summary>
            /// Unit labels in ascending order, from index 0 for bytes to index 3 for gigabytes; any
            /// index of 4 or more is out of range for this array.
            /// </summary>
            public static readonly string[] SIZES_STRING_REPRESENTATION = {"B", "KB", "MB", "GB"};
        }

        public static class AutoUpdate
        {
            /// <summary>
            /// Service name of the update manager; the agent constants below hold the separate pipe
            /// name used to reach the same component.
            /// </summary>
            public const string SERVICENAME_UPDATEMANAGER = "imUpdateManagerService";
        }

        public static class Coauthoring
        {
            /// <summary>
            /// A bare folder name with no drive or separator, so it only works as a relative
            /// segment joined to some base directory.
            /// </summary>
            public const string PORTABLE_ROOT = @"imPortable";
        }
        public static class Commands
        {
            /// <summary>
            /// Identifier of the custom XML part; the ITEM constants below name its root element,
            /// the entries kept with it and the namespace they share.
            /// </summary>
            public const string CUSTOM_XML_PART_ID = "weldavo.xml";
            public const string CUSTOM_XML_ITEM_ROOT_ID = "properties";
            public const string CUSTOM_XML_ITEM_DOC_ID = "documentid";
            public const string CUSTOM_XML_ITEM_SENDER_ID = "senderid";
            public const string CUSTOM_XML_ITEM_EMAIL = "senderemail";
            public const string CUSTOM_XML_ITEM_LAST_MODIFIED = "lastmodified";
            public const string CUSTOM_XML_ITEM_DATABASE = "database";
            /// <summary>
            /// Namespace string for the custom XML items; XML namespace matching is exact, so a
            /// lookup must use this text unchanged.
            /// </summary>
            public const string CUSTOM_XML_ITEM_NAMESPACE = "http://www.weldavo.com/work/xmlschema";
            public const string PORTABLE_ID_DATABASE = "offline";                    // Indicates this is a portable database ID. Portable document ID format: offline!#.#
            /// <summary>
            /// PORTABLE_ID_NEW_WORKSPACE and PORTABLE_ID_NEW_DOCUMENT both begin with this text,
            /// and the document ID also begins with the workspace ID, so prefix tests must check
            /// the longer value first to tell the three apart.
            /// </summary>
            public const string PORTABLE_ID_NEW_ROOT = "offline!";                    // Indicates this is a portable database ID, once it has been checked in (renamed), the proper value will be set.
            public const string PORTABLE_ID_NEW_WORKSPACE = "offline!0";            // Indicates this is a portable workspace ID (e.g. a new folder action has been performed). Once it’s been check in, the proper value will be set.
            public const string PORTABLE_ID_NEW_DOCUMENT = "offline!0.0";            // Indicates this is a new portable document ID that hasn't been checked in yet. 
            public const string PORTABLE_ID_NEW_VERSION = "offline!#.0";                // Indicates this is a new portable version on the specified document. 
            public const string SAVE_ORIGINAL_DOCUMENT_ID = "OriginalDocumentID";        // Internal property name used to identify the original document ID (used to determine whether a save-as has taken place).
            public const string PROFILEMAPPING_ID = "id";                            // Indicates this is a profile mapping node.
            public const string EXPLICIT_CHECKOUT = "ExplicitCheckout";
            public const string DEFAULT_SAVE_LOCATION = "Recent Matters";

            /// <summary>
            /// Matches the Windows MAX_PATH limit of 260 characters, which counts the terminating
            /// null, so a path that fits holds at most 259 visible characters.
            /// </summary>
            public const Int32 MAX_PATH = 260;

            /// <summary>
            /// Joins three arguments as {0}!{1}.{2}; for example, formatting with
            /// PORTABLE_ID_DATABASE, 0 and 0 gives offline!0.0, the same text as
            /// PORTABLE_ID_NEW_DOCUMENT.
            /// </summary>
            public const string DOCUMENT_ID_FORMAT = "{0}!{1}.{2}";
            /// <summary>
            /// Each macro includes its enclosing percent signs, so a Replace call with the constant
            /// swaps the whole token in a pattern and leaves no stray percent signs.
            /// </summary>
            public const string FORMAT_MACRO_OFFLINE = "%offline%";
            public const string FORMAT_MACRO_DESCRIPTION = "%description%";
            public const string KEYWORD_SESSION = "session";
        }

        public static class Extensibility
        {
            /// <summary>
            /// Relative folder path ending in a backslash, so a directory name such as DIR_PLUGINS
            /// can be appended directly to give the root followed by plug_ins with exactly one
            /// separator.
            /// </summary>
            public const string SOLLENIX = @"weldaVo\Work\";  // Root directory for all extensibility files.

            // Directories.
            public const string DIR_PLUGINS = "plug_ins";                // Plug-ins directory.
            public const string DIR_MEMORYSNAPSHOTS = "memory_snapshots";            // Memory snapshot directory.
            public const string DIR_PROFILERSDK = "profiler_sdk";                // Profiler component directory.

            // Manifest identifier.
            public const string MANIFEST_FILE = "wplugins.manifest";

            // Host applications
            public const string HOSTAPP_WORD = "word";
            /// <summary>
            /// Host keys are single lower-case words; HOSTAPP_MSPROJECT holds project, not
            /// msproject, unlike APPID_MSPROJECT in the Office class.
            /// </summary>
            public const string HOSTAPP_EXCEL = "excel";
            public const string HOSTAPP_POWERPOINT = "powerpoint";
            public const string HOSTAPP_OUTLOOK = "outlook";
            public const string HOSTAPP_ACROBAT = "acrobat";
            public const string HOSTAPP_VISIO = "visio";
            public const string HOSTAPP_MSPROJECT = "project";

            // Controller related XML tags.
            public const string XML_TAG_ENTRYPOINTS = "entrypoints";    // Points to the plug-in's entry points.
            public const string XML_TAG_ENTRYPOINT = "entrypoint";        // Information about a plug-in's entry point.
            /// <summary>
            /// XML element and attribute names are case-sensitive, so assemblyIdentity and
            /// publicKeyToken must keep their mixed case to match a manifest.
            /// </summary>
            public const string XML_TAG_ASSEMBLY = "assemblyIdentity";        // Information about the plug-in's signed assembly.
            public const string XML_TAG_PROVIDER = "provider";            // Information about the plug-in's providers.
            public const string XML_ATTRIBUTE_CLASS = "class";            // Class name.
            public const string XML_ATTRIBUTE_RESOURCE = "resource";    // Resource name.
            public const string XML_ATTRIBUTE_NAME = "name";            // Name.
            public const string XML_ATTRIBUTE_VERSION = "version";        // Version.
            public const string XML_ATTRIBUTE_PUBLICKEYTOKEN = "publicKeyToken";    // Public key token.
            public const string XML_ATTRIBUTE_LANGUAGE = "language";    // Language.
        }

        public static class Help
        {
            /// <summary>
            /// Bare folder name with no separator; the three file names below already include their
            /// extensions.
            /// </summary>
            public const string ROOT_FOLDER = "help";
            public const string FILENAME_OFFICE = "Work_for_Office.html";
            public const string FILENAME_EMM = "Email_Management_for_Outlook.html";
            public const string FILENAME_USER_GUIDE = "solleNix_Desktop_for_Windows_User_Guide.pdf";
        }

        public static class Misc
        {
            /// <summary>
            /// Bare subfolder names with no trailing separator, unlike the three directory
            /// constants below, which each end in a backslash.
            /// </summary>
            public const string ADFS_CHROMIUM_SUBDIRECTORY = "ADFS";
            public const string EMM_CHROMIUM_SUBDIRECTORY = "EMM";
            public const string DEFAULT_CHROMIUM_DIRECTORY = @"weldaVo\Work\Chromium\";
            /// <summary>
            /// Holds the last segment of DEFAULT_CHROMIUM_DIRECTORY on its own, so the same
            /// subfolder can be joined to a different base folder.
            /// </summary>
            public const string DEFAULT_CHROMIUM_DIRECTORY2 = @"Chromium\";
            /// <summary>
            /// Starts with the same root prefix as Extensibility.SOLLENIX, so both resolve under
            /// one parent folder when joined to the same base.
            /// </summary>
            public const string DOWNLOAD_DIRECTORY = @"weldaVo\Work\Download\";
        }

        public static class Office
        {
            public const string DOC_PROPERTY_FOOTER = "weldaVoFooter";
            public const string CUSTOMIZABLE_ADDIN_CONFIG_FILE = "iwOfficeAddinsConfig.xml";

            /// <summary>
            /// COM ProgIDs in the Library.Class form that Type.GetTypeFromProgID accepts for
            /// finding each host application's automation class.
            /// </summary>
            public const string APPID_WORD = "Word.Application";
            public const string APPID_EXCEL = "Excel.Application";
            public const string APPID_POWERPOINT = "PowerPoint.Application";
            public const string APPID_OUTLOOK = "Outlook.Application";
            public const string APPID_VISIO = "Visio.Application";
            public const string APPID_MSPROJECT = "MSProject.Application";

            /// <summary>
            /// Each option name is its constant's suffix written in mixed case; for example,
            /// WORD_COMPAREOPTION_COMPAREMOVES holds CompareMoves.
            /// </summary>
            public const string WORD_COMPAREOPTION_DESTINATION = "Destination";
            public const string WORD_COMPAREOPTION_GRANULARITYLEVEL = "GranularityLevel";
            public const string WORD_COMPAREOPTION_COMPAREFORMATTING = "CompareFormatting";
            public const string WORD_COMPAREOPTION_COMPARECASECHANGES = "CompareCaseChanges";
            public const string WORD_COMPAREOPTION_COMPAREWHITESPACE = "CompareWhiteSpace";
            public const string WORD_COMPAREOPTION_COMPARETABLES = "CompareTables";
            public const string WORD_COMPAREOPTION_COMPAREHEADERS = "CompareHeaders";
            public const string WORD_COMPAREOPTION_COMPAREFOOTNOTES = "CompareFootnotes";
            public const string WORD_COMPAREOPTION_COMPARETEXTBOXES = "CompareTextboxes";
            public const string WORD_COMPAREOPTION_COMPAREFIELDS = "CompareFields";
            public const string WORD_COMPAREOPTION_COMPARECOMMENTS = "CompareComments";
            public const string WORD_COMPAREOPTION_COMPAREMOVES = "CompareMoves";
            public const string WORD_COMPAREOPTION_REVISEDAUTHOR = "RevisedAuthor";
            public const string WORD_COMPAREOPTION_IGNOREALLCOMPARISONWARNINGS = "IgnoreAllComparisonWarnings";
        }

        public static class RegKey
        {
            /// <summary>
            /// Key paths relative to a hive, with no leading backslash; the two client paths end
            /// with one, so KEY_CLIENT + SUBKEY_AGENT ends in Client\Agent\ with no doubled
            /// separator.
            /// </summary>
            public const string KEY_CLIENT = @"Software\weldaVo\Work\10.0\Client\";
            public const string KEY_CLASSIC_CLIENT = @"Software\jaldenex\worksite\8.0\";
            /// <summary>
            /// Has no trailing backslash, unlike the two keys above, so a subkey appended to it
            /// needs its own separator.
            /// </summary>
            public const string KEY_DRIVE = @"Software\weldaVo\Drive";

            // Values
            public const string VALUE_AGENT_NOTIFICATIONS_DISP_OPTION = "Agent Notifications Display Option";
            /// <summary>
            /// The registry matches value names without regard to case, so these names find stored
            /// values whatever casing was used when they were written.
            /// </summary>
            public const string VALUE_VALIDATE_CHECKOUT_LOC = "ValidateCheckoutLocation";
            public const string VALUE_AGENT_HIDE_AUTOUPDATE_MENU = "HideAgentAutoUpdateMenu";
            public const string VALUE_OAUTH2_SERVERLIST = "OAuth2ServerList";
            public const string VALUE_ENABLE_CHROMIUM_BROWSER = "EnableChromiumBrowser";
            public const string VALUE_REST_URL = "RestUrl";
            public const string VALUE_ENABLED = "Enabled";
            public const string VALUE_PROFILING_INTERVAL = "ProfilingInterval";
            public const string VALUE_LAST_UPDATE_TIME = "LastUpdateTime";
            public const string VALUE_BROWSER_PRELOADING = "BrowserPreloading";
            /// <summary>
            /// Suffixes joined to a base name to form a value name; for example, Profiling plus
            /// VALUE_INTERVAL_SUFFIX gives ProfilingInterval, the same text as
            /// VALUE_PROFILING_INTERVAL.
            /// </summary>
            public const string VALUE_INTERVAL_SUFFIX = "Interval";
            public const string VALUE_THRESHOLD_SUFFIX = "Threshold";
            /// <summary>
            /// Lower case with underscores, unlike the other value names here; case does not matter
            /// to the registry, but the underscores must match exactly.
            /// </summary>
            public const string VALUE_LOCAL_REST_URL = "local_rest_url";
            public const string VALUE_MAXTRIES_MAINWINHANDLE = "MaxTriesForMainWindowHandle";
            public const string VALUE_SECURED_LOCAL_HOST = "SecuredLocalHost";
            public const string VALUE_SYS_DOC_FOLDER = "imRecentPath";
            public const string VALUE_SKIP_VALIDATE_OPENED_FILE = "imSkipValidatingOpenedFileinSeconds";
            public const string VALUE_CHROMIUM_BROWSER_IN_OFFICE = "ChromiumBrowserInOffice";
            public const string VALUE_ALLOW_OAUTH2 = "AllowOAuth2";
            public const string VALUE_BACKGROUND_BROWSER_DISPOSER = "BackgroundBrowserDisposer";
            public const string VALUE_BROWSER_DISPOSE_THRESHOLD = "BrowserDisposeThreshold";
            public const string VALUE_PERSIST_CHROMIUM_BROWSER_CACHE = "PersistChromiumBrowserCache";

            // Subkeys
            public const string SUBKEY_AGENT = @"Agent\";
            /// <summary>
            /// Each subkey ends in a backslash so paths can be chained, as in KEY_CLIENT +
            /// SUBKEY_LOGIN; SUBKEY_PORTABLE and SUBKEY_OPTIONS_SERVERS span several levels at
            /// once.
            /// </summary>
            public const string SUBKEY_LOGIN = @"Login\";
            public const string SUBKEY_LIB_BUILDER = @"LibBuilder\";
            public const string SUBKEY_PORTABLE = @"Common\General\Portable\";
            public const string SUBKEY_OPTIONS_SERVERS = @"Common\Options\Servers\";
            public const string SUBKEY_PROFILER = @"Profiler\";
        }

        public static class Rest
        {
            // Headers
            public const string X_AUTH_TOKEN = "X-Auth-Token";
            public const string X_ImUser_Desktop_Identify = "imUserDesktopIdentity";
            /// <summary>
            /// Multipart boundary reused by CONTENT_TYPE_MULTIPART_FORMDATA; each body part is
            /// delimited by two hyphens followed by this same text, so the text must not occur
            /// inside any part.
            /// </summary>
            public const string BOUNDARY = "----------e782bfb09c444ec0af47af8ceac32fb1";
            public const string CONTENT_TYPE_APP_JSON = "application/json; charset=utf8";
            /// <summary>
            /// Concatenated from BOUNDARY at compile time, so changing BOUNDARY also changes this
            /// header value, and the two always agree.
            /// </summary>
            public const string CONTENT_TYPE_MULTIPART_FORMDATA = "multipart/form-data; boundary=" + BOUNDARY;
            public const string CONTENT_TYPE_FORM = "application/x-www-form-urlencoded";
            /// <summary>
            /// Quality weights rank the media types: html and xhtml carry the default weight 1, xml
            /// 0.9 and any other type 0.8.
            /// </summary>
            public const string CONTENT_ACCEPT_FORM = "Accept=text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";

            public const string KEY_SET_COOKIE = "Set-Cookie";
            /// <summary>
            /// A cookie carrying Path=/ applies to every path on its host, not only to the path of
            /// the response that set it.
            /// </summary>
            public const string KEY_PATH_EQ = "Path=/";

            /// <summary>
            /// HTTP method names are case-sensitive, so these upper-case strings must be sent
            /// exactly as written.
            /// </summary>
            public const string METHOD_DELETE = "DELETE";
            public const string METHOD_PATCH = "PATCH";
            // Operations
            public const string OP_LOGOUT = "session/logout";

            // Query syantax
            public const string QUERY_DOC_NUMBER = "document_number";
            /// <summary>
            /// Query keys in lower-case snake case, written before the equals sign of a key=value
            /// pair, as in limit=50.
            /// </summary>
            public const string QUERY_CHECKED_OUT = "checked_out";
            public const string QUERY_IN_USE_BY = "in_use_by";
            public const string QUERY_TYPE = "type";
            public const string QUERY_ALL = "all";
            public const string QUERY_QUERY = "query";
            public const string QUERY_FULL_NAME = "full_name";
            public const string QUERY_ALIAS = "alias";
            public const string QUERY_EMAIL = "email";
            public const string QUERY_LIMIT = "limit";

            // Header
            public const string HEADER_OPID = "OP-ID";
        }

        public static class WorkAgent
        {
            /// <summary>
            /// Lower-case names with no file extension; Process.ProcessName also omits the
            /// extension, so the two can be compared directly.
            /// </summary>
            public const string APPNAME_IWSINGLETON = @"iwsingleton";
            public const string APPNAME_AGENT = @"iwagent";
            public const string APPNAME_BACKGROUND_AGENT = @"iwagentbackground";
            public const string APPNAME_SESSIONCACHE = @"iwsessioncache";
            /// <summary>
            /// Named pipe names; a client and a server connect only when both use the same text,
            /// spaces included.
            /// </summary>
            public const string PIPENAME_NONINTEGRATED = @"weldaVo Work non-integrated service pipe";
            public const string PIPENAME_STATUSREPORT = @"weldaVo Work status report service pipe";
            public const string PIPENAME_AUTOUPDATE = @"weldaVo Work autoupdate service pipe";
            public const string PIPENAME_DOWNLOAD = @"weldaVo Work download service pipe";
            public const string PIPENAME_UPDATEMANAGER = @"weldaVo Work Update Manager service pipe";
            public const string PIPENAME_OFFLINE = @"weldaVo Work offline service pipe";
            public const string PIPENAME_SYNCCHECKIN = @"weldaVo Work sync checkin service pipe";
            public const string PIPENAME_SESSIONCACHE = @"weldaVo Work session cache service pipe";
            public const string PIPENAME_SIMPLETASK = @"weldaVo Work simple task service pipe";

            // Properties
            public const int DEFAULT_AGE_THRESHOLD = 7;
            /// <summary>
            /// Each default lies inside its range below: age 7 within MIN_AGE 1 to MAX_AGE 30, and
            /// count 50 within MIN_COUNT 1 to MAX_COUNT 100, so clamping a default leaves it
            /// unchanged.
            /// </summary>
            public const int DEFAULT_COUNT_THRESHOLD = 50;
            public const int MIN_COUNT = 1;
            /// <summary>
            /// Both ranges start at 1, so a setting of zero or a negative value falls outside them.
            /// </summary>
            public const int MAX_COUNT = 100;
            public const int MIN_AGE = 1;
            public const int MAX_AGE = 30;
        }
    }
}
