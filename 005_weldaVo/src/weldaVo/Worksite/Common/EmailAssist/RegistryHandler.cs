/*
 * Loads and saves the add-in's settings in the Windows registry, mostly HKCU values under the
 * product's EMM key and its Config, Cache, FormOptions, Buttons, Language, SendAndFile and
 * FilingToolbar subkeys, with HKLM keys and a COM registry reader as fallbacks. The constructor
 * opens long-lived key handles and loads static logging and suggestion values. RetrieveSettings
 * must then run once, with a logger, before members that use Log, cache, formCache, locCache,
 * autoComplete or folderID. Most other members open a key, read one value, use a default when it
 * is absent and swallow errors. Static fields are shared by every instance, so each constructor or
 * settings load overwrites them.
 */
namespace weldaVo.Worksite.Common.EmailAssist
{
    using Com.Jaldenex.WorkSite.weldaVo;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using WorkSiteEmailManagement.Properties;

    public partial class RegistryHandler
    {
        /// <summary>
        /// Public and written directly by RetrieveSettingsFromLocalMachine and
        /// RetrieveSettingsFromLocalMachineEx from the ShowOldEMMToolbar DWORD, which defaults to 0
        /// when absent; nothing else in the class reads it.
        /// </summary>
        public int m_nShowOldEMMToolbar;
        /// <summary>
        /// HKCU path whose subkeys are named after servers. GetServerList, GetServerListEx and
        /// IsTrustedLogin read the AutoLogin and TrustedLogin strings from each subkey and compare
        /// them with "Y" case-sensitively, so "y" counts as no.
        /// </summary>
        private const string JALDENEX_REGISTERED_SERVERS = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers";

        #region "Field Variables"

        /// <summary>
        /// Static, so the ShowSend value read by RetrieveSettings or RefreshValues is shared by all
        /// instances. The large Config read block in RetrieveSettings also resets it to 0 when any
        /// value in that block has the wrong registry type.
        /// </summary>
        private static int showSend = 0;
        private int enableSendOnly;
        private int enableCustom;
        private int enableBrowse;
        private int autoBrowse = 0;
        private int includeMetaData;
        private int footerMetaData = 0;
        private int includeSubjectLabel;
        private int subjectTagRightAlign;
        private int includeSubjectLabelOnBrowse;
        private int disableFlags;
        private int classicMode;
        private int showSubjectTag;
        private int resetToolbars = 0;
        /// <summary>
        /// Static log level. The constructor uses 1 when LogLevel is absent and its catch turns a
        /// remaining 0 into 1, whereas GetLogLevel reports 0 for an absent value, so the two can
        /// disagree.
        /// </summary>
        private static int logLevel;
        private int useConversationThread = 0;
        /// <summary>
        /// LogCount defaults to 10 when the value is absent; if the constructor throws before the
        /// read completes, its catch sets 5 instead.
        /// </summary>
        private int logCount;
        private int purgeValue;
        /// <summary>
        /// The "All" value from Cache\Form, default 1 when absent or mistyped; the All property
        /// writes every change straight back to that key.
        /// </summary>
        private int all;
        private int fileMove;
        private int enableCustomization;
        private int sendMove;
        private int enableMove;
        private int revokeFileSiteOfflineWarning = 0;
        private int localPurge = 0;
        private int ignoreBCCCheck = 0;

        /// <summary>
        /// The strings below are loaded by RetrieveSettings and stay null until it reaches the
        /// matching key; emailSaveFolder is the exception, filled by the constructor and never left
        /// empty.
        /// </summary>
        private string customizationText;
        private string bccWarningMessage;
        private string formTop;
        private string formLeft;
        private string enableEMS;
        private string emailSaveFolder;
        private string searchParams;
        private string docClass;
        private string subClass;
        /// <summary>
        /// Static. RetrieveSettings first writes Resources.outGreen into Config FlagColor when the
        /// value is missing and then reads it back, so after a successful load it is set;
        /// RefreshValues re-reads it without that seeding step.
        /// </summary>
        private static string flagColour;
        private string fileCustom;
        private string fileBrowse;
        private string sendOnlyText;
        private string purge;
        private string whereUsed;
        private string file;
        private string sendOnly;
        private string sendAndFile;
        /// <summary>
        /// Kept as text, not a number; defaults to "5000" and is refreshed both by RetrieveSettings
        /// and by every GetInboxFilerDelay call.
        /// </summary>
        private string m_sInboxFilerDelay;
        private static string s_sLogLocation;
        /// <summary>
        /// Upper-cased firm identifier. PopulateDatabases prefixes each database alias with it and
        /// a hyphen, and the missing-configuration warning there depends on it being empty.
        /// </summary>
        private static string s_sFirmID;

        private int cacheIncludeMetaData = 0;
        private string sendButtonName;
        private string categories;
        private string receivedTime;
        /// <summary>
        /// Multi-string SelectedDatabases from Cache\Form; null when absent, and the
        /// SelectedDatabases property setter writes changes back to the same value.
        /// </summary>
        private string[] selectedDatabases;
        /// <summary>
        /// Value from FormOptions. The DefaultOption getter prefers it whenever it is positive and
        /// only otherwise falls back to cacheDefaultOption from the form cache.
        /// </summary>
        private int defaultOption = 0;
        private int enforceDefaultOption = 0;
        private int validateSaveFolderOnBrowse = 0;
        /// <summary>
        /// True unless DisableThreadSearch is present and exactly 0; absence, any other number or
        /// an unreadable value all keep thread search disabled.
        /// </summary>
        private bool disableThreadSearch;
        private string jaldenexVersion;
        /// <summary>
        /// EmailAddressTypeForNewMessage from Common\Advanced Options; the CommServerType property
        /// maps 1 to BCC and every other value to CC.
        /// </summary>
        private int commServerType = 0;
        /// <summary>
        /// Most-recent-first list of filing locations, capped at 10 by AddLocation and mirrored
        /// into the Cache\Locations key; null until RetrieveSettings reaches that key.
        /// </summary>
        private ArrayList folderID;

        /// <summary>
        /// These handles stay open for the object's lifetime. When a subkey is missing, several of
        /// them are set to the Software handle itself, and later code detects that by comparing
        /// with software by reference or by Name.
        /// </summary>
        private RegistryKey hkcu;
        private RegistryKey software;
        private RegistryKey jaldenex;
        private RegistryKey formCache;
        private RegistryKey cache;
        private RegistryKey locCache;
        private RegistryKey emailManagement;
        private RegistryKey config;
        private RegistryKey formOptions;
        private RegistryKey buttons;
        private RegistryKey autoComplete;
        private RegistryKey hkcuTicks;

        /// <summary>
        /// Assigned only by RetrieveSettings, so instance methods that log through this field
        /// depend on that call having run first.
        /// </summary>
        private weldaVo.Worksite.Common.EmailAssist.Debug Log;

        /// <summary>
        /// Static and overwritten by every constructor. GetSpellCheckBeforeSend takes the text
        /// before its first dot to build the Office options key path.
        /// </summary>
        private static string outlookVersion;
        private string worksiteInstallPath;
        private int enableWhereUsed = 0;
        private string received;
        private int cacheDefaultOption = 0;
        private int displayFolderPath = 0;
        private int m_nEMMSendOnly;
        private int m_nUseRDO;
        private string m_strFireOnOKProgId;
        private string m_strFilingOptionsProgId;
        private int m_nSendFileClick;
        private int m_nSimpleMapiFileOnSend;
        private int m_nForceFileOnSend;
        /// <summary>
        /// MaxMessageIDSearch from Config, 50 when the value is absent.
        /// </summary>
        private int m_nMaxMessageIDSearch;
        private int m_nResetEMailToolbar;
        private int m_nRestoreSendButton;
        private int m_nDMSLogic;
        private int m_nShowAttachment;
        private int m_nOldButton;
        /// <summary>
        /// These initialisers act as defaults only until RetrieveSettings overwrites the fields
        /// from Config; they survive only if that load stops early.
        /// </summary>
        private int m_nFullTextSearch = 1;
        private int m_nShowFilingToolbar;
        private int m_nDeletePermanently;
        private int m_nHookFolderEvents = 1;
        private int m_nShowDeleteAfterSending = 1;
        /// <summary>
        /// Overwritten by ReadInstallPath from the shared registry reader during construction; the
        /// initialisers matter only if that call fails first.
        /// </summary>
        private bool bMultipleServers = true;
        private bool bAllVersions = true;
        /// <summary>
        /// Row limits from Common\General\Display Defaults ("Maximum Rows" and "MaxRowsNonSearch").
        /// Each is converted with Convert.ToInt32, so either a DWORD or numeric text is accepted.
        /// </summary>
        private int nMaxRows = 500;
        private int nMaxRowsNonSearch = 500;
        private bool bDoNotFilterOCRCompare = false;

        private bool bFormsForEMDeskSiteInstalled = false;
        private bool bDatabaseUpgrade = false;
        private bool bShowFilingStatus = false;
        private bool bCollaborativeModeSwitch = false;
        /// <summary>
        /// -1 means no AutoSelectFileTo value is configured; RetrieveSettings leaves it at -1 when
        /// the value is absent or not a DWORD.
        /// </summary>
        private int nAutoSelectFileTo = -1;
        private bool bDisableEmailProfileDefault = false;
        private bool bDisableDocumentProfileDefault = false;
        private bool bDisableRegisterUnregisterServer = false;
        private bool bDisableSaveToWorkSite = false;

        /// <summary>
        /// Raw FilerRowsToFetch from Config as read by the constructor; the FilerItemsToFetch
        /// property turns anything not positive into 0.
        /// </summary>
        private int m_nFilerItemsToFetch = 0;
        private int m_nAddToolbarToSimpleMapi;
        /// <summary>
        /// The last InboxFilerInterval seen, starting at 0, so GetInboxFilerInterval logs only when
        /// the value changes between calls.
        /// </summary>
        private int m_nInterval;
        /// <summary>
        /// Shared COM registry reader created in the constructor and reused by the EnableToggle
        /// getters and GetFileToLocation, instead of a new reader per call.
        /// </summary>
        private RenreDex.IRegReadWrapper m_oRegReadW;
        /// <summary>
        /// -1 is a "not read yet" marker; GetFileToLocation replaces it with the first successful
        /// read and serves that cached value afterwards.
        /// </summary>
        private int m_nFileToLocation = -1;
        /// <summary>
        /// Set at the end of RetrieveSettings even when the load fails part way, so a second call
        /// on the same instance returns at once.
        /// </summary>
        private bool bRetrieveSettingsCalled = false;
        private string m_strXMLCacheFile = "";

        /// <summary>
        /// Static map shared by all instances: upper-cased database name to "FIRMID-alias" text.
        /// PopulateDatabases fills it and GetDBNameFromAlias searches it in reverse.
        /// </summary>
        private static Hashtable databases = null;
        /// <summary>
        /// Profile attribute IDs for the client and matter fields. ReadClientMatterFields replaces
        /// these defaults with the ClientField and MatterField DWORDs when present.
        /// </summary>
        private static imProfileAttributeID m_nCustom1 = imProfileAttributeID.imProfileCustom1;
        private static imProfileAttributeID m_nCustom2 = imProfileAttributeID.imProfileCustom2;
        private static int m_nHidePermission = 0;
        /// <summary>
        /// Static filing-toolbar settings filled by ReadFilingActions from HKCU FilingToolbar,
        /// falling back value by value to the shared reader.
        /// </summary>
        private static int m_nInstallHook = 1;
        private static string m_strFilingAction = "";
        /// <summary>
        /// SearchInterval, clamped by ReadFilingActions to zero or more whichever source supplied
        /// it.
        /// </summary>
        private static int s_nSearchInterval = 500;
        private static string m_strFilingActionsText = "";
        private static int m_nFileButtonWidth = 0;
        private static bool bSearchScopeDefault = false;
        private static bool m_bShowClientMatter = true;
        private static int m_nDisableDefaultSuggestion = 0;
        private static string s_strTableView = "";
        /// <summary>
        /// Initialiser only; the constructor replaces it with MaxRecipientsForSuggestion, default
        /// 4, clamped to the range 1 to 20.
        /// </summary>
        private static int m_nMaxRecipientsForSuggestion = 3;
        private static bool m_bFollowSuggestionsForAttachments = true;
        /// <summary>
        /// DirtyFoldersCountForNotification from Config, 0 when absent, read once by the
        /// constructor.
        /// </summary>
        private static int m_nDirtyFoldersCountForNotification = 0;
        /// <summary>
        /// Minutes a sent item must wait in the unmarked cache before GetUnmarkedSentItems returns
        /// it; RetrieveSettings overrides the constant from UnSyncedSentItemsInterval in Config.
        /// </summary>
        private static int m_nUnsyncedSentItemsInterval = DalvaVel.Constants.UNSYNCED_SENT_ITEMS_INTERVAL;

        /// <summary>
        /// Filled once by the constructor from the IndexerNonTangibleCharacters string, one entry
        /// per non-whitespace character, duplicates included.
        /// </summary>
        internal List<char> IndexerNonTangibleCharacters { get; private set; } = new List<char>();
        /// <summary>
        /// Stays true unless the HKLM FilingToolbar value DoSendkeyOnFiling exists and holds any
        /// DWORD other than 1.
        /// </summary>
        public bool DoSendKeyOnFiling { get; private set; } = true;
        #endregion

        #region "Constructor"
        /// <summary>
        /// Stores the mail client version statically, creates the shared COM reader and reads the
        /// logging, view and suggestion settings from Config. It then reads the client and matter
        /// field IDs, the e-mail save folder, the install path options and the indexer characters,
        /// in that order. Settings that need a logger are left for RetrieveSettings.
        /// </summary>
        public RegistryHandler(string OutlookVersion)
        {
            try
            {
                outlookVersion = OutlookVersion;

                m_oRegReadW = new RenreDex.ReadRegCustomClass();

                hkcu = Registry.CurrentUser;
                // Opened read-only; the writable handle needed to create EMM below is obtained
                // separately.
                software = hkcu.OpenSubKey("Software", false);
                bool bTemp = false;
                // The WorkSite 8.0 key is opened writable. When it is absent, jaldenex aliases
                // software and bTemp records that, so the EMM key can still be created below
                // through a separate writable Software handle.
                jaldenex = software.OpenSubKey(@"Jaldenex\WorkSite\8.0", true);
                if (jaldenex == null)
                {
                    jaldenex = software;
                    bTemp = true;
                }
                // Null when EMM does not exist under the chosen parent, which sends control into
                // the creation path below.
                emailManagement = jaldenex.OpenSubKey("EMM", true) == null ? null : jaldenex.OpenSubKey("EMM", true);
                if (emailManagement == null)
                {
                    // Every path above satisfies this test: bTemp is set when jaldenex is the
                    // Software handle, and otherwise jaldenex is a deeper key with a different
                    // Name, so creation is attempted whenever EMM is missing.
                    if (bTemp || software.Name != jaldenex.Name)
                    {
                        RegistryKey tempsoftware = hkcu.OpenSubKey("Software", true);
                        try
                        {
                            // CreateSubKey builds every missing level of the relative path in one
                            // call and simply opens the key when it already exists.
                            if (tempsoftware != null)
                                emailManagement = tempsoftware.CreateSubKey(@"Jaldenex\WorkSite\8.0\EMM");
                        }
                        catch
                        {
                            Log.Add(LogType.Info, "Exception: Could not create EMM reg key for current user", "RegistryHandler.RegistryHandler");
                        }
                        finally
                        {
                            if (tempsoftware != null)
                            {
                                tempsoftware.Close();
                                tempsoftware = null;
                            }
                        }
                    }
                }
                // If EMM could be neither opened nor created, emailManagement is null here, this
                // call throws, and the catch at the end runs with config and hkcuTicks still null.
                if (emailManagement.OpenSubKey("Config", true) == null)
                {
                    // The Name comparison detects the Software fallback; creating Config under it
                    // would put the key directly below Software, so config aliases software
                    // instead.
                    if (emailManagement.Name != software.Name)
                    {
                        config = emailManagement.CreateSubKey("Config");
                    }
                    else
                    {
                        config = software;
                    }
                }
                else
                {
                    config = emailManagement.OpenSubKey("Config", true);
                }

                // Ticks holds the markers written by SetTicksValue and removed by
                // DeleteTicksValue; creating it below needs config to be a writable handle.
                hkcuTicks = config.OpenSubKey("Ticks", true);

                if (hkcuTicks == null)
                {
                    hkcuTicks = config.CreateSubKey("Ticks");
                }

                // Each cast below throws if the value is stored with another registry type, e.g.
                // LogLevel as text; the catch then repairs only the logging fields.
                logLevel = config.GetValue(@"LogLevel") == null ? 1 : (int)config.GetValue(@"LogLevel");
                logCount = config.GetValue(@"LogCount") == null ? 10 : (int)config.GetValue(@"LogCount");
                m_bShowClientMatter = Convert.ToBoolean(config.GetValue(@"ShowClientMatter") == null ? 1 : (int)config.GetValue(@"ShowClientMatter"));
                s_sLogLocation = config.GetValue(@"LogLocation") == null ? "" : (string)config.GetValue(@"LogLocation");
                s_strTableView = config.GetValue(@"TableView") == null ? "Table View" : (string)config.GetValue(@"TableView");
                m_nDisableDefaultSuggestion = config.GetValue(@"DisableDefaultSuggestion") == null ? 0 : (int)config.GetValue(@"DisableDefaultSuggestion");
                m_nFilerItemsToFetch = config.GetValue(@"FilerRowsToFetch") == null ? 0 : (int)config.GetValue(@"FilerRowsToFetch");
                m_nMaxRecipientsForSuggestion = config.GetValue(@"MaxRecipientsForSuggestion") == null ? 4 : (int)config.GetValue(@"MaxRecipientsForSuggestion");
                // Examples: a stored 0 becomes 1, 25 becomes 20, an absent value gives 4 and 7
                // stays 7.
                if (1 > m_nMaxRecipientsForSuggestion)
                {
                    m_nMaxRecipientsForSuggestion = 1;
                }
                else if (20 < m_nMaxRecipientsForSuggestion)
                {
                    m_nMaxRecipientsForSuggestion = 20;
                }
                // RegValueToBool accepts a DWORD or text such as "true"; an absent value or
                // unrecognised text keeps the default true.
                m_bFollowSuggestionsForAttachments = RegValueToBool(config.GetValue(@"FollowSuggestionsForAttachments"), true);
                m_nDirtyFoldersCountForNotification = config.GetValue(@"DirtyFoldersCountForNotification") == null ? 0 : (int)config.GetValue(@"DirtyFoldersCountForNotification");

                // Cleared here; RetrieveSettings later reads UseRDO from Config, so UseRDO is
                // false until that load.
                m_nEMMSendOnly = 0;
                m_nUseRDO = 0;

                // ReadInstallPath has no handler of its own, so if it throws, the catch below
                // takes over and the indexer characters are not read.
                ReadClientMatterFields();

                this.readEmailSaveFolder();

                ReadInstallPath();
                ReadIndexerNonTangibleCharacters();
            }
            catch
            {
                // These fallbacks apply only to values still at zero or null; because the fields
                // are static, a value set by an earlier instance survives a failed construction.
                if (logLevel == 0)
                {
                    logLevel = 1;
                }
                if (logCount == 0)
                {
                    logCount = 5;
                }
                if (s_sLogLocation == null)
                {
                    s_sLogLocation = "";
                }
            }
        }

        #endregion

        #region "PublicProperties"
        public static int ShowSend
        {
            get
            {
                return showSend;
            }
        }

        public static string LogLocation
        {
            get
            {
                return s_sLogLocation;
            }
        }

        public string InboxFilerDelay
        {
            get
            {
                return m_sInboxFilerDelay;
            }
        }

        public static int LogLevel
        {
            get
            {
                return logLevel;
            }
        }

        public int PurgeValue
        {
            get
            {
                return purgeValue;
            }
        }

        public int LocalPurge
        {
            get
            {
                return localPurge;
            }
        }

        public string SearchParams
        {
            get
            {
                return searchParams;
            }
        }

        public string DocClass
        {
            get
            {
                return docClass;
            }
        }

        public string SubClass
        {
            get
            {
                return subClass;
            }
        }

        public string EmailSaveFolder
        {
            get
            {
                return emailSaveFolder;
            }
        }

        public static string FlagColour
        {
            get
            {
                return flagColour;
            }
        }

        public string FileCustom
        {
            get
            {
                return fileCustom;
            }
        }

        public string JaldenexVersion
        {
            get
            {
                return jaldenexVersion;
            }
        }

        public string FileBrowse
        {
            get
            {
                return fileBrowse;
            }
        }

        public string SendOnlyText
        {
            get
            {
                return sendOnlyText;
            }
        }

        public static string FirmID
        {
            get
            {
                return s_sFirmID;
            }
        }

        public int EnableSaveAsCustom
        {
            get
            {
                return enableCustom;
            }
        }

        public int EnableBrowse
        {
            get
            {
                return enableBrowse;
            }
        }

        public int EnableSendOnly
        {
            get
            {
                return enableSendOnly;
            }
        }

        public int AutoBrowse
        {
            get
            {
                return autoBrowse;
            }
        }

        public int FooterMetaData
        {
            get
            {
                return footerMetaData;
            }
        }

        public int ShowSubjectTag
        {
            get
            {
                return showSubjectTag;
            }
        }

        public int IncludeSubjectLabel
        {
            get
            {
                return includeSubjectLabel;
            }
        }

        public int IncludeMetaData
        {
            get
            {
                return includeMetaData;
            }
        }

        public int DisableFlags
        {
            get
            {
                return disableFlags;
            }
        }

        public int EnableWhereUsed
        {
            get
            {
                return enableWhereUsed;
            }
        }

        public int ValidateSaveFolderOnBrowse
        {
            get
            {
                return validateSaveFolderOnBrowse;
            }
        }

        public string SendButtonName
        {
            get
            {
                return sendButtonName;
            }
        }

        public string Categories
        {
            get
            {
                return categories;
            }
        }

        public string ReceivedTime
        {
            get
            {
                return receivedTime;
            }
        }

        public string Received
        {
            get
            {
                return received;
            }
        }

        public static string OutlookVersion
        {
            get
            {
                return outlookVersion;
            }
        }

        public int AutoSelectFileTo
        {
            get
            {
                return nAutoSelectFileTo;
            }
        }

        public static string TableView
        {
            get
            {
                return s_strTableView;
            }
        }
        #endregion

        /// <summary>
        /// Translates the stored number into the recipient type for new messages: 1 gives BCC, any
        /// other value, including the default 0, gives CC.
        /// </summary>
        public RecipientType CommServerType
        {
            get
            {
                return commServerType == 1 ? RecipientType.olBCC : RecipientType.olCC;
            }
        }

        public string BCCWarningMessage
        {
            get
            {
                return bccWarningMessage;
            }
        }

        public int IgnoreBCCCheck
        {
            get
            {
                return ignoreBCCCheck;
            }
        }

        public int DisplayFolderPath
        {
            get
            {
                return displayFolderPath;
            }
        }

        public string WorksiteInstallPath
        {
            get
            {
                return worksiteInstallPath;
            }
        }

        public int EMMSendOnly
        {
            get
            {
                return m_nEMMSendOnly;
            }
        }

        /// <summary>
        /// True only when UseRDO in Config was exactly 1; 0 before RetrieveSettings has run.
        /// </summary>
        public bool UseRDO
        {
            get
            {
                return m_nUseRDO == 1 ? true : false;
            }
        }

        public string FireOnOkProgId
        {
            get
            {
                return m_strFireOnOKProgId;
            }
        }

        public string FireOnFilingOptionsProgId
        {
            get
            {
                return m_strFilingOptionsProgId;
            }
        }

        public int SendFileClick
        {
            get
            {
                return m_nSendFileClick;
            }
        }

        public int SimpleMapiFileOnSend
        {
            get
            {
                return m_nSimpleMapiFileOnSend;
            }
        }

        public int AddToolbarToSimpleMapi
        {
            get
            {
                return m_nAddToolbarToSimpleMapi;
            }
        }

        /// <summary>
        /// Re-reads Config on every get through getForceFileOnSend and overwrites the field, so the
        /// latest registry value wins over the one loaded by RetrieveSettings.
        /// </summary>
        public int ForceFileOnSend
        {
            get
            {
                return m_nForceFileOnSend = getForceFileOnSend();
            }
        }

        public int MaxMessageIDSearch
        {
            get
            {
                return m_nMaxMessageIDSearch;
            }
        }

        public int ResetEMailToolbar
        {
            get
            {
                return m_nResetEMailToolbar;
            }
            // Writes through to Config immediately, so config must have been opened by the
            // constructor; passing an int stores the value as a DWORD.
            set
            {
                m_nResetEMailToolbar = value;
                config.SetValue("ResetEMailToolbar", value);
            }
        }

        public int RestoreSendButton
        {
            get
            {
                return m_nRestoreSendButton;
            }
            // Same write-through as ResetEMailToolbar, under the RestoreSendButton value.
            set
            {
                m_nRestoreSendButton = value;
                config.SetValue("RestoreSendButton", value);
            }
        }

        public int DMSLogic
        {
            get
            {
                return m_nDMSLogic;
            }
        }

        public int ShowAttachment
        {
            get
            {
                return m_nShowAttachment;
            }
        }

        /// <summary>
        /// FileStatus property.
        /// </summary>
        /// <returns>string</returns>
        public static string FilingStatus
        {
            // Returns the localised resource text each time; nothing in the registry affects it.
            get
            {
                return Resources.Filed;
            }
        }

        /// <summary>
        /// Stores the action as a DWORD under HKCU EMM\SendAndFile. The key is opened, not created,
        /// so nothing is stored when it is missing; getLastFilingAction reads the value back with
        /// -1 as default.
        /// </summary>
        public void SetLastFilingAction(int filingAction)
        {
            try
            {
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey emm = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\SendAndFile", true);
                    if (emm != null)
                    {
                        emm.SetValue("LastFilingAction", filingAction);
                        emm.Close();
                    }
                    localMachine.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the shared LastFilerDate text that GetLastSentFilerDate and GetLastInboxFilerDate
        /// fall back to when their own values are missing. A missing Config key is logged through
        /// the instance Log rather than created.
        /// </summary>
        internal void SetLastFilerDate(string st)
        {
            RegistryKey localMachine = Registry.CurrentUser;
            RegistryKey emm = null;
            try
            {
                emm = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config", true);
                if (emm == null)
                    throw new Exception("Cannot open EMM keys");
                emm.SetValue("LastFilerDate", st);
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "Exception:" + ex.Message, "RegistryHandlet.SetLastFilerDate");
            }
            finally
            {
                if (emm != null)
                    emm.Close();
            }
        }

        /// <summary>
        /// Works out the point from which the Sent Items filer rescans. It reads
        /// LastSentItemsFilerDate or the shared LastFilerDate, clamps anything earlier than the
        /// sweep window (default 15 days back) to the window start and saves it, then subtracts
        /// ElapsedHours. Example: with now at T and a stored time of T minus 20 days, T minus 15
        /// days is saved and returned less the hour offset.
        /// </summary>
        public static DateTime GetLastSentFilerDate()
        {
            DateTime lastFilerDate = DateTime.MinValue;
            RegistryKey configKey = null;
            try
            {
                configKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                if (configKey == null)
                {
                    // With no Config key there is nothing to read or save; the result is now minus
                    // the elapsed-hours offset applied at the end.
                    lastFilerDate = DateTime.Now;
                }
                else
                {
                    bool isReusedKey = false;
                    object savedDate = configKey.GetValue("LastSentItemsFilerDate");
                    // isReusedKey marks that the legacy shared value was used, so a successful
                    // parse below copies it into LastSentItemsFilerDate.
                    if (savedDate == null)
                    {
                        isReusedKey = true;
                        savedDate = configKey.GetValue("LastFilerDate");
                    }
                    String strLastFilerDate = String.Empty;
                    if (savedDate != null)
                    {
                        // A value stored as anything other than a string becomes null here and is
                        // then handled exactly as if no date had been saved.
                        strLastFilerDate = savedDate as String;
                    }
                    DateTime filerDateValue = DateTime.MinValue;

                    if (!String.IsNullOrEmpty(strLastFilerDate))
                    {
                        try
                        {
                            // DateTime.Parse uses the current culture, matching the ToString used
                            // when dates are written; text that fails to parse drops to
                            // DateTime.MinValue.
                            filerDateValue = DateTime.Parse(strLastFilerDate);
                            if (!String.IsNullOrEmpty(strLastFilerDate))
                            {
                                if (isReusedKey)
                                    SetLastSentFilerDate(strLastFilerDate);
                            }

                        }
                        catch
                        {
                            filerDateValue = DateTime.MinValue;
                        }
                    }

                    DateTime currentDateTime = DateTime.Now.AddDays(GetFilerSweepDays());
                    // DateTime.MinValue, used for a missing or unreadable date, is always earlier
                    // than the window start, so a first run scans the whole window.
                    if (filerDateValue < currentDateTime)
                    {
                        //--- should do a sweep of messages after this date 
                        lastFilerDate = currentDateTime;
                        // Saving the clamped value means the next call starts from at least this
                        // point even if no later save happens.
                        SetLastSentFilerDate(lastFilerDate.ToString());
                    }
                    else
                    {
                        lastFilerDate = filerDateValue;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "RegistryHandler.GetLastSentFilerDate");
            }
            finally
            {
                if (configKey != null)
                {
                    configKey.Close();
                    configKey = null;
                }
            }
            // The elapsed-hours offset is applied only to the returned value, never to the saved
            // one, so repeated calls do not keep moving the stored date back.
            Debug.Log.Add(LogType.Info, "SentItems filer last ran on " + lastFilerDate.ToString(), "RegistryHandler.GetLastSentFilerDate");
            double nElapsedHours = GetElapsedHours2();
            return lastFilerDate.AddHours(nElapsedHours);
        }

        /// <summary>
        /// Stores the date text in LastSentItemsFilerDate; the Config key is opened, not created,
        /// so nothing is written when it is missing, and errors are only logged.
        /// </summary>
        public static void SetLastSentFilerDate(string Date)
        {
            RegistryKey configKey = null;
            try
            {
                configKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config", true);
                if (configKey != null)
                {
                    configKey.SetValue("LastSentItemsFilerDate", Date);
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "RegistryHandler.SetLastSentFilerDate");
            }
            finally
            {
                if (configKey != null)
                {
                    configKey.Close();
                    configKey = null;
                }
            }
        }

        /// <summary>
        /// Records a sent item by entry ID with its submit time converted to local time. The value
        /// is written only when none exists, so the first recorded time for an ID is kept. cache
        /// exists only once RetrieveSettings has opened it.
        /// </summary>
        public void AddToSentFilerCache(string MessageEntryId, DateTime dtClientSubmitTime)
        {
            if (cache == null)
            {
                Debug.Log.Add(LogType.Error, "Cache object is not initialized", "Registry.AddToSentFilerCache");
                return;
            }

            // CreateSubKey opens the subkey when present and creates it otherwise, so the first
            // call also initialises the store.
            RegistryKey unmarkedItemsKey = cache.CreateSubKey("Unmarked Sent Items");
            if (unmarkedItemsKey == null)
            {
                Debug.Log.Add(LogType.Error, "Unable to open sent filer cache", "Registry.AddToSentFilerCache");
                return;
            }
            object dateValue = unmarkedItemsKey.GetValue(MessageEntryId);
            if (dateValue == null)
            {
                unmarkedItemsKey.SetValue(MessageEntryId, dtClientSubmitTime.ToLocalTime().ToString());
            }
        }

        /// <summary>
        /// Deletes the entry ID from the unmarked cache when present; an unknown ID is a no-op.
        /// </summary>
        public void RemoveFromSentFilerCache(string MessageEntryId)
        {
            if (cache == null)
            {
                Debug.Log.Add(LogType.Error, "Cache object is not initialized", "Registry.AddToSentFilerCache");
                return;
            }

            RegistryKey unmarkedItemsKey = cache.CreateSubKey("Unmarked Sent Items");
            if (unmarkedItemsKey == null)
            {
                Debug.Log.Add(LogType.Error, "Unable to open sent filer cache", "Registry.AddToSentFilerCache");
                return;
            }
            object dateValue = unmarkedItemsKey.GetValue(MessageEntryId);
            if (dateValue != null)
            {
                unmarkedItemsKey.DeleteValue(MessageEntryId);
            }
        }

        /// <summary>
        /// Returns entry IDs that have waited longer than UnSyncedSentItemsInterval minutes.
        /// Example: with a 10-minute interval, an item recorded 15 minutes ago is returned and one
        /// recorded 5 minutes ago is not. Entries with no date or an unparsable date are deleted
        /// instead. An exception is logged and the IDs gathered so far are returned.
        /// </summary>
        public List<string> GetUnmarkedSentItems()
        {
            List<string> unSyncedMessages = new List<string>();
            try
            {
                if (cache == null)
                {
                    Debug.Log.Add(LogType.Error, "Cache object is not initialized", "Registry.AddToSentFilerCache");
                    return unSyncedMessages;
                }

                RegistryKey unmarkedItemsKey = cache.CreateSubKey("Unmarked Sent Items");
                if (unmarkedItemsKey == null)
                {
                    Debug.Log.Add(LogType.Error, "Unable to open sent filer cache", "Registry.AddToSentFilerCache");
                    return unSyncedMessages;
                }

                // value should be UNSYNCED_SENT_ITEMS_INTERVAL minutes older than current local time
                DateTime unsyncedCheck = DateTime.Now.AddMinutes(-UnSyncedSentItemsInterval);

                // Names are taken as an array first, so deleting values inside the loop does not
                // disturb the iteration.
                string[] valuenames = unmarkedItemsKey.GetValueNames();
                foreach (string strUnmarkedSentItem in valuenames)
                {
                    object dateValue = unmarkedItemsKey.GetValue(strUnmarkedSentItem);
                    // just double-checking to ensure we are not throwing any exceptions
                    if (dateValue == null)
                    {
                        unmarkedItemsKey.DeleteValue(strUnmarkedSentItem);
                        continue;
                    }
                    DateTime tempValue = DateTime.MinValue;

                    try
                    {
                        // A parse failure leaves tempValue at DateTime.MinValue, which the next
                        // test treats as a corrupt entry to delete.
                        tempValue = DateTime.Parse(dateValue.ToString());
                    }
                    catch
                    {
                    }

                    // strUnmarkedSentItem may contain the client submit time instead but this is good enough as we dont want to check MAPI in this function
                    if (DateTime.MinValue == tempValue)
                    {
                        unmarkedItemsKey.DeleteValue(strUnmarkedSentItem);
                    }
                    else if (tempValue < unsyncedCheck)
                    {
                        // Returned entries stay in the cache, so the same ID comes back on later
                        // calls until RemoveFromSentFilerCache deletes it.
                        unSyncedMessages.Add(strUnmarkedSentItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, ex.ToString(), "Registry.GetUnmarkedSentItems");
            }

            return unSyncedMessages;
        }

        /// <summary>
        /// Inbox counterpart of GetLastSentFilerDate: reads LastInboxFilerDate, falls back to the
        /// shared LastFilerDate, clamps to the sweep window, saves a clamped value through
        /// SetLastInboxFilerDate and subtracts ElapsedHours from the result.
        /// </summary>
        public static DateTime GetLastInboxFilerDate()
        {
            DateTime lastFilerDate = DateTime.MinValue;
            RegistryKey configKey = null;
            try
            {
                configKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                if (configKey == null)
                {
                    lastFilerDate = DateTime.Now;
                }
                else
                {
                    bool isReusedKey = false;
                    object savedDate = configKey.GetValue("LastInboxFilerDate");
                    if (savedDate == null)
                    {
                        isReusedKey = true;
                        savedDate = configKey.GetValue("LastFilerDate");
                    }
                    String strLastFilerDate = String.Empty;
                    if (savedDate != null)
                    {
                        strLastFilerDate = savedDate as String;
                    }
                    DateTime filerDateValue = DateTime.MinValue;

                    if (!String.IsNullOrEmpty(strLastFilerDate))
                    {
                        try
                        {
                            filerDateValue = DateTime.Parse(strLastFilerDate);
                            if (String.IsNullOrEmpty(strLastFilerDate))
                            {
                                if (isReusedKey)
                                    SetLastInboxFilerDate(strLastFilerDate);
                            }
                        }
                        catch
                        {
                            filerDateValue = DateTime.MinValue;
                        }
                    }

                    // Example: with FilerSweepDays set to 30 the window start is now minus 30
                    // days, and a saved date inside that window is returned unchanged apart from
                    // the hour offset.
                    DateTime currentDateTime = DateTime.Now.AddDays(GetFilerSweepDays());
                    if (filerDateValue < currentDateTime)
                    {
                        //--- should do a sweep of messages after this date 
                        lastFilerDate = currentDateTime;
                        SetLastInboxFilerDate(lastFilerDate.ToString());
                    }
                    else
                    {
                        lastFilerDate = filerDateValue;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "RegistryHandler.GetLastInboxFilerDate");
            }
            finally
            {
                if (configKey != null)
                {
                    configKey.Close();
                    configKey = null;
                }
            }
            Debug.Log.Add(LogType.Info, "Inbox filer last ran on " + lastFilerDate.ToString(), "RegistryHandler.GetLastInboxFilerDate");
            double nElapsedHours = GetElapsedHours2();
            return lastFilerDate.AddHours(nElapsedHours);
        }

        /// <summary>
        /// Stores the date text in LastInboxFilerDate when the Config key exists; errors go to the
        /// static Debug.Log, so no instance is needed.
        /// </summary>
        public static void SetLastInboxFilerDate(string Date)
        {
            RegistryKey configKey = null;
            try
            {
                configKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config", true);

                if (configKey != null)
                {
                    configKey.SetValue("LastInboxFilerDate", Date);
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "RegistryHandler.SetLastInboxFilerDate");
            }
            finally
            {
                if (configKey != null)
                {
                    configKey.Close();
                    configKey = null;
                }
            }
        }

        /// <summary>
        /// Returns the sweep window as a negative day count so callers can pass it straight to
        /// AddDays. FilerSweepDays may be a DWORD or numeric text, since it is parsed from its
        /// text; absent or unparsable gives 15, so the result is -15. Example: "30" returns -30.
        /// </summary>
        private static int GetFilerSweepDays()
        {
            int filerSweepDays = 15;
            RegistryKey configKey = null;

            try
            {
                configKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                if (configKey != null)
                {
                    object objsweepDays = configKey.GetValue("FilerSweepDays");
                    if (objsweepDays != null)
                    {
                        if (!Int32.TryParse(objsweepDays.ToString(), out filerSweepDays))
                            filerSweepDays = 15;
                    }
                }
            }
            catch (Exception ex)
            {
                filerSweepDays = 15;
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "RegistryHandler.GetFilerSweepDays");
            }
            finally
            {
                if (configKey != null)
                {
                    configKey.Close();
                    configKey = null;
                }
            }
            return (-filerSweepDays);
        }

        private static double GetElapsedHours()
        {
            double elapsedHours = 1; //default 1 hour before current time
            RegistryKey configKey = null;
            try
            {
                configKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                if (configKey != null)
                {
                    elapsedHours = configKey.GetValue("ElapsedHours") != null ? (int)configKey.GetValue("ElapsedHours") : 1;
                }
            }
            catch (Exception ex)
            {
                elapsedHours = 1;
                Debug.Log.Add(LogType.Info, "Exception:" + ex.Message + ex.StackTrace, "RegistryHandler.GetElapsedHours");
            }
            finally
            {
                if (configKey != null)
                {
                    configKey.Close();
                    configKey = null;
                }
            }
            return (-elapsedHours);
        }

        /// <summary>
        /// Returns the elapsed-hours offset as a negative number for AddHours. An ElapsedHours
        /// DWORD of 2 gives -2. When Config exists without the value, or the value is not a DWORD,
        /// the result is 0; when Config is missing the initial 1 stays and the result is -1.
        /// </summary>
        private static double GetElapsedHours2()
        {
            double elapsedHours = 1;
            RegistryKey configKey = null;
            try
            {
                configKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                if (configKey != null)
                {
                    elapsedHours = configKey.GetValue("ElapsedHours") != null ? (int)configKey.GetValue("ElapsedHours") : 0;
                }
            }
            catch (Exception ex)
            {
                elapsedHours = 0;
                Debug.Log.Add(LogType.Info, "Exception:" + ex.Message + ex.StackTrace, "RegistryHandler.GetElapsedHours2");
            }
            finally
            {
                if (configKey != null)
                {
                    configKey.Close();
                    configKey = null;
                }
            }
            return (-elapsedHours);
        }

        /// <summary>
        /// Per-folder variant of the filer date logic: reads LastFilerRunDate from the caller's
        /// folder key, clamps it to the sweep window, saves a clamped value back into that key and
        /// subtracts ElapsedHours. A null key yields now minus the offset. The key is left open for
        /// the caller.
        /// </summary>
        public static DateTime GetLastFilerRunDate(RegistryKey rkFolderConfig)
        {
            DateTime folderFilerDate = DateTime.MinValue;
            try
            {
                if (rkFolderConfig == null)
                {
                    folderFilerDate = DateTime.Now;
                }
                else
                {
                    object savedDate = rkFolderConfig.GetValue("LastFilerRunDate");
                    String strLastFilerDate = String.Empty;
                    if (savedDate != null)
                    {
                        strLastFilerDate = savedDate as String;
                    }
                    DateTime filerDateValue = DateTime.MinValue;

                    if (!String.IsNullOrEmpty(strLastFilerDate))
                    {
                        try
                        {
                            filerDateValue = DateTime.Parse(strLastFilerDate);
                        }
                        catch
                        {
                            filerDateValue = DateTime.MinValue;
                        }
                    }

                    DateTime currentDateTime = DateTime.Now.AddDays(GetFilerSweepDays());
                    if (filerDateValue < currentDateTime)
                    {
                        //--- should do a sweep of messages after this date 
                        folderFilerDate = currentDateTime;
                        SetLastFilerRunDate(rkFolderConfig, folderFilerDate.ToString());
                    }
                    else
                    {
                        folderFilerDate = filerDateValue;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "RegistryHandler.GetLastSentFilerDate");
            }
            return folderFilerDate.AddHours(GetElapsedHours2());
        }

        /// <summary>
        /// Writes the date text as LastFilerRunDate into the caller's folder key, ignoring a null
        /// key; the key is not closed here, so the caller still owns it.
        /// </summary>
        public static void SetLastFilerRunDate(RegistryKey rkFolderConfig, string Date)
        {
            // Constructor. It opens the HKCU key chain Software\Jaldenex\WorkSite\8.0\EMM\Config
            // and creates missing parts where it can. When a level cannot be opened, the member
            // falls back to the HKCU Software key itself. Later code compares keys against
            // software to detect this fallback. If any step throws, the catch block only repairs
            // the logging defaults, so other fields keep their initialisers.
            try
            {
                if (rkFolderConfig != null)
                {
                    rkFolderConfig.SetValue("LastFilerRunDate", Date);
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "RegistryHandler.SetLastSentFilerDate");
            }
        }

        /// <summary>
        /// Add a sub key for a given folder, returning the order
        /// </summary>
        /// <param name="sParentPath"></param>
        /// <param name="sFolderEntryId"></param>
        /// <returns></returns>
        public static RegistryKey AddMonitoredFolder(string sParentPath, string sFolderEntryId)
        {
            // Creates or opens HKCU\sParentPath and, below it, a subkey named by the folder entry
            // ID, returning that writable subkey, the kind of key GetLastFilerRunDate and
            // SetLastFilerRunDate take; null comes back when the parent comes back null.
            RegistryKey rkFolderConfig = null;
            RegistryKey rkParentConfig = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sParentPath);
            if (rkParentConfig != null)
            {
                rkFolderConfig = rkParentConfig.CreateSubKey(sFolderEntryId);
            }
            return rkFolderConfig;
        }

        public int OldButton
        {
            get
            {
                return m_nOldButton;
            }
        }

        public int FullTextSearch
        {
            get
            {
                return m_nFullTextSearch;
            }
        }

        public int ShowFilingToolbar
        {
            get
            {
                return m_nShowFilingToolbar;
            }
        }

        public int DeletePermanently
        {
            get
            {
                return m_nDeletePermanently;
            }
        }

        public int HookFolderEvents
        {
            get
            {
                return m_nHookFolderEvents;
            }
        }

        #region "Internal functions"

        /// <summary>
        /// Re-reads LogLevel from Config on every call; unlike the constructor it returns 0 when
        /// the value is absent.
        /// </summary>
        internal int GetLogLevel()
        {
            int nLevel = 0;
            nLevel = config.GetValue(@"LogLevel") == null ? 0 : (int)config.GetValue(@"LogLevel");
            return nLevel;
        }

        /// <summary>
        /// NonCacheMode from Config, 2 when absent. Like the other config getters here there is no
        /// handler, so a null config or a value stored as text throws to the caller.
        /// </summary>
        internal int GetCacheMode()
        {
            int nLevel = 0;
            nLevel = config.GetValue(@"NonCacheMode") == null ? 2 : (int)config.GetValue(@"NonCacheMode");
            return nLevel;
        }

        /// <summary>
        /// UpdateFlag from Config, 1 when absent.
        /// </summary>
        internal int GetUpdateFlag()
        {
            int nLevel = 1;
            nLevel = config.GetValue(@"UpdateFlag") == null ? 1 : (int)config.GetValue(@"UpdateFlag");
            return nLevel;
        }

        internal int GetFilingMode()
        {
            int nLevel = 0;
            nLevel = config.GetValue(@"FilingMode") == null ? 0 : (int)config.GetValue(@"FilingMode");
            return nLevel;
        }

        internal int GetSendAndFileEncryptedEMails()
        {
            int nResult = 0;
            nResult = config.GetValue(@"SendAndFileEncryptedEmails") == null ? 0 : (int)config.GetValue(@"SendAndFileEncryptedEmails");
            return nResult;
        }

        internal int GetHasAttachMode()
        {
            int nLevel = 0;
            nLevel = config.GetValue(@"HasAttachMode") == null ? 0 : (int)config.GetValue(@"HasAttachMode");
            return nLevel;
        }

        internal int GetForceDMSLogin()
        {
            int nLevel = 0;
            nLevel = config.GetValue(@"ForceDMSLogin") == null ? 0 : (int)config.GetValue(@"ForceDMSLogin");
            return nLevel;
        }

        /// <summary>
        /// CloseEMailOnDelete from Config, 1 when absent, so the default is on.
        /// </summary>
        internal int GetCloseEMailOnDelete()
        {
            int nLevel = 1;
            nLevel = config.GetValue(@"CloseEMailOnDelete") == null ? 1 : (int)config.GetValue(@"CloseEMailOnDelete");
            return nLevel;
        }

        /// <summary>
        /// Static and independent of the instance handles: true unless OutlookActivate exists and
        /// is 0; any read or cast failure also leaves true.
        /// </summary>
        public static bool GetOutlookActivate()
        {
            bool bResult = true;
            try
            {
                RegistryKey kConfig = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                if (kConfig != null)
                {
                    object oActivate = kConfig.GetValue("OutlookActivate");
                    if (oActivate != null)
                    {
                        bResult = ((int)oActivate == 0) ? false : true;
                    }
                    kConfig.Close();
                }
            }
            catch
            {
            }
            return bResult;
        }

        /// <summary>
        /// Looks for the Call Integration key under HKLM, first at the native path and then under
        /// Wow6432Node, and returns true only when its IMApplication value equals the expected
        /// executable name ignoring case. The finally closes the key on the early return as well as
        /// after an exception.
        /// </summary>
        internal bool IsShoreTelInstalled()
        {
            RegistryKey rkShoreTel = null;
            try
            {
                bool bIsShoreTel = false;
                object oTemp = null;
                string sShoreTelKey = @"SOFTWARE\Microsoft\Office\Outlook\Call Integration";

                rkShoreTel = Registry.LocalMachine.OpenSubKey(sShoreTelKey);
                if (rkShoreTel == null)
                {
                    sShoreTelKey = @"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Call Integration";
                    rkShoreTel = Registry.LocalMachine.OpenSubKey(sShoreTelKey);
                }

                if (rkShoreTel != null)
                {
                    oTemp = rkShoreTel.GetValue("IMApplication");
                    if (oTemp != null && String.Compare("ShoreTel.exe", oTemp.ToString(), true) == 0)
                    {
                        bIsShoreTel = true;
                    }
                }
                Log.Add(LogType.Debug, "Registry Value: " + "IsShoreTelInstalled" + " - " + bIsShoreTel.ToString(), "RegistryHandler");
                return bIsShoreTel;
            }
            catch
            {
            }
            finally
            {
                if (rkShoreTel != null)
                {
                    rkShoreTel.Close();
                }
            }
            // Reached only when the try block throws, since its own path always returns.
            Log.Add(LogType.Debug, "Registry Value: " + "IsShoreTelInstalled" + " - " + false.ToString(), "RegistryHandler");
            return false;
        }

        internal int GetSentFilerInterval()
        {
            int nInterval = 0;
            nInterval = config.GetValue(@"SentFilerInterval") == null ? 5000 : (int)config.GetValue(@"SentFilerInterval");
            return nInterval;
        }

        /// <summary>
        /// FilerStartupDelay from Config, 60000 when absent.
        /// </summary>
        internal int GetFilerStartupDelay()
        {
            int nInterval = 0;
            nInterval = config.GetValue(@"FilerStartupDelay") == null ? 60000 : (int)config.GetValue(@"FilerStartupDelay");
            return nInterval;
        }

        /// <summary>
        /// Marks a tick string by storing DWORD 1 under its name in Config\Ticks; any failure,
        /// including a null hkcuTicks, is ignored.
        /// </summary>
        internal void SetTicksValue(string strTicks)
        {
            try
            {
                hkcuTicks.SetValue(strTicks, 1, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// false suppresses the exception for a missing name, so deleting an unknown tick does
        /// nothing.
        /// </summary>
        internal void DeleteTicksValue(string strTicks)
        {
            try
            {
                hkcuTicks.DeleteValue(strTicks, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the stored DWORD, or 0 when the name is absent or unreadable, so a tick never
        /// marked by SetTicksValue reads as 0.
        /// </summary>
        internal int GetTicksValue(string strTicks)
        {
            int lValue = 0;
            try
            {
                lValue = hkcuTicks.GetValue(strTicks) == null ? 0 : (int)hkcuTicks.GetValue(strTicks);
            }
            catch (Exception)
            {
            }

            return lValue;
        }

        /// <summary>
        /// Re-reads InboxFilerDelay as text, "5000" when absent, updates the cached field behind
        /// InboxFilerDelay and logs it at debug level.
        /// </summary>
        internal string GetInboxFilerDelay()
        {
            m_sInboxFilerDelay = config.GetValue(@"InboxFilerDelay") == null ? "5000" : (string)config.GetValue(@"InboxFilerDelay");
            Log.Add(LogType.Debug, "Registry Value: " + "InboxFilerDelay" + " - " + m_sInboxFilerDelay, "RegistryHandler");
            return m_sInboxFilerDelay;
        }

        /// <summary>
        /// Reads InboxFilerInterval, 60000 when absent, on every call but logs only when it differs
        /// from the previous call's value kept in m_nInterval.
        /// </summary>
        internal int GetInboxFilerInterval()
        {
            int nInterval = config.GetValue(@"InboxFilerInterval") == null ? 60000 : (int)config.GetValue(@"InboxFilerInterval");
            if (nInterval != m_nInterval)
            {
                m_nInterval = nInterval;
                Log.Add(LogType.Debug, "Registry Value: " + "InboxFilerInterval" + " - " + nInterval.ToString(), "RegistryHandler");
            }

            return nInterval;
        }

        /// <summary>
        /// Reads AlwaysUseClientSideFiling from HKCU FileSite. Convert.ToBoolean turns a DWORD into
        /// true when non-zero and accepts the strings "True" or "False"; other text throws, is
        /// caught and leaves false.
        /// </summary>
        internal bool UseClientSideFiling()
        {
            RegistryKey fileSite = null;
            bool bResult = false;
            object oValue = null;
            try
            {
                fileSite = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\FileSite");

                if (fileSite != null)
                {
                    oValue = fileSite.GetValue("AlwaysUseClientSideFiling");
                    if (oValue != null)
                    {
                        bResult = Convert.ToBoolean(oValue);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (fileSite != null)
                {
                    fileSite.Close();
                }
            }
            Log.Add(LogType.Debug, "Registry Value: " + "UseClientSideFiling" + " - " + bResult.ToString(), "RegistryHandler");
            return bResult;

        }



        /// <summary>
        /// A missing value counts as "True", so the inbox filer stays off until DisableInboxFiler
        /// is set; the comparison ignores case, so "true" disables and "False" or "0" enables.
        /// </summary>
        internal bool IsInboxFilerDisabled()
        {
            string sDisable = config.GetValue(@"DisableInboxFiler") == null ? "True" : (string)config.GetValue(@"DisableInboxFiler");
            sDisable.ToUpper();
            Log.Add(LogType.Debug, "Registry Value: " + "DisableInboxFiler" + " - " + sDisable, "RegistryHandler");
            return (sDisable.ToUpper() == "TRUE") ? true : false;
        }

        /// <summary>
        /// Convert.ToInt32 accepts a DWORD or numeric text; anything unconvertible falls back to
        /// 10000.
        /// </summary>
        internal int GetInboxFilerImportDelay()
        {
            int nDelay = 10000;
            try
            {
                object oDelay = config.GetValue(@"InboxFilerImportDelay");
                if (oDelay != null)
                {
                    nDelay = Convert.ToInt32(oDelay);
                }
            }
            catch
            {
                nDelay = 10000;
            }
            return nDelay;
        }

        /// <summary>
        /// Same conversion as GetInboxFilerImportDelay, with 99 as the fallback for absent or
        /// unconvertible values.
        /// </summary>
        internal int GetInboxFilerImportDelayMin()
        {
            int nDelay = 99;
            try
            {
                object oDelay = config.GetValue(@"InboxFilerImportDelayMin");
                if (oDelay != null)
                {
                    nDelay = Convert.ToInt32(oDelay);
                }
            }
            catch
            {
                nDelay = 99;
            }
            return nDelay;
        }

        internal bool IsSentFilerDisabled()
        {
            // Same convention as IsInboxFilerDisabled: true means disabled, and a missing value
            // disables the Sent Items filer.
            string sDisable = config.GetValue(@"DisableSentFiler") == null ? "True" : (string)config.GetValue(@"DisableSentFiler");
            sDisable.ToUpper();
            Log.Add(LogType.Debug, "Registry Value: " + "DisableSentFiler" + " - " + sDisable, "RegistryHandler");
            return (sDisable.ToUpper() == "TRUE") ? true : false;
        }

        /// <summary>
        /// Static read of InboxFilerImport: true when the key or value is absent, false only for a
        /// DWORD 0.
        /// </summary>
        public static bool InboxFilerImport()
        {
            bool bResult = true;
            RegistryKey kConfig = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
            if (kConfig != null)
            {
                object oImport = kConfig.GetValue("InboxFilerImport");
                if (oImport != null)
                {
                    bResult = ((int)oImport == 0) ? false : true;
                }
                kConfig.Close();
            }
            return bResult;
        }

        /// <summary>
        /// DistributionListDelay from Config, 60 when the key or value is missing or the value is
        /// not a DWORD.
        /// </summary>
        public static int DistributionListDelay()
        {
            int delay = 60;

            try
            {
                RegistryKey kConfig = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                if (kConfig != null)
                {
                    object val = kConfig.GetValue("DistributionListDelay");
                    if (val != null)
                    {
                        delay = (int)val;
                    }

                    kConfig.Close();
                }
            }
            catch
            {
            }

            return delay;
        }

        /// <summary>
        /// HideDisplayName DWORD from Config, 0 when the key or value is absent.
        /// </summary>
        public static int GetHideDisplayName()
        {
            int nValue = 0;
            RegistryKey kConfig = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
            if (kConfig != null)
            {
                nValue = kConfig.GetValue("HideDisplayName") == null ? 0 : (int)kConfig.GetValue("HideDisplayName");
                kConfig.Close();
            }
            return nValue;
        }

        /// <summary>
        /// Reads FirmID and ShowOldEMMToolbar directly from HKLM EMM. iErrLine records the last
        /// step reached and the finally logs it: 3 means the product key was missing, 5 that EMM
        /// was missing and 6 that both values were read.
        /// </summary>
        internal void RetrieveSettingsFromLocalMachine(Debug log)
        {
            RegistryKey rkLocalMachine = null;
            RegistryKey rkJaldeNex = null;
            RegistryKey rkEMM = null;
            int iErrLine = 0;
            try
            {
                rkLocalMachine = Registry.LocalMachine;
                iErrLine = 1;
                rkJaldeNex = rkLocalMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0");
                iErrLine = 2;

                if (rkJaldeNex == null)
                {
                    iErrLine = 3;
                    Log.Add(LogType.Info, @"Registry key Software\Jaldenex\WorkSite\8.0 could not be opened.", "RegistryHandler");
                    return;
                }

                rkEMM = rkJaldeNex.OpenSubKey(@"EMM");
                iErrLine = 4;

                if (rkEMM == null)
                {
                    iErrLine = 5;
                    Log.Add(LogType.Info, @"Registry key Software\Jaldenex\WorkSite\8.0\EMM could not be opened.", "RegistryHandler");
                    return;
                }

                // Upper-cased so later database mappings all use one form of the firm identifier.
                s_sFirmID = rkEMM.GetValue(@"FirmID") == null ? "" : ((string)rkEMM.GetValue(@"FirmID")).ToUpper();
                Log.Add(LogType.Info, "Registry Value: " + "FirmID" + " - " + s_sFirmID, "RegistryHandler");

                this.m_nShowOldEMMToolbar = (rkEMM.GetValue("ShowOldEMMToolbar") == null ? 0 : (int)rkEMM.GetValue("ShowOldEMMToolbar"));
                Log.Add(LogType.Info, "Registry Value: " + "ShowOldEMMToolbar" + " - " + this.m_nShowOldEMMToolbar.ToString(), "RegistryHandler");

                iErrLine = 6;
                return;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: " + ex.Message + ex.StackTrace + ex.Source, "RegistryHandler.RetrieveSettingsFromLocalMachine");
                return;
            }
            finally
            {
                Log.Add(LogType.Info, "nLogLineNumber " + iErrLine.ToString(), "RegistryHandler.RetrieveSettingsFromLocalMachine");
                if (rkEMM != null)
                {
                    rkEMM.Close();
                    rkEMM = null;
                }
                if (rkJaldeNex != null)
                {
                    rkJaldeNex.Close();
                    rkJaldeNex = null;
                }
                if (rkLocalMachine != null)
                {
                    rkLocalMachine.Close();
                    rkLocalMachine = null;
                }
            }
        }

        /// <summary>
        /// Reads the same two settings as RetrieveSettingsFromLocalMachine through the COM reader
        /// with its own defaults, then DoSendKeyOnFiling from HKLM FilingToolbar. Any exception is
        /// logged and keeps the values set so far.
        /// </summary>
        internal void RetrieveSettingsFromLocalMachineEx(Debug log)
        {
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                // The second argument is the reader's default, returned when the value is missing.
                s_sFirmID = regRead.QueryStringValue("EMM\\FirmID", "IWOV");
                s_sFirmID = s_sFirmID.ToUpper();
                Log.Add(LogType.Info, "Registry Value: " + "FirmID" + " - " + s_sFirmID, "RegistryHandler");
                m_nShowOldEMMToolbar = (int)regRead.QueryDWORDValue("ShowOldEMMToolbar", 0);
                Log.Add(LogType.Info, "Registry Value: " + "ShowOldEMMToolbar" + " - " + m_nShowOldEMMToolbar.ToString(), "RegistryHandler");

                // Released explicitly so the COM reader's lifetime does not wait on the garbage
                // collector.
                Marshal.ReleaseComObject(regRead);

                RegistryKey localMachine = Registry.LocalMachine;
                RegistryKey doSendkeyOnFiling; doSendkeyOnFiling = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\FilingToolbar\");
                if (doSendkeyOnFiling != null)
                {
                    object isDoSendkeyOnFiling = doSendkeyOnFiling.GetValue("DoSendkeyOnFiling");
                    // Only an explicit value other than 1 turns the flag off; an absent value
                    // keeps it true.
                    if ((isDoSendkeyOnFiling != null) && (1 != (int)isDoSendkeyOnFiling))
                    {
                        this.DoSendKeyOnFiling = false;
                    }
                    doSendkeyOnFiling.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: " + ex.Message + ex.StackTrace, "RegistryHandler.RetrieveSettingsFromLocalMachine");
            }
        }

        /// <summary>
        /// Reads OldFirmID through a fresh COM reader and upper-cases it; "" comes back when the
        /// reader throws.
        /// </summary>
        public static string GetOldFirmID(Debug Log)
        {
            string sValue = "";
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                sValue = regRead.QueryStringValue("EMM\\OldFirmID", "IWOV");
                sValue = sValue.ToUpper();
                Log.Add(LogType.Info, "Registry Value: " + "OldFirmID" + " - " + sValue, "RegistryHandler");
                Marshal.ReleaseComObject(regRead);
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: " + ex.Message + ex.StackTrace, "RegistryHandler.GetOldFirmID");
            }

            return sValue;
        }

        /// <summary>
        /// Returns the reader's IsOffSiteInstalled flag; any failure gives false.
        /// </summary>
        public static bool IsOffSiteInstalled()
        {
            bool bResult = false;

            try
            {
                RenreDex.IRegReadSpecialized rs = new RenreDex.ReadRegCustomClass();
                if (rs != null)
                {
                    bResult = rs.IsOffSiteInstalled;
                }
                Marshal.ReleaseComObject(rs);
                rs = null;
            }
            catch
            {
            }

            return bResult;
        }

        /// <summary>
        /// Loads all instance settings once per object. It relies on the constructor's handles and
        /// sets Log first so everything after can log. Values under Cache, Config, FormOptions,
        /// Buttons, Language and Locations are read only when Cache is a real subkey; Advanced
        /// Options, filing actions, display defaults and HKLM FileSite flags are read in any case.
        /// An exception stops the load where it happens and is logged.
        /// </summary>
        internal void RetrieveSettings(Debug log)
        {
            try
            {
                if (bRetrieveSettingsCalled)
                {
                    return;
                }

                #region Mandatory_Initializations
                Log = log;
                // When Connect.IsEMDeskSite is false, the filing-status command is added to the
                // HKLM menu layout; that write needs HKLM write access and quietly does nothing
                // without it.
                if (!Connect.IsEMDeskSite)
                {
                    AddFilingStatus();
                }
                Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\Worksite\8.0\EMM\", "RegistryHandler");

                RetrieveSettingsFromLocalMachineEx(log);
                // EnableEMS is text and defaults to "Y"; the EnableEMS property setter later
                // changes only this field, not the registry.
                enableEMS = emailManagement.GetValue("EnableEMS") == null ? "Y" : (string)emailManagement.GetValue("EnableEMS");
                Log.Add(LogType.Info, "Registry Value: EmailManagement - " + enableEMS, "RegistryHandler");
                try
                {
                    autoBrowse = emailManagement.GetValue("AutoBrowse") == null ? 0 : (int)emailManagement.GetValue("AutoBrowse");
                }
                catch (Exception ex)
                {
                    Log.Add(LogType.Info, "ERROR: Registry Value: " + "AutoBrowse" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                    autoBrowse = 0;
                }

                Log.Add(LogType.Info, "Registry Value: " + "AutoBrowse" + " - " + autoBrowse, "RegistryHandler");
                try
                {
                    resetToolbars = emailManagement.GetValue("ResetToolbars") == null ? 0 : (int)emailManagement.GetValue("ResetToolbars");
                }
                catch
                {
                    resetToolbars = 0;
                }
                Log.Add();
                #endregion

                #region "Cache Information"

                // Cache is opened writable or created; when emailManagement is the Software
                // fallback, cache aliases it and the whole block below is skipped.
                if (emailManagement.OpenSubKey("Cache", true) == null)
                {
                    if (emailManagement != software)
                    {
                        cache = emailManagement.CreateSubKey("Cache");
                    }
                    else
                    {
                        cache = software;
                    }
                }
                else
                {
                    cache = emailManagement.OpenSubKey("Cache", true);
                }
                // Skipping this block leaves formCache, autoComplete, locCache and folderID null
                // and the form, config, button and language fields at their initialisers; members
                // using those handles then throw or return defaults.
                if (cache != software)
                {
                    // Records the mail client version passed to the constructor in the Cache key
                    // on every load.
                    cache.SetValue("Outlook Version", outlookVersion);
                    try
                    {
                        revokeFileSiteOfflineWarning = cache.GetValue("RevokeFileSiteOfflineWarning") == null ? 0 : (int)cache.GetValue("RevokeFileSiteOfflineWarning");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "RevokeFileSiteOfflineWarning" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                        revokeFileSiteOfflineWarning = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "RevokeFileSiteOfflineWarning" + " - " + revokeFileSiteOfflineWarning, "RegistryHandler");

                    if (cache.OpenSubKey("Form", true) == null)
                    {
                        formCache = cache.CreateSubKey("Form");
                    }
                    else
                    {
                        formCache = cache.OpenSubKey("Form", true);
                    }
                    Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\WorkSite\8.0\EMM\Cache\Form\", "RegistryHandler");

                    // Cache\Form values; the position strings, option flags and selected databases
                    // read below are written back by the matching property setters.
                    cacheIncludeMetaData = formCache.GetValue("CacheIncludeMetaData") == null ? 1 : (int)formCache.GetValue("CacheIncludeMetaData");
                    try
                    {
                        cacheDefaultOption = formCache.GetValue("DefaultOption") == null ? 1 : (int)formCache.GetValue("DefaultOption");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "CacheDefaultOption" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                        cacheDefaultOption = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "CacheDefaultOption" + " - " + cacheDefaultOption, "RegistryHandler");

                    // The form position is stored as text; the defaults are literal strings rather
                    // than numbers.
                    formTop = formCache.GetValue("FormTop") == null ? "279" : (string)formCache.GetValue("FormTop");
                    Log.Add(LogType.Info, "Registry Value: " + "FormTop" + " - " + formTop, "RegistryHandler");
                    formLeft = formCache.GetValue("FormLeft") == null ? "214" : (string)formCache.GetValue("FormLeft");
                    Log.Add(LogType.Info, "Registry Value: " + "FormLeft" + " - " + formLeft, "RegistryHandler");
                    try
                    {
                        fileMove = formCache.GetValue("FileMove") == null ? 0 : (int)formCache.GetValue("FileMove");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "FileMove" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                        fileMove = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "FileMove" + " - " + fileMove, "RegistryHandler");
                    try
                    {
                        enableCustomization = formCache.GetValue("EnableCustomization") == null ? 0 : (int)formCache.GetValue("EnableCustomization");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "EnableCustomization" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                        enableCustomization = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "EnableCustomization" + " - " + enableCustomization, "RegistryHandler");
                    try
                    {
                        customizationText = formCache.GetValue("CustomizationText") == null ? string.Empty : (string)formCache.GetValue("CustomizationText");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "CustomizationText" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                        customizationText = string.Empty;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "CustomizationText" + " - " + customizationText, "RegistryHandler");
                    try
                    {

                        m_nShowDeleteAfterSending = formCache.GetValue("ShowDeleteAfterSending") == null ? 1 : (int)formCache.GetValue("ShowDeleteAfterSending");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Debug, "ERROR: Registry Value: " + "ShowDeleteAfterSending" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                        m_nShowDeleteAfterSending = 1;
                    }
                    Log.Add(LogType.Debug, "Registry Value: " + "ShowDeleteAfterSending" + " - " + m_nShowDeleteAfterSending, "RegistryHandler");
                    try
                    {
                        sendMove = formCache.GetValue("SendMove") == null ? 0 : (int)formCache.GetValue("SendMove");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "SendMove" + " -" + ex.Message + "- Loading Default Value", "RegistryHandler");
                        sendMove = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "SendMove" + " - " + sendMove, "RegistryHandler");
                    try
                    {
                        all = formCache.GetValue("All") == null ? 1 : (int)formCache.GetValue("All");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "All" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        all = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "All" + " - " + all, "RegistryHandler");

                    // Expected as a multi-string; any other type makes the cast throw and ends the
                    // load here through the outer catch.
                    selectedDatabases = formCache.GetValue("SelectedDatabases") == null ? null : (string[])formCache.GetValue("SelectedDatabases");

                    Log.Add();
                    Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\Worksite\8.0\EMM\Config\", "RegistryHandler");

                    Log.Add(LogType.Info, "Registry Value: " + "LogLevel" + " - " + logLevel, "RegistryHandler");
                    Log.Add(LogType.Info, "Registry Value: " + "LogLocation" + " - " + LogLocation, "RegistryHandler");
                    Log.Add(LogType.Info, "Registry Value: " + "LogCount" + " - " + LogCount.ToString(), "RegistryHandler");

                    // SearchParams is a comma list; "Unique," is put in front unless that text
                    // already appears anywhere. Example: "Custom1,Custom2" becomes
                    // "Unique,Custom1,Custom2", while "Custom1,Unique,Custom2" is kept as is.
                    searchParams = config.GetValue("SearchParams") == null ? "Custom1,Custom2" : (string)config.GetValue("SearchParams");
                    Log.Add(LogType.Info, "Registry Value: " + "SearchParams" + " - " + searchParams, "RegistryHandler");
                    if (!searchParams.Contains("Unique,"))
                    {
                        searchParams = "Unique," + searchParams;
                    }

                    // Logs through Log, which is safe to use here because it was assigned at the
                    // start of this method.
                    ReadDefaultEmailProfile();
                    // One try block covers every read below; the first value stored with the wrong
                    // type skips the rest of the block, keeps their earlier values and resets
                    // showSend to 0.
                    try
                    {
                        showSend = config.GetValue("ShowSend") == null ? 0 : (int)config.GetValue("ShowSend");
                        Log.Add(LogType.Info, "Registry Value: " + "ShowSend" + " - " + showSend, "RegistryHandler");

                        m_nUseRDO = config.GetValue("UseRDO") == null ? 0 : (int)config.GetValue("UseRDO");
                        Log.Add(LogType.Info, "Registry Value: " + "UseRDO" + " - " + m_nUseRDO, "RegistryHandler");

                        m_strFireOnOKProgId = config.GetValue("FireOnOKProgId") == null ? "" : (string)config.GetValue("FireOnOKProgId");
                        Log.Add(LogType.Info, "Registry Value: " + "FireOnOkProgId" + " - " + m_strFireOnOKProgId, "RegistryHandler");

                        m_strFilingOptionsProgId = config.GetValue("FilingOptionsProgId") == null ? "" : (string)config.GetValue("FilingOptionsProgId");
                        Log.Add(LogType.Info, "Registry Value: " + "FilingOptionsEvent" + " - " + m_strFilingOptionsProgId, "RegistryHandler");

                        m_nSendFileClick = config.GetValue("ClickSendOnFile") == null ? 1 : (int)config.GetValue("ClickSendOnFile");
                        Log.Add(LogType.Info, "Registry Value: " + "ClickSendOnFile" + " - " + m_nSendFileClick, "RegistryHandler");

                        m_nSimpleMapiFileOnSend = config.GetValue("SimpleMapiFileOnSend") == null ? 0 : (int)config.GetValue("SimpleMapiFileOnSend");
                        m_nAddToolbarToSimpleMapi = config.GetValue("AddToolbarToSimpleMapi") == null ? 1 : (int)config.GetValue("AddToolbarToSimpleMapi");
                        Log.Add(LogType.Info, "Registry Value: " + "AddToolbarToSimpleMapi" + " - " + m_nAddToolbarToSimpleMapi, "RegistryHandler");

                        // This cached value is replaced every time the ForceFileOnSend property is
                        // read.
                        m_nForceFileOnSend = config.GetValue("ForceFileOnSend") == null ? 1 : (int)config.GetValue("ForceFileOnSend");
                        Log.Add(LogType.Info, "Registry Value: " + "ForceFileOnSend" + " - " + m_nForceFileOnSend, "RegistryHandler");


                        m_strXMLCacheFile = config.GetValue("XMLCacheFile") == null ? "" : (string)config.GetValue("XMLCacheFile");
                        Log.Add(LogType.Info, "Registry Value: " + "XMLCacheFile" + " - " + m_strXMLCacheFile, "RegistryHandler");



                        m_nMaxMessageIDSearch = config.GetValue("MaxMessageIDSearch") == null ? 50 : (int)config.GetValue("MaxMessageIDSearch");
                        Log.Add(LogType.Info, "Registry Value: " + "MaxMessageIDSearch" + " - " + m_nMaxMessageIDSearch, "RegistryHandler");

                        m_nResetEMailToolbar = config.GetValue("ResetEMailToolbar") == null ? 0 : (int)config.GetValue("ResetEMailToolbar");
                        Log.Add(LogType.Info, "Registry Value: " + "ResetEMailToolbar" + " - " + m_nResetEMailToolbar, "RegistryHandler");

                        m_nRestoreSendButton = config.GetValue("RestoreSendButton") == null ? 1 : (int)config.GetValue("RestoreSendButton");
                        Log.Add(LogType.Info, "Registry Value: " + "RestoreSendButton" + " - " + m_nRestoreSendButton, "RegistryHandler");

                        m_nDMSLogic = config.GetValue("DMSLogic") == null ? 0 : (int)config.GetValue("DMSLogic");
                        Log.Add(LogType.Info, "Registry Value: " + "DMSLogic" + " - " + m_nDMSLogic, "RegistryHandler");

                        m_nShowAttachment = config.GetValue("ShowAttachmentButton") == null ? 1 : (int)config.GetValue("ShowAttachmentButton");
                        Log.Add(LogType.Info, "Registry Value: " + "ShowAttachmentButton" + " - " + m_nShowAttachment, "RegistryHandler");

                        m_nOldButton = config.GetValue("OldButton") == null ? 0 : (int)config.GetValue("OldButton");
                        m_nFullTextSearch = config.GetValue("FullTextSearch") == null ? 1 : (int)config.GetValue("FullTextSearch");
                        m_nShowFilingToolbar = config.GetValue("ShowFilingToolbar") == null ? 1 : (int)config.GetValue("ShowFilingToolbar");
                        m_nDeletePermanently = config.GetValue("DeletePermanently") == null ? 0 : (int)config.GetValue("DeletePermanently");
                        m_nHookFolderEvents = config.GetValue("HookFolderEvents") == null ? 1 : (int)config.GetValue("HookFolderEvents");
                        // Minutes, as the log line states; the constant applies when the value is
                        // absent.
                        m_nUnsyncedSentItemsInterval = config.GetValue("UnSyncedSentItemsInterval") == null ? DalvaVel.Constants.UNSYNCED_SENT_ITEMS_INTERVAL
                            : (int)config.GetValue("UnSyncedSentItemsInterval");
                        Log.Add(LogType.Info, String.Format("Registry Value: UnSyncedSentItemsInterval: {0} minutes", m_nUnsyncedSentItemsInterval), "RegistryHandler");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "Exception thrown" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        showSend = 0;
                    }
                    // Seeding writes into Config, so later reads, including RefreshValues, see the
                    // same colour.
                    if (config.GetValue("FlagColor") == null)
                    {
                        config.SetValue("FlagColor", Resources.outGreen);
                    }
                    flagColour = (string)config.GetValue("FlagColor");
                    Log.Add(LogType.Info, "Registry Value: " + "FlagColor" + " - " + flagColour, "RegistryHandler");


                    try
                    {
                        includeMetaData = config.GetValue("IncludeMetaData") == null ? 0 : (int)config.GetValue("IncludeMetaData");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "IncludeMetaData" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        includeMetaData = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "IncludeMetaData" + " - " + includeMetaData, "RegistryHandler");
                    try
                    {
                        footerMetaData = config.GetValue("PlaceMetaDataInFooter") == null ? 0 : (int)config.GetValue("PlaceMetaDataInFooter");
                    }
                    catch
                    {
                        footerMetaData = 0;
                    }
                    try
                    {
                        includeSubjectLabel = config.GetValue("IncludeSubjectLabel") == null ? 1 : (int)config.GetValue("IncludeSubjectLabel");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "IncludeSubjectLabel" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        includeSubjectLabel = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "IncludeSubjectLabel" + " - " + includeSubjectLabel, "RegistryHandler");
                    try
                    {
                        includeSubjectLabelOnBrowse = config.GetValue("IncludeSubjectLabelOnBrowse") == null ? 1 : (int)config.GetValue("IncludeSubjectLabelOnBrowse");
                    }
                    catch
                    {
                        includeSubjectLabelOnBrowse = 1;
                    }
                    try
                    {
                        classicMode = config.GetValue("ClassicMode") == null ? 1 : (int)config.GetValue("ClassicMode");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "ClassicMode" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        classicMode = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "ClassicMode" + " - " + classicMode, "RegistryHandler");
                    try
                    {
                        disableFlags = config.GetValue("DisableFlags") == null ? 0 : (int)config.GetValue("DisableFlags");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "DisableFlags" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        disableFlags = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "DisableFlags" + " - " + disableFlags.ToString(), "RegistryHandler");
                    try
                    {
                        subjectTagRightAlign = config.GetValue("SubjectTagRightAlign") == null ? 1 : (int)config.GetValue("SubjectTagRightAlign");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "SubjectTagRightAlign" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        subjectTagRightAlign = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "SubjectTagRightAlign" + " - " + subjectTagRightAlign.ToString(), "RegistryHandler");
                    try
                    {
                        useConversationThread = config.GetValue("UseConversationThread") == null ? 0 : (int)config.GetValue("UseConversationThread");
                    }
                    catch
                    {
                        useConversationThread = 0;
                    }
                    // Refreshes the same value GetInboxFilerDelay reads, with the same "5000"
                    // default.
                    m_sInboxFilerDelay = config.GetValue("InboxFilerDelay") == null ? "5000" : (string)config.GetValue("InboxFilerDelay");
                    Log.Add(LogType.Info, "Registry Value: " + "InboxFilerDelay" + " - " + m_sInboxFilerDelay, "RegistryHandler");
                    try
                    {
                        validateSaveFolderOnBrowse = config.GetValue("ValidateSaveFolderOnBrowse") == null ? 0 : (int)config.GetValue("ValidateSaveFolderOnBrowse");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "ValidateSaveFolderOnBrowse" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        validateSaveFolderOnBrowse = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "ValidateSaveFolderOnBrowse" + " - " + validateSaveFolderOnBrowse, "RegistryHandler");
                    try
                    {
                        purgeValue = config.GetValue("PurgeValue") == null ? 6 : (int)config.GetValue("PurgeValue");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "PurgeValue" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        purgeValue = 6;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "PurgeValue" + " - " + purgeValue, "RegistryHandler");
                    try
                    {
                        localPurge = config.GetValue("LocalPurge") == null ? 0 : (int)config.GetValue("LocalPurge");
                    }
                    catch
                    {
                        localPurge = 0;
                    }
                    try
                    {
                        // Only an explicit 0 turns thread search on; absence or any other number
                        // keeps it disabled.
                        int lValue = config.GetValue("DisableThreadSearch") == null ? 1 : (int)config.GetValue("DisableThreadSearch");
                        if (lValue == 0)
                        {
                            disableThreadSearch = false;
                        }
                        else
                        {
                            disableThreadSearch = true;
                        }
                    }
                    catch
                    {
                        disableThreadSearch = true;
                    }
                    try
                    {
                        ignoreBCCCheck = config.GetValue("IgnoreBCCCheck") == null ? 0 : (int)config.GetValue("IgnoreBCCCheck");
                    }
                    catch
                    {
                        ignoreBCCCheck = 0;
                    }
                    bccWarningMessage = config.GetValue("BCCWarningMessage") == null ? Resources.msgBCCInformation : (string)config.GetValue("BCCWarningMessage");
                    try
                    {
                        enableWhereUsed = config.GetValue("EnableWhereUsed") == null ? 0 : (int)config.GetValue("EnableWhereUsed");
                    }
                    catch
                    {
                        enableWhereUsed = 0;
                    }
                    // Checked first so an absent value quietly gives 0 without a log line, while a
                    // wrongly typed one is logged and also gives 0.
                    if (config.GetValue("DisplayFolderPath") != null)
                    {
                        try
                        {
                            displayFolderPath = (int)config.GetValue("DisplayFolderPath");
                        }
                        catch (Exception ex)
                        {
                            Log.Add(LogType.Info, "ERROR: Registry Value: " + "DisplayFolderPath" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                            displayFolderPath = 0;
                        }
                        Log.Add(LogType.Info, "Registry Value: " + "DisplayFolderPath" + " - " + displayFolderPath, "RegistryHandler");
                    }
                    else
                    {
                        displayFolderPath = 0;
                    }
                    try
                    {
                        if (config.GetValue("AutoSelectFileTo") != null)
                        {
                            nAutoSelectFileTo = (int)config.GetValue("AutoSelectFileTo");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "Exception: " + ex.StackTrace + ex.Message, "RegistryHandler.RetrieveSettings");
                    }
                    Log.Add();

                    // When FormOptions is missing, the read-only Software handle stands in, so
                    // each read below normally finds nothing and takes its default.
                    formOptions = emailManagement.OpenSubKey("FormOptions", false) == null ? software : emailManagement.OpenSubKey("FormOptions", false);
                    Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\Worksite\8.0\EMM\FormOptions\", "RegistryHandler");
                    // This cast has no handler of its own; a DefaultOption that is not a DWORD
                    // ends the load here through the outer catch.
                    if (formOptions.GetValue("DefaultOption") != null)
                    {
                        defaultOption = (int)formOptions.GetValue("DefaultOption");
                        Log.Add(LogType.Info, "Registry Value: " + "DefaultOption" + " - " + defaultOption, "RegistryHandler");
                    }
                    else
                    {
                        defaultOption = 0;
                    }
                    try
                    {
                        enableCustom = formOptions.GetValue("EnableSaveAsCustom") == null ? 1 : (int)formOptions.GetValue("EnableSaveAsCustom");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "EnableSaveAsCustom" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        enableCustom = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "EnableSaveAsCustom" + " - " + enableCustom, "RegistryHandler");
                    try
                    {
                        enableBrowse = formOptions.GetValue("EnableBrowse") == null ? 1 : (int)formOptions.GetValue("EnableBrowse");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "EnableBrowse" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        enableBrowse = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "EnableBrowse" + " - " + enableBrowse, "RegistryHandler");
                    try
                    {
                        enforceDefaultOption = formOptions.GetValue("EnforceDefaultOption") == null ? 0 : (int)formOptions.GetValue("EnforceDefaultOption");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "EnforceDefaultOption" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        enforceDefaultOption = 0;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "EnforceDefaultOption" + " - " + enforceDefaultOption, "RegistryHandler");
                    try
                    {
                        enableSendOnly = formOptions.GetValue("EnableSendOnly") == null ? 1 : (int)formOptions.GetValue("EnableSendOnly");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "EnableSendOnly" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        enableSendOnly = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "EnableSendOnly" + " - " + enableSendOnly, "RegistryHandler");
                    try
                    {
                        showSubjectTag = formOptions.GetValue("ShowSubjectTag") == null ? 1 : (int)formOptions.GetValue("ShowSubjectTag");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "ShowSubjectTag" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        showSubjectTag = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "ShowSubjectTag" + " - " + showSubjectTag, "RegistryHandler");

                    // Each string is cast before the null test, so a value stored with another
                    // type throws rather than falling back to the resource default.
                    fileCustom = (string)formOptions.GetValue("FileCustom") == null ? Resources.optSaveAsCustom : (string)formOptions.GetValue("FileCustom");
                    Log.Add(LogType.Info, "Registry Value: " + "FileCustom" + " - " + fileCustom, "RegistryHandler");
                    fileBrowse = (string)formOptions.GetValue("FileBrowse") == null ? Resources.optBrowse : (string)formOptions.GetValue("FileBrowse");
                    Log.Add(LogType.Info, "Registry Value: " + "FileBrowse" + " - " + fileBrowse, "RegistryHandler");
                    sendOnlyText = (string)formOptions.GetValue("SendOnly") == null ? Resources.buttonSendOnly : (string)formOptions.GetValue("SendOnly");
                    Log.Add(LogType.Info, "Registry Value: " + "SendOnly" + " - " + SendOnlyText, "RegistryHandler");
                    try
                    {
                        enableMove = formOptions.GetValue("EnableMove") == null ? 1 : (int)formOptions.GetValue("EnableMove");
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Info, "ERROR: Registry Value: " + "EnableMove" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                        enableMove = 1;
                    }
                    Log.Add(LogType.Info, "Registry Value: " + "EnableMove" + " - " + enableMove, "RegistryHandler");
                    Log.Add();

                    // Buttons and Language use the same Software fallback as FormOptions, with
                    // resource strings as defaults for each label.
                    buttons = emailManagement.OpenSubKey("Buttons", false) == null ? software : emailManagement.OpenSubKey("Buttons", false);
                    Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\Worksite\8.0\EMM\Buttons\", "RegistryHandler");

                    purge = (string)buttons.GetValue("Purge") == null ? Resources.buttonPurgeFiledEmails : (string)buttons.GetValue("Purge");
                    Log.Add(LogType.Info, "Registry Value: " + "Purge" + " - " + purge, "RegistryHandler");
                    whereUsed = (string)buttons.GetValue("WhereUsed") == null ? "Where Used" : (string)buttons.GetValue("WhereUsed");
                    file = (string)buttons.GetValue("File") == null ? Resources.buttonFileToWorksite : (string)buttons.GetValue("File");
                    Log.Add(LogType.Info, "Registry Value: " + "File" + " - " + file, "RegistryHandler");
                    sendOnly = (string)buttons.GetValue("SendOnly") == null ? Resources.buttonSendOnly : (string)buttons.GetValue("SendOnly");
                    Log.Add(LogType.Info, "Registry Value: " + "SendOnly" + " - " + sendOnlyText, "RegistryHandler");
                    sendAndFile = (string)buttons.GetValue("SendAndFile") == null ? Resources.buttonSendandFile : (string)buttons.GetValue("SendAndFile");
                    Log.Add(LogType.Info, "Registry Value: " + "SendAndFile" + " - " + sendAndFile, "RegistryHandler");
                    Log.Add();

                    RegistryKey language = emailManagement.OpenSubKey("Language", false) == null ? software : emailManagement.OpenSubKey("Language", false);
                    Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\Worksite\8.0\EMM\Language\", "RegistryHandler");
                    sendButtonName = (string)language.GetValue("Send") == null ? Resources.outOldSendButtonName : (string)language.GetValue("Send");
                    Log.Add(LogType.Info, "Registry Value: " + "Send" + " - " + sendButtonName, "RegistryHandler");
                    categories = (string)language.GetValue("Categories") == null ? Resources.outCategories : (string)language.GetValue("Categories");
                    Log.Add(LogType.Info, "Registry Value: " + "Categories" + " - " + categories, "RegistryHandler");
                    receivedTime = (string)language.GetValue("ReceivedTime") == null ? Resources.outReceived : (string)language.GetValue("ReceivedTime");
                    Log.Add(LogType.Info, "Registry Value: " + "ReceivedTime" + " - " + receivedTime, "RegistryHandler");
                    received = (string)language.GetValue("Received") == null ? Resources.msgReceived : (string)language.GetValue("Received");
                    Log.Add(LogType.Info, "Registry Value: " + "Received" + " - " + received, "RegistryHandler");
                    Log.Add();

                    // AutoComplete and Locations are opened writable because SetAutoComplete and
                    // AddLocation write into them later.
                    if (cache.OpenSubKey("AutoComplete", true) == null)
                    {
                        autoComplete = cache.CreateSubKey("AutoComplete");
                    }
                    else
                    {
                        autoComplete = cache.OpenSubKey("AutoComplete", true);
                    }

                    if (cache.OpenSubKey("Locations", true) == null)
                    {
                        locCache = cache.CreateSubKey("Locations");
                    }
                    else
                    {
                        locCache = cache.OpenSubKey("Locations", true);
                    }
                    Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\Worksite\8.0\EMM\Cache\Locations\", "RegistryHandler");

                    // Rebuilt from Cache\Locations on each load. Each value is inserted at the
                    // front, so the list ends up in reverse of the enumeration order; AddLocation
                    // writes names from the highest index down to "0", so when names come back in
                    // write order the newest entry, "0", ends first.
                    folderID = new ArrayList();
                    if (locCache != null)
                    {
                        if (locCache.ValueCount > 0)
                        {
                            string lString = "";
                            string[] locValueNames = locCache.GetValueNames();
                            for (int k = 0; k < locCache.GetValueNames().Length; k++)
                            {
                                Locations.Insert(0, locCache.GetValue(locValueNames[k]));
                                lString += locValueNames[k] + " > " + locCache.GetValue(locValueNames[k]) + "; ";
                            }
                            // Cuts the log text at the last semicolon to drop the trailing
                            // separator.
                            Log.Add(LogType.Info, "Registry Value: " + "Database Mappings" + " - " + lString.Substring(0, lString.LastIndexOf(";")), "RegistryHandler");
                        }
                        else
                        {
                            Log.Add(LogType.Info, "Registry Value: " + "Database Mappings" + " - " + "None Found", "RegistryHandler");
                        }
                    }
                }
                #endregion

                // Common\Advanced Options below the HKCU product key, with the Software handle
                // standing in when it is missing.
                RegistryKey options = jaldenex.OpenSubKey(@"Common\Advanced Options", false) == null ? software : jaldenex.OpenSubKey(@"Common\Advanced Options", false);

                try
                {
                    commServerType = options.GetValue("EmailAddressTypeForNewMessage") == null ? 0 : (int)options.GetValue("EmailAddressTypeForNewMessage");
                }
                catch (Exception ex)
                {
                    Log.Add(LogType.Info, "ERROR: Registry Value: " + "EmailAddressTypeForNewMessage" + " - " + ex.Message + "- Loading Default Value", "RegistryHandler");
                    commServerType = 0;
                }
                Log.Add(LogType.Info, "Registry Value: " + "EmailAddressTypeForNewMessage" + " - " + commServerType, "RegistryHandler");

                // Read Filing Actions
                ReadFilingActions("Actions");


                // The same "Do not filter OcrCompare" text is read from Display Defaults and then
                // from Advanced Options; when both exist the second wins. Only "y" or "Y" turns it
                // on.
                RegistryKey hkcuCommGenDispDefaults = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\General\Display Defaults");
                if (hkcuCommGenDispDefaults != null)
                {
                    object oTemp = hkcuCommGenDispDefaults.GetValue("Do not filter OcrCompare");
                    if (null != oTemp)
                    {
                        string sDoNotFilterOCRCompare = (string)oTemp;
                        if ("y" == sDoNotFilterOCRCompare || "Y" == sDoNotFilterOCRCompare)
                        {
                            bDoNotFilterOCRCompare = true;
                        }
                        else
                        {
                            bDoNotFilterOCRCompare = false;
                        }
                    }
                }


                RegistryKey hkcuCommAdvnOptns = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options");
                if (hkcuCommAdvnOptns != null)
                {
                    object oTemp = hkcuCommAdvnOptns.GetValue("Do not filter OcrCompare");
                    if (null != oTemp)
                    {
                        string sDoNotFilterOCRCompare = (string)oTemp;
                        if ("y" == sDoNotFilterOCRCompare || "Y" == sDoNotFilterOCRCompare)
                        {
                            bDoNotFilterOCRCompare = true;
                        }
                        else
                        {
                            bDoNotFilterOCRCompare = false;
                        }
                    }
                }
                
                if (hkcuCommAdvnOptns != null)
                {
                    hkcuCommAdvnOptns.Close();
                }

                // The Display Defaults handle stays open for these two reads and is closed only
                // afterwards.
                if (hkcuCommGenDispDefaults != null && hkcuCommGenDispDefaults.GetValue("Maximum Rows") != null)
                {
                    nMaxRows = Convert.ToInt32(hkcuCommGenDispDefaults.GetValue("Maximum Rows"));
                }

                if (hkcuCommGenDispDefaults != null && hkcuCommGenDispDefaults.GetValue("MaxRowsNonSearch") != null)
                {
                    nMaxRowsNonSearch = Convert.ToInt32(hkcuCommGenDispDefaults.GetValue("MaxRowsNonSearch"));
                }
                if (hkcuCommGenDispDefaults != null)
                {
                    hkcuCommGenDispDefaults.Close();
                }

                

                // Y/N flags compared without regard to case; other text means false, and an absent
                // value keeps the initialiser false.
                if (emailManagement.GetValue("FormsInstalled") != null)
                {
                    string strTemp = (string)emailManagement.GetValue("FormsInstalled");
                    bFormsForEMDeskSiteInstalled = string.Compare(strTemp, "Y", true) == 0 ? true : false;
                }

                if (emailManagement.GetValue("DatabaseUpgrade") != null)
                {
                    string strTemp = (string)emailManagement.GetValue("DatabaseUpgrade");
                    bDatabaseUpgrade = string.Compare(strTemp, "Y", true) == 0 ? true : false;
                }

                // Kept as "Y"/"N" text, the same form the ShowFilingStatus setter writes.
                if (config.GetValue("ShowFilingStatus") != null)
                {
                    string strTemp = (string)config.GetValue("ShowFilingStatus");
                    bShowFilingStatus = string.Compare(strTemp, "Y", true) == 0 ? true : false;
                }

                // Read from the machine-wide Client\FileSite key, so these four restrictions apply
                // to every user and stay false when the key is absent.
                RegistryKey rkLMachineFileSite = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\Client\FileSite");
                if (rkLMachineFileSite != null)
                {
                    // A stored registry value is a DWORD or string, so it is converted to bool;
                    // a missing value means false.
                    bDisableEmailProfileDefault = RegValueToBool(rkLMachineFileSite.GetValue("DisableEmailProfileDefault"), false);
                    bDisableDocumentProfileDefault = RegValueToBool(rkLMachineFileSite.GetValue("DisableDocumentProfileDefault"), false);
                    bDisableRegisterUnregisterServer = RegValueToBool(rkLMachineFileSite.GetValue("DisableRegisterUnregisterServer"), false);
                    bDisableSaveToWorkSite = RegValueToBool(rkLMachineFileSite.GetValue("DisableSaveToWorkSite"), false);

                    rkLMachineFileSite.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: RegistryHandler.RetrieveSettings-" + ex.Message + "-" + ex.StackTrace, "RegistryHandler");
            }
            // Set outside the try, so a load that failed part way is not retried on this instance.
            bRetrieveSettingsCalled = true;
        }

        /// <summary>
        /// Reads the version from HKLM ...\Jaldenex "MailSite Version" (default "8.0"). The
        /// install path and common options come through the shared registry reader.
        /// </summary>
        public void ReadInstallPath()
        {
            // MultipleServers accepts "y" or "Y"; AllVersionsOption must be exactly 1;
            // CollaborativeModeSwitch is only ever switched on here, never back off; the static
            // SearchScopeDefault is true for any non-zero DWORD. Without a handler here, a reader
            // failure propagates to the constructor.
            RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();

            RegistryKey localMachine = Registry.LocalMachine;
            RegistryKey softwareKey = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex", false);
            if (softwareKey != null)
            {
                this.jaldenexVersion = (string)softwareKey.GetValue("MailSite Version") == null ? "8.0" : (string)softwareKey.GetValue("MailSite Version");
                softwareKey.Close();
            }

            worksiteInstallPath = regRead.QueryStringValue("Common\\InstallRoot\\path", "");

            string temp = regRead.QueryStringValue("Common\\Options\\MultipleServers", "Y");
            if ("y" == temp || "Y" == temp)
            {
                bMultipleServers = true;
            }
            else
            {
                bMultipleServers = false;
            }

            int nTemp = (int)(regRead.QueryDWORDValue("Common\\Options\\AllVersionsOption", 1));
            if (1 == nTemp)
            {
                bAllVersions = true;
            }
            else
            {
                bAllVersions = false;
            }

            nTemp = (int)(regRead.QueryDWORDValue("Common\\Options\\CollaborativeModeSwitch", 0));
            if (1 == nTemp)
            {
                bCollaborativeModeSwitch = true;
            }


            nTemp = (int)(regRead.QueryDWORDValue("Common\\Options\\SearchScopeDefault", 0));
            if (0 == nTemp)
            {
                bSearchScopeDefault = false;
            }
            else
            {
                bSearchScopeDefault = true;
            }
        }

        /// <summary>
        /// Reads the character list through the COM reader, trims it and adds each non-whitespace
        /// character, keeping duplicates. Example: " #_ -" gives '#', '_' and '-'. Failures are
        /// ignored and the reader is released in finally.
        /// </summary>
        private void ReadIndexerNonTangibleCharacters()
        {
            RenreDex.IRegReadWrapper regRead = null;
            try
            {
                regRead = new RenreDex.ReadRegCustomClass();
                string charsList = regRead.QueryStringValue("EMM\\Config\\IndexerNonTangibleCharacters", string.Empty);
                if (!string.IsNullOrEmpty(charsList))
                {
                    charsList = charsList.Trim();
                    int length = charsList.Length;
                    for (int i = 0; i < length; i++)
                    {
                        char nextChar = charsList[i];
                        if (nextChar.ToString().Trim().Length == 0)
                            continue;
                        IndexerNonTangibleCharacters.Add(nextChar);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (regRead != null)
                {
                    Marshal.ReleaseComObject(regRead);
                    regRead = null;
                }
            }
        }

        /// <summary>
        /// Returns LoadBehavior from EMM, 1 when absent. A stored 0 is rewritten as DWORD 1 but 0
        /// is still returned for this call, so only later calls see 1. A failed read is logged and
        /// keeps the initial 1.
        /// </summary>
        public int LoadEMM()
        {
            int iBehavior = 1;

            try
            {
                iBehavior = emailManagement.GetValue("LoadBehavior") == null ? 1 : (int)emailManagement.GetValue("LoadBehavior");
                if (iBehavior == 0)//Not Set
                {
                    emailManagement.SetValue("LoadBehavior", 1, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: RegistryHandler.LoadBehavior - " + ex.Message, "RegistryHandler");
            }
            return iBehavior;
        }

        /// <summary>
        /// Reads the document class and subclass from DefaultEmailProfile under the value names
        /// "384" and "4010", defaulting to "E-MAIL" and ""; when the key is missing both fields
        /// stay null.
        /// </summary>
        private void ReadDefaultEmailProfile()
        {
            try
            {
                string sDefaultEmailProfile = "Software\\Jaldenex\\WorkSite\\8.0\\iManExt\\DefaultEmailProfile\\";
                RegistryKey registryCurrentUser = Microsoft.Win32.Registry.CurrentUser;

                if (registryCurrentUser != null)
                {
                    RegistryKey registryDefaultEmailProfile = registryCurrentUser.OpenSubKey(sDefaultEmailProfile, false);
                    if (registryDefaultEmailProfile != null)
                    {
                        docClass = registryDefaultEmailProfile.GetValue("384") == null ? "E-MAIL" : (string)registryDefaultEmailProfile.GetValue("384");
                        Log.Add(LogType.Info, "Registry Value: DocClass - " + docClass, "RegistryHandler");
                        subClass = registryDefaultEmailProfile.GetValue("4010") == null ? "" : (string)registryDefaultEmailProfile.GetValue("4010");
                        Log.Add(LogType.Info, "Registry Value: DocSubClass - " + subClass, "RegistryHandler");
                        registryDefaultEmailProfile.Close();
                    }
                    registryCurrentUser.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// True only when RemoveLuggageTag under HKCU SendAndFile is a positive DWORD.
        /// </summary>
        public bool getRemoveLuggageTag()
        {
            bool bDocSearch = false;

            try
            {
                int iDocSearch = 0;
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey ui = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\SendAndFile\", false);
                    if (ui != null)
                    {
                        iDocSearch = (ui.GetValue("RemoveLuggageTag") == null) ? 0 : (int)ui.GetValue("RemoveLuggageTag");
                        ui.Close();
                    }
                    localMachine.Close();
                }
                bDocSearch = (iDocSearch > 0) ? true : false;
            }
            catch (Exception)
            {
            }
            return bDocSearch;
        }

        /// <summary>
        /// AddFilingStatus property.
        /// </summary>
        /// <returns>void</returns>
        public void AddFilingStatus()
        {
            // Adds the filing-status entry to the HKLM menu layout's Commands list, trying the 8.0
            // FileSite path and then the Client path. The "@3010@" check keeps it from being added
            // twice; otherwise ",@3010@" plus the localised caption is appended. Without HKLM
            // write access the exception is swallowed and nothing changes.
            string sKeyPath = @"SOFTWARE\Jaldenex\Worksite\8.0\FileSite\Commands\weldaVoMenu\Layout";
            string sCommands = "";
            RegistryKey localMachine = Registry.LocalMachine;
            try
            {
                RegistryKey ui = localMachine.OpenSubKey(sKeyPath, true);
                if (ui == null)
                {
                    ui = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\Worksite\Client\FileSite\Commands\weldaVoMenu\Layout", true);
                }

                if (ui != null)
                {
                    object oKey = ui.GetValue("Commands");
                    if (oKey != null)
                    {
                        sCommands = oKey.ToString();
                    }
                    if (!(sCommands.Contains("@3010@")))
                    {
                        sCommands += ",@3010@" + Resources.FilingStatus_SubMenu_Caption.ToString();
                        ui.SetValue("Commands", sCommands);
                    }
                    ui.Close();
                }
                localMachine.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts the filing-folder command just before ",IManExt2.IManPropertiesCmd". Example:
        /// "A,IManExt2.IManPropertiesCmd,B" becomes
        /// "A,WorkSiteFilingFolderExt.WorkSiteFilingFolderCmd,IManExt2.IManPropertiesCmd,B". If the
        /// command is already present, or the anchor is missing or at index 0, the list stays as it
        /// is.
        /// </summary>
        public void AddToFilingFolders()
        {
            string sKeyPath = @"SOFTWARE\Jaldenex\Worksite\8.0\FileSite\Commands\Folder";
            string sCommands = "";
            RegistryKey localMachine = Registry.LocalMachine;
            try
            {
                RegistryKey ui = localMachine.OpenSubKey(sKeyPath, true);
                if (ui == null)
                {
                    ui = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\Worksite\Client\FileSite\Commands\Folder", true);
                    Log.Add(LogType.Debug, "AddToFilingFolders - Read from Client", "RegistryHandler");
                }

                if (ui != null)
                {
                    object oKey = ui.GetValue("Commands");
                    if (oKey != null)
                    {
                        sCommands = oKey.ToString();
                    }
                    if (!(sCommands.Contains("WorkSiteFilingFolderExt.WorkSiteFilingFolderCmd")))
                    {

                        int nIndex = sCommands.IndexOf(",IManExt2.IManPropertiesCmd");
                        if (nIndex > 0)
                        {
                            string sFirstPart = sCommands.Substring(0, nIndex);
                            string sSecondPart = sCommands.Substring(nIndex);
                            sFirstPart += ",WorkSiteFilingFolderExt.WorkSiteFilingFolderCmd";
                            sFirstPart += sSecondPart;

                            ui.SetValue("Commands", sFirstPart);
                        }
                    }
                    ui.Close();
                }
                localMachine.Close();
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Debug, "Exception: AddToFilingFolders - " + ex.Message, "RegistryHandler");
            }
        }

        /// <summary>
        /// The MailSite path is tried only when opening the FileSite path throws, not when that key
        /// is merely missing.
        /// </summary>
        private void EstablishICommand()
        {
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;

                RegistryKey worksiteKey;
                try
                {
                    worksiteKey = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\FileSite\Commands\weldaVoMenu", true);
                }
                catch
                {
                    worksiteKey = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\MailSite\Commands\weldaVoMenu", true);
                }

                if (worksiteKey != null)
                {
                    // AddNorroTor defaults to "1", so the command is appended unless explicitly
                    // disabled. It is appended after a "-" entry at the end of the list.
                    string bAddICommand = worksiteKey.GetValue("AddNorroTor") == null ? "1" : worksiteKey.GetValue("AddNorroTor").ToString();
                    if (bAddICommand == "1")
                    {
                        bAddICommand = worksiteKey.GetValue("Commands").ToString();
                        if (!(bAddICommand.Contains("NorroTor.NorroTor")))
                        {
                            bAddICommand += ",-,NorroTor.NorroTor";
                            worksiteKey.SetValue("Commands", bAddICommand);
                        }
                    }
                    worksiteKey.Close();
                }
                localMachine.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// All three FilingToolbar getters go through ReadDWORDValue, which returns the given
        /// default when the key, the value or write access is missing.
        /// </summary>
        public int GetWorkAroundForDeleteKey()
        {
            return ReadDWORDValue(Registry.CurrentUser, @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar", "FixForDeleteKey", 0);
        }

        public int GetShowEMToolbarOnExplorer()
        {
            return ReadDWORDValue(Registry.CurrentUser, @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar", "ShowEMToolbarOnExplorer", 1);
        }

        public int GetShowEMToolbarOnNewEMail()
        {
            return ReadDWORDValue(Registry.CurrentUser, @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar", "ShowEMToolbarOnNewEMail", 1);
        }

        public int GetShowEMToolbarOnReadEMail()
        {
            return ReadDWORDValue(Registry.CurrentUser, @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar", "ShowEMToolbarOnReadEMail", 1);
        }

        /// <summary>
        /// Uses the reader kept from the constructor; the default 1 survives any exception, which
        /// is logged through Log.
        /// </summary>
        public int GetEnableToggleExplorer()
        {
            int nValue = 1;
            try
            {
                nValue = (int)m_oRegReadW.QueryDWORDValue(@"EMM\\FilingToolbar\\EnableToggleExplorer", 1); ;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "Exception: - " + ex.Message, "RegistryHandler:GetEnableToggleExplorer");
            }
            return nValue;
        }

        public int GetEnableToggleNewEmail()
        {
            int nValue = 1;
            try
            {
                nValue = (int)m_oRegReadW.QueryDWORDValue(@"EMM\\FilingToolbar\\EnableToggleNewEmail", 1); ;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "Exception: - " + ex.Message, "RegistryHandler:GetEnableToggleNewEmail");
            }
            return nValue;
        }

        public int GetEnableToggleReadEmail()
        {
            int nValue = 1;
            try
            {
                nValue = (int)m_oRegReadW.QueryDWORDValue(@"EMM\\FilingToolbar\\EnableToggleReadEmail", 1); ;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "Exception: - " + ex.Message, "RegistryHandler:GetEnableToggleReadEmail");
            }
            return nValue;
        }

        /// <summary>
        /// Reads FileToLocation once and caches it; if the read throws, the field stays -1 and the
        /// next call tries again.
        /// </summary>
        public int GetFileToLocation()
        {
            if (m_nFileToLocation == -1)
            {
                try
                {
                    m_nFileToLocation = (int)m_oRegReadW.QueryDWORDValue(@"EMM\\FilingToolbar\\FileToLocation", 0);
                }
                catch
                {
                }
                Log.Add(LogType.Debug, "FileToLocation value - " + m_nFileToLocation.ToString(), "RegistryHandler");
            }

            return m_nFileToLocation;
        }

        /// <summary>
        /// Opens the subkey writable, so a key the user can read but not write raises an exception
        /// that is caught and yields the default. A value that is not a DWORD also keeps the
        /// default. hkKey is closed as well as the subkey, so callers pass a root they no longer
        /// need.
        /// </summary>
        public int ReadDWORDValue(RegistryKey hkKey, string strKeyLocation, string strKeyValue, int nDefaultValue)
        {
            if (hkKey == null)
            {
                return nDefaultValue;
            }

            RegistryKey hkRegKey = null;
            int nValue = nDefaultValue;
            try
            {
                hkRegKey = hkKey.OpenSubKey(strKeyLocation, true);
                if (hkRegKey == null)
                {
                    return nDefaultValue;
                }
                if (hkRegKey.GetValue(strKeyValue) != null)
                {
                    nValue = (int)(hkRegKey.GetValue(strKeyValue));
                }
            }
            catch (Exception)
            {
            }

            if (hkRegKey != null)
            {
                hkRegKey.Close();
            }

            hkKey.Close();
            return nValue;
        }

        /// <summary>
        /// InboxName from HKCU FileSite as text, "" when absent or on any failure.
        /// </summary>
        public string GetMailBoxName()
        {
            string strMailName = "";

            try
            {
                string strSubMenu = @"Software\Jaldenex\WorkSite\8.0\FileSite\";
                RegistryKey hkeyCurUser = Registry.CurrentUser;
                RegistryKey hkeyMenus = null;

                hkeyMenus = hkeyCurUser.OpenSubKey(strSubMenu, true);
                if (hkeyMenus != null)
                {
                    strMailName = hkeyMenus.GetValue("InboxName") == null ? "" : hkeyMenus.GetValue("InboxName").ToString();
                    hkeyMenus.Close();
                }
                hkeyCurUser.Close();

            }
            catch
            {
            }

            return strMailName;
        }

        /// <summary>
        /// ServerSideFiling through a fresh COM reader, 0 on any failure.
        /// </summary>
        public int GetServerSideFiling()
        {
            int nServerSideFiling = 0;
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                nServerSideFiling = (int)regRead.QueryDWORDValue("FileSite\\ServerSideFiling", 0);
            }
            catch
            {
            }

            return nServerSideFiling;
        }

        /// <summary>
        /// DeleteValue throws when HideFolderCreate is missing; the exception is swallowed, so
        /// removing an absent value ends quietly.
        /// </summary>
        public void RemoveHideFolderCreateRegistryKey()
        {
            try
            {
                RegistryKey levelKey = Registry.CurrentUser;
                if (levelKey != null)
                {
                    RegistryKey emmKey = levelKey.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM", true);
                    if (emmKey != null)
                    {
                        emmKey.DeleteValue("HideFolderCreate");
                        emmKey.Close();
                    }
                    levelKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Static; true when "Enforce Outlook Sensitivity" is absent or positive, false for 0 or
        /// less and on failure.
        /// </summary>
        public static bool EnforceOutlookSensitivity()
        {
            bool bEnforceOutlookSensitivity = false;

            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", true);
                    if (emmkey != null)
                    {
                        int nEnforce = (emmkey.GetValue("Enforce Outlook Sensitivity") == null) ? 1 : (int)emmkey.GetValue("Enforce Outlook Sensitivity");
                        if (nEnforce > 0)
                        {
                            bEnforceOutlookSensitivity = true;
                        }
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }

            return bEnforceOutlookSensitivity;
        }

        /// <summary>
        /// Looks up fieldName in HKLM Integration\Custom Fields Map and returns its DWORD, or -1
        /// when the key or value is missing or the read fails.
        /// </summary>
        public static int getCustomMappingID(string fieldName)
        {
            int nCustomID = -1;
            try
            {
                RegistryKey hived = Registry.LocalMachine;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\Integration\Custom Fields Map", false);
                    if (emmkey != null)
                    {
                        nCustomID = (emmkey.GetValue(fieldName) == null) ? -1 : (int)emmkey.GetValue(fieldName);
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nCustomID = -1;
            }

            return nCustomID;
        }

        /// <summary>
        /// True only for a positive SaveOFT DWORD in Config; absence or failure gives false.
        /// </summary>
        public bool SaveOFT()
        {
            int nSaveOFT = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmkey != null)
                    {
                        nSaveOFT = (emmkey.GetValue("SaveOFT") == null) ? 0 : (int)emmkey.GetValue("SaveOFT");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nSaveOFT = 0;
            }

            if (nSaveOFT <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Static cache of the last non-empty list, so a later call that finds the value removed
        /// still returns the old entries.
        /// </summary>
        static List<string> _filingClientValuesToIgnore = new List<string>();
        /// <summary>
        /// Reads ClientValuesToIgnore, lower-cases it and splits on commas without trimming.
        /// Example: "Abc, Def" gives "abc" and " def".
        /// </summary>
        public static List<string> getFilingClientValuesToIgnore()
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmkey != null)
                    {
                        string filingClientValuesToIgnore = emmkey.GetValue("ClientValuesToIgnore") == null ? string.Empty : (string)emmkey.GetValue("ClientValuesToIgnore");
                        if (!string.IsNullOrEmpty(filingClientValuesToIgnore))
                        {
                            _filingClientValuesToIgnore = new List<string>(filingClientValuesToIgnore.ToLower().Split(','));
                        }
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }

            return _filingClientValuesToIgnore;
        }

        /// <summary>
        /// PrintSentItems DWORD from Config, 0 when absent or on failure.
        /// </summary>
        public int PrintSentItems()
        {
            int nPrintSentItems = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmkey != null)
                    {
                        nPrintSentItems = (emmkey.GetValue("PrintSentItems") == null) ? 0 : (int)emmkey.GetValue("PrintSentItems");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nPrintSentItems = 0;
            }

            return nPrintSentItems;
        }

        public enum ClientMatterTagFormat
        {
            NoClientMatter,
            ClientMatterOnly,
            ClientMatterWithFID
        }

        /// <summary>
        /// Numeric filing action IDs as they appear between '@' signs in the SendAndFile Actions
        /// command list; getFileAsPrivateState compares entries against FileAsPrivate.
        /// </summary>
        private enum enumFilingOptions
        {
            SendOnlyAndSkipFiling = 6001,
            SendAndFile = 6002,
            DeleteAfterSending = 6003,
            FileAsPrivate = 6004,
            SendFileAndPrint = 6005,
            SendFileApprove = 6006
        }

        /// <summary>
        /// AddClientMatterToFooter DWORD from Config, 0 by default.
        /// </summary>
        public int AddClientMatterToFooter()
        {
            int nClientMatter = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmkey != null)
                    {
                        nClientMatter = (emmkey.GetValue("AddClientMatterToFooter") == null) ? 0 : (int)emmkey.GetValue("AddClientMatterToFooter");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nClientMatter = 0;
            }

            return nClientMatter;
        }

        /// <summary>
        /// Reads the SendAndFile key rather than Config; 10 when absent or on failure.
        /// </summary>
        public int getLimitClientMatter()
        {
            int nLimitClientMatter = 10; //default to 10
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\SendAndFile", false);
                    if (emmkey != null)
                    {
                        nLimitClientMatter = (emmkey.GetValue("LimitClientMatter") == null) ? 10 : (int)emmkey.GetValue("LimitClientMatter");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nLimitClientMatter = 10;
            }

            return nLimitClientMatter;
        }

        /// <summary>
        /// SelectionChangeInterval from Config, 100 when absent or unreadable.
        /// </summary>
        public static int getSelectionChangeInterval()
        {
            int nSelectionChangeInterval = 100; //default to 100
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        nSelectionChangeInterval = (emmkey.GetValue("SelectionChangeInterval") == null) ? 100 : (int)emmkey.GetValue("SelectionChangeInterval");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nSelectionChangeInterval = 100;
            }

            return nSelectionChangeInterval;
        }

        /// <summary>
        /// True only for a positive CheckNetWorkState DWORD under FilingToolbar.
        /// </summary>
        public bool getCheckNetWorkState()
        {
            bool bCheckNetWorkState = false;

            try
            {
                int iCheckNetWorkState = 0;
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey sendfile = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar\", false);
                    if (sendfile != null)
                    {
                        iCheckNetWorkState = (sendfile.GetValue("CheckNetWorkState") == null) ? 0 : (int)sendfile.GetValue("CheckNetWorkState");
                        sendfile.Close();
                    }
                    localMachine.Close();
                }
                bCheckNetWorkState = (iCheckNetWorkState > 0) ? true : false;
            }
            catch (Exception)
            {
            }
            return bCheckNetWorkState;
        }

        /// <summary>
        /// Reads the per-user Versions display default; any positive DWORD counts as showing all
        /// versions.
        /// </summary>
        public bool get_ShowAllVersions()
        {
            bool bShowAllVersions = false;

            try
            {
                int iShowALLVersions = 0;
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey ui = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\General\Display Defaults\", false);
                    if (ui != null)
                    {
                        iShowALLVersions = (ui.GetValue("Versions") == null) ? 0 : (int)ui.GetValue("Versions");
                        ui.Close();
                    }
                    localMachine.Close();
                }
                bShowAllVersions = (iShowALLVersions > 0) ? true : false;
            }
            catch (Exception)
            {
            }

            return bShowAllVersions;
        }

        /// <summary>
        /// Stores the text as a DWORD; RegistryKey.SetValue converts the string with
        /// Convert.ToInt32, so "1" is stored as 1 and non-numeric text throws, which is swallowed.
        /// </summary>
        public void ResetHideFolderCreateRegistryKey(string value)
        {
            try
            {
                RegistryKey levelKey = Registry.CurrentUser;
                if (levelKey != null)
                {
                    RegistryKey emmKey = levelKey.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM", true);
                    if (emmKey != null)
                    {
                        emmKey.SetValue("HideFolderCreate", value, RegistryValueKind.DWord);
                        emmKey.Close();
                    }
                    levelKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes "0" as DWORD 0 through the same conversion that ResetHideFolderCreateRegistryKey
        /// relies on.
        /// </summary>
        public void InitializeHideFolderCreateRegistryKey()
        {
            try
            {
                RegistryKey levelKey = Registry.CurrentUser;
                if (levelKey != null)
                {
                    RegistryKey emmKey = levelKey.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM", true);
                    if (emmKey != null)
                    {
                        emmKey.SetValue("HideFolderCreate", "0", RegistryValueKind.DWord);
                        emmKey.Close();
                    }
                    levelKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ShowToFromExternalPartiesOption from Config, 0 when absent or on failure.
        /// </summary>
        public int getShowToFromExternalPartiesOption()
        {
            int nShowExternalOption = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        nShowExternalOption = (emmkey.GetValue("ShowToFromExternalPartiesOption") == null) ? 0 : (int)emmkey.GetValue("ShowToFromExternalPartiesOption");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nShowExternalOption = 0;
            }

            return nShowExternalOption;

        }

        /// <summary>
        /// Static; ShowDoNotFileMessagesAlreadyInTheFolderOption from Config, 0 when absent or on
        /// failure.
        /// </summary>
        public static int getDoNotFileMessagesAlreadyInTheFolderOption()
        {
            int nShowDoNotFile = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        nShowDoNotFile = (emmkey.GetValue("ShowDoNotFileMessagesAlreadyInTheFolderOption") == null) ? 0 : (int)emmkey.GetValue("ShowDoNotFileMessagesAlreadyInTheFolderOption");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nShowDoNotFile = 0;
            }

            return nShowDoNotFile;

        }

        /// <summary>
        /// Read fresh by every ForceFileOnSend property access; 1 when absent or unreadable.
        /// </summary>
        public int getForceFileOnSend()
        {
            int nForceFileOnSend = 1;   //Default to ON.
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        nForceFileOnSend = (emmkey.GetValue("ForceFileOnSend") == null) ? 1 : (int)emmkey.GetValue("ForceFileOnSend");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nForceFileOnSend = 1;
            }

            return nForceFileOnSend;
        }

        /// <summary>
        /// Reads HKLM rather than HKCU; true only for a DWORD exactly 1.
        /// </summary>
        public bool getEnableArchiveMBCheck()
        {
            int iEnableArchiveMBCheck = 0;
            try
            {
                RegistryKey hived = Registry.LocalMachine;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        iEnableArchiveMBCheck = (emmkey.GetValue("EnableArchiveMBCheck") == null) ? 0 : (int)emmkey.GetValue("EnableArchiveMBCheck");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                iEnableArchiveMBCheck = 0;
            }

            if (iEnableArchiveMBCheck != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Defaults to true; any stored value other than 1 makes it false.
        /// </summary>
        public bool getHideFilingOption()
        {
            int iHideFilingOption = 1;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        iHideFilingOption = (emmkey.GetValue("HideFilingOption") == null) ? 1 : (int)emmkey.GetValue("HideFilingOption");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                iHideFilingOption = 1;
            }

            if (iHideFilingOption != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only for EnableLastFilingAction exactly 1.
        /// </summary>
        public bool getEnableLastFilingAction()
        {
            int iEnableLastFilingAction = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        iEnableLastFilingAction = (emmkey.GetValue("EnableLastFilingAction") == null) ? 0 : (int)emmkey.GetValue("EnableLastFilingAction");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                iEnableLastFilingAction = 0;
            }

            if (iEnableLastFilingAction != 1)
            {
                return false;
            }
            return true;
        }

        public bool getEnableFilingOption()
        {
            int iEnableFilingOption = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        iEnableFilingOption = (emmkey.GetValue("EnableFilingOption") == null) ? 0 : (int)emmkey.GetValue("EnableFilingOption");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                iEnableFilingOption = 0;
            }

            if (iEnableFilingOption != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns the dot-separated ConfigKeyFormat into attribute IDs. Example: "3.7" fills the
        /// first two slots with IDs 3 and 7. A null array is allocated to fit; a passed array is
        /// reused, and if shorter than the list the overflow exception is swallowed with the
        /// earlier slots already filled. A non-numeric part ends the loop the same way.
        /// </summary>
        public static void getAttributeIDForConfigKeyFormat(ref imProfileAttributeID[] attrIDs)
        {
            try
            {
                string strConfigKeyFormat = getConfigKeyFormat();
                if (!String.IsNullOrEmpty(strConfigKeyFormat))
                {
                    string[] strArrAttributeIDs = strConfigKeyFormat.Split('.');
                    if (strArrAttributeIDs != null)
                    {
                        int nLength = strArrAttributeIDs.Length;
                        if (nLength > 0)
                        {
                            if (attrIDs == null)
                            {
                                attrIDs = new imProfileAttributeID[nLength];
                            }
                        }

                        for (int i = 0; i < nLength; i++)
                        {
                            attrIDs[i] = (imProfileAttributeID)Convert.ToInt32(strArrAttributeIDs[i]);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Static; true for a positive SkipPreviouslyMarkedSubfolders DWORD.
        /// </summary>
        public static bool getSkipPreviouslyMarkedSubfolders()
        {
            int nSkipSubFolders = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        nSkipSubFolders = (emmkey.GetValue("SkipPreviouslyMarkedSubfolders") == null) ? 0 : (int)emmkey.GetValue("SkipPreviouslyMarkedSubfolders");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nSkipSubFolders = 0;
            }

            if (nSkipSubFolders <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ConfigKeyFormat text, "" when the key or value is missing.
        /// </summary>
        public static string getConfigKeyFormat()
        {
            string strConfigKeyFormat = "";
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        strConfigKeyFormat = (emmkey.GetValue("ConfigKeyFormat") == null) ? "" : (string)emmkey.GetValue("ConfigKeyFormat");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                strConfigKeyFormat = "";
            }

            return strConfigKeyFormat;
        }

        public static int getEnableClientMatterTagFormat()
        {
            int nClientMatterFormat = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        nClientMatterFormat = (emmkey.GetValue("EnableClientMatterTagFormat") == null) ? 0 : (int)emmkey.GetValue("EnableClientMatterTagFormat");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nClientMatterFormat = 0;
            }

            return nClientMatterFormat;
        }


        public int getNotifyDirtyFolder()
        {
            int nNotifyDirtyFolder = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        nNotifyDirtyFolder = (emmkey.GetValue("NotifyDirtyFolder") == null) ? 0 : (int)emmkey.GetValue("NotifyDirtyFolder");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nNotifyDirtyFolder = 0;
            }

            return nNotifyDirtyFolder;
        }

        /// <summary>
        /// Defaults to true; only a stored 0 or negative value turns it off.
        /// </summary>
        public static bool getLeaveMessagesAferFiling()
        {
            int lMode = 1;

            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                    if (emmkey != null)
                    {
                        lMode = emmkey.GetValue("Leave messages in Outlook after filing") != null ? ((int)emmkey.GetValue("Leave messages in Outlook after filing")) : 1;
                        emmkey.Close();
                    }
                }
            }
            catch
            {
            }

            if (lMode <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when txt contains any entry of the multi-string SupportLinkToWorkSite. The
        /// test is a case-sensitive substring match, so an empty entry matches every text. Example:
        /// entries "abc" and "xyz" match "see xyz here" through the second entry.
        /// </summary>
        public static bool IsLinkToWorkSiteSupported(string txt)
        {
            bool bLinkToWorkSiteSupported = false;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", false);
                    if (emmkey != null)
                    {
                        string[] strLinkToWorkSite = (emmkey.GetValue("SupportLinkToWorkSite") == null) ? null : (string[])emmkey.GetValue("SupportLinkToWorkSite");
                        emmkey.Close();
                        if (strLinkToWorkSite != null)
                        {
                            foreach (string s in strLinkToWorkSite)
                            {
                                if (txt.Contains(s))
                                {
                                    bLinkToWorkSiteSupported = true;
                                    break;
                                }
                            }
                        }
                    }
                    hived.Close();
                }
            }
            catch (Exception)
            {
                bLinkToWorkSiteSupported = false;
            }

            return bLinkToWorkSiteSupported;
        }

        /// <summary>
        /// GetValue supplies 1 itself when the value is absent; a non-DWORD value throws and the
        /// initial 1 is kept.
        /// </summary>
        public static int MapSubFoldersDefaultState
        {
            get
            {
                int nKeyValue = 1;

                try
                {
                    RegistryKey hived = Registry.CurrentUser;
                    if (hived != null)
                    {
                        RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                        if (emmkey != null)
                        {
                            nKeyValue = (int)emmkey.GetValue("MapSubFoldersDefaultState", 1);
                            emmkey.Close();
                        }
                    }
                }
                catch
                {

                }
                return nKeyValue;
            }
        }

        /// <summary>
        /// "File As Private" DWORD from Config; positive gives true.
        /// </summary>
        public static bool EnableFileAsPrivate()
        {
            int lValue = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                    if (emmkey != null)
                    {
                        lValue = emmkey.GetValue("File As Private") != null ? ((int)emmkey.GetValue("File As Private")) : 0;
                        emmkey.Close();
                    }
                }
            }
            catch
            {
            }

            if (lValue <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same value as WorksiteInstallPath, filled by ReadInstallPath during construction.
        /// </summary>
        public string getEMMInstallationPath()
        {
            return worksiteInstallPath;
        }

        /// <summary>
        /// Defaults to true; any stored value other than 1 makes it false.
        /// </summary>
        public bool GetPaintInBatchProcess()
        {
            int lMode = 1;

            try
            {
                lMode = config.GetValue(@"PaintInBatchProcess") == null ? 1 : (int)config.GetValue(@"PaintInBatchProcess");
            }
            catch (Exception)
            {
            }

            if (lMode != 1)
            {
                return false;
            }

            return true;
        }

        public int GetPaintInterval()
        {
            int lMode = 5;   //Default to 5 seconds

            try
            {
                lMode = config.GetValue(@"PaintInterval") == null ? 5 : (int)config.GetValue(@"PaintInterval");
            }
            catch (Exception)
            {
            }

            return lMode;
        }

        public int GetPaintRunCycleMax()
        {
            int lMode = 2;   //Default to 2 calls

            try
            {
                lMode = config.GetValue(@"MaxPaintRunCycle") == null ? 2 : (int)config.GetValue(@"MaxPaintRunCycle");
            }
            catch (Exception)
            {
            }

            return lMode;
        }

        /// <summary>
        /// Reads HideFileToWSTab from the EMM key itself rather than from Config.
        /// </summary>
        public int getHideFileToWSTab()
        {
            int nHideFilingOption = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\");
                    if (emmkey != null)
                    {
                        nHideFilingOption = (emmkey.GetValue("HideFileToWSTab") == null) ? 0 : (int)emmkey.GetValue("HideFileToWSTab");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nHideFilingOption = 0;
            }

            return nHideFilingOption;
        }

        /// <summary>
        /// HKLM Common\Options ChildLookupWithNoParent text; "Y" in any case, or absence, gives
        /// true.
        /// </summary>
        public bool getChildLookupWithNoParent()
        {
            bool ret = true;

            string strChildLookupWithNoParent = "Y";
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;

                if (localMachine != null)
                {
                    RegistryKey commonOption = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\Options\");

                    if (commonOption != null)
                    {
                        strChildLookupWithNoParent = commonOption.GetValue("ChildLookupWithNoParent") == null ? "Y" : (string)commonOption.GetValue("ChildLookupWithNoParent");
                        commonOption.Close();
                    }

                    localMachine.Close();
                }
            }
            catch
            {
                strChildLookupWithNoParent = "Y";
            }

            ret = (string.Compare(strChildLookupWithNoParent, "Y", StringComparison.OrdinalIgnoreCase) == 0) ? true : false;

            return ret;
        }

        /// <summary>
        /// Reads FolderSuffix and wraps it in square brackets only when it contains neither '[' nor
        /// ']'. Examples: "Filed" becomes "[Filed]", while "[Filed]" and "[Filed" come back
        /// unchanged. An empty stored value falls back to the constant before wrapping.
        /// </summary>
        public string getFolderSuffix()
        {
            string strFolderSuffix = DalvaVel.Constants.DEFAULT_FOLDER_SUFFIX;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        strFolderSuffix = (emmkey.GetValue("FolderSuffix") == null) ? strFolderSuffix : (string)emmkey.GetValue("FolderSuffix");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }

            if (string.IsNullOrEmpty(strFolderSuffix))
            {
                strFolderSuffix = DalvaVel.Constants.DEFAULT_FOLDER_SUFFIX;
            }

            int openIndex = -1;
            int closeIndex = -1;

            openIndex = strFolderSuffix.IndexOf('[');
            closeIndex = strFolderSuffix.LastIndexOf(']');

            if (openIndex == -1 && closeIndex == -1)
            {
                strFolderSuffix = "[" + strFolderSuffix + "]";
            }


            return strFolderSuffix;
        }

        public int getShowSendAndFile()
        {
            int nShowSendAndFile = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        nShowSendAndFile = (emmkey.GetValue("ShowSendAndFile") == null) ? 0 : (int)emmkey.GetValue("ShowSendAndFile");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nShowSendAndFile = 0;
            }

            return nShowSendAndFile;
        }

        public int getHideFolderCreate()
        {
            int nHideFolderCreate = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\");
                    if (emmkey != null)
                    {
                        nHideFolderCreate = (emmkey.GetValue("HideFolderCreate") == null) ? 0 : (int)emmkey.GetValue("HideFolderCreate");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nHideFolderCreate = 0;
            }

            return nHideFolderCreate;
        }

        /// <summary>
        /// Deletes TabPageFocus from HKCU EMM only when present; both handles are closed in
        /// finally.
        /// </summary>
        public void RemoveTabPageFocus()
        {
            RegistryKey hived = null;
            RegistryKey emmKey = null;
            try
            {
                hived = Registry.CurrentUser;
                if (hived != null)
                {
                    emmKey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM", true);
                    if (emmKey != null)
                    {
                        if (emmKey.GetValue("TabPageFocus") != null)
                        {
                            emmKey.DeleteValue("TabPageFocus");
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (emmKey != null) { emmKey.Close(); }
                if (hived != null) { hived.Close(); }
            }
        }

        /// <summary>
        /// Looks for a DefaultFilingAction DWORD under HKCU SendAndFile first; only when it is
        /// absent is the COM reader asked, with 0 mapped to -1. So an HKCU value of 0 is returned
        /// as 0 while a reader value of 0 becomes -1. Any failure gives -1.
        /// </summary>
        public int getDefaultFilingAction()
        {
            int nDefaultFilingAction = -1;

            try
            {
                bool bFound = false;
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey emm = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\SendAndFile");
                    if (emm != null)
                    {
                        if (emm.GetValue("DefaultFilingAction") != null)
                        {
                            nDefaultFilingAction = (int)emm.GetValue("DefaultFilingAction");
                            bFound = true;
                        }
                    }
                }

                if (!bFound)
                {
                    RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                    nDefaultFilingAction = (int)regRead.QueryDWORDValue(@"EMM\\SendAndFile\DefaultFilingAction", 0);
                    if (nDefaultFilingAction == 0)
                    {
                        nDefaultFilingAction = -1;
                    }
                }

            }
            catch
            {
                nDefaultFilingAction = -1;
            }

            return nDefaultFilingAction;
        }

        public static bool getFileAsPrivateState()
        {
            bool bFileAsPrivate = false;

            string strCommands = getSendFileCustomActions();
            if (strCommands != null)
            {
                string[] allCmd = strCommands.Split(',');
                if (allCmd != null && allCmd.Length > 0)
                {
                    for (int i = 0; i < allCmd.Length; i++)
                    {
                        string command = allCmd[i].Trim();
                        int firstIndex = command.IndexOf('@');
                        int secondIndex = command.LastIndexOf('@');
                        if (firstIndex >= 0 && secondIndex >= 0)
                        {
                            string txt = command.Substring(secondIndex + 1);
                            string sID = command.Substring(firstIndex + 1, secondIndex - 1);
                            txt = txt.Trim();
                            sID = sID.Trim();
                            enumFilingOptions ID = (enumFilingOptions)Convert.ToInt32(sID);
                            if (ID == enumFilingOptions.FileAsPrivate)
                            {
                                bFileAsPrivate = true;
                                break;
                            }
                        }
                    }
                }
            }

            return bFileAsPrivate;
        }

        /// <summary>
        /// Prefers HKCU SendAndFile\Actions Commands; when that is empty or missing, the COM reader
        /// is asked for the same value. Any outer failure gives "".
        /// </summary>
        public static string getSendFileCustomActions()
        {
            string command = string.Empty;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    try
                    {
                        RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\SendAndFile\Actions\");
                        if (emmkey != null)
                        {
                            command = (emmkey.GetValue("Commands") == null) ? "" : (string)emmkey.GetValue("Commands");
                            emmkey.Close();
                        }
                    }
                    catch { }
                    
                    hived.Close();
                }

                if (String.IsNullOrEmpty(command))
                {
                    RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                    command = regRead.QueryStringValue(@"EMM\SendAndFile\Actions\Commands", "");
                }
            }
            catch
            {
                command = string.Empty;
            }

            return command;
        }

        /// <summary>
        /// Picks the FilingOptions DWORD for the toolbar container: Explorer, new mail or read mail
        /// under FilingToolbar, or the send-and-file dialog under SendAndFile\Actions. When the
        /// HKCU key or value is missing, the same relative path is queried through the COM reader
        /// with 0 as default; failures also give 0.
        /// </summary>
        public int getDefaultFilingOptions(ToolbarContainer windowType)
        {
            int nDefaultFilingOption = 0;
            string strKey = "";

            try
            {
                bool bFound = false;
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    if (windowType == ToolbarContainer.Outlook)
                    {
                        RegistryKey filingToolbar = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar\ExplorerActions");
                        if (filingToolbar != null)
                        {
                            if (filingToolbar.GetValue("FilingOptions") != null)
                            {
                                nDefaultFilingOption = (int)filingToolbar.GetValue("FilingOptions");
                                bFound = true;
                            }
                            else
                            {
                                strKey = @"EMM\FilingToolbar\ExplorerActions\FilingOptions";
                            }

                        }
                        else
                        {
                            strKey = @"EMM\FilingToolbar\ExplorerActions\FilingOptions";
                        }
                    }
                    else if (windowType == ToolbarContainer.NewEmailWindow)
                    {
                        RegistryKey filingToolbar = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar\NewEmailActions");
                        if (filingToolbar != null)
                        {
                            if (filingToolbar.GetValue("FilingOptions") != null)
                            {
                                nDefaultFilingOption = (int)filingToolbar.GetValue("FilingOptions");
                                bFound = true;
                            }
                            else
                            {
                                strKey = @"EMM\FilingToolbar\NewEmailActions\FilingOptions";
                            }
                        }
                        else
                        {
                            strKey = @"EMM\FilingToolbar\NewEmailActions\FilingOptions";
                        }
                    }
                    else if (windowType == ToolbarContainer.ReadEmailWindow)
                    {
                        RegistryKey filingToolbar = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar\ReadEmailActions");
                        if (filingToolbar != null)
                        {
                            if (filingToolbar.GetValue("FilingOptions") != null)
                            {
                                nDefaultFilingOption = (int)filingToolbar.GetValue("FilingOptions");
                                bFound = true;
                            }
                            else
                            {
                                strKey = @"EMM\FilingToolbar\ReadEmailActions\FilingOptions";
                            }
                        }
                        else
                        {
                            strKey = @"EMM\FilingToolbar\ReadEmailActions\FilingOptions";
                        }
                    }
                    else if (windowType == ToolbarContainer.SendAndFileDialog)
                    {
                        RegistryKey iFileSite = localMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\SendAndFile\Actions\");
                        if (iFileSite != null)
                        {
                            if (iFileSite.GetValue("FilingOptions") != null)
                            {
                                nDefaultFilingOption = (int)iFileSite.GetValue("FilingOptions");
                                bFound = true;
                            }
                            else
                            {
                                strKey = @"EMM\SendAndFile\Actions\FilingOptions";
                            }
                        }
                        else
                        {
                            strKey = @"EMM\SendAndFile\Actions\FilingOptions";
                        }
                    }

                    if (!bFound)
                    {
                        RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                        nDefaultFilingOption = (int)regRead.QueryDWORDValue(strKey, 0);
                    }
                }

            }
            catch
            {
                nDefaultFilingOption = 0;
            }

            return nDefaultFilingOption;
        }

        /// <summary>
        /// TabPageFocus DWORD from HKCU EMM, 0 when absent or on failure.
        /// </summary>
        public int getTabPageFocus()
        {
            int nTabPageFocus = 0;
            try
            {
                RegistryKey levelKey = Registry.CurrentUser;
                if (levelKey != null)
                {
                    RegistryKey emmKey = levelKey.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM", true);
                    if (emmKey != null)
                    {
                        nTabPageFocus = emmKey.GetValue("TabPageFocus") == null ? 0 : (int)emmKey.GetValue("TabPageFocus");
                        emmKey.Close();
                    }
                    levelKey.Close();
                }
            }
            catch
            {
                nTabPageFocus = 0;
            }

            return nTabPageFocus;
        }

        /// <summary>
        /// ShowPromptOnFolderCreate from Config, 1 when absent, so the prompt shows by default.
        /// </summary>
        public int GetShowPromptOnFolderCreate()
        {
            int nOne = 1;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        nOne = (emmkey.GetValue("ShowPromptOnFolderCreate") == null) ? 1 : (int)emmkey.GetValue("ShowPromptOnFolderCreate");
                        emmkey.Close();
                    }

                    hived.Close();
                }
            }
            catch
            {
                nOne = 1;
            }

            return nOne;
        }

        public static int getShowPromptOnFolderDelete()
        {
            int nOne = 1;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        nOne = (emmkey.GetValue("ShowWarningMessageOnFolderDelete") == null) ? 1 : (int)emmkey.GetValue("ShowWarningMessageOnFolderDelete");
                        emmkey.Close();
                    }

                    hived.Close();
                }
            }
            catch
            {
                nOne = 1;
            }

            return nOne;
        }

        /// <summary>
        /// Builds the static database-to-alias map for one session. Names from EMM\Databases that
        /// exist in the session map, upper-cased, to FirmID, "-" and the configured alias; with a
        /// FirmID, every other session database maps to FirmID plus its own name. Existing keys are
        /// kept across sessions. Example: FirmID "FIRM", value Prod = "P1", session databases Prod
        /// and Test give PROD to "FIRM-P1" and TEST to "FIRM-Test".
        /// </summary>
        public void PopulateDatabases(IManSession Session)
        {
            if (databases == null)
            {
                databases = new Hashtable();
            }
            RegistryKey kDBs = emailManagement.OpenSubKey("Databases", false);
            Log.Add(LogType.Info, "OPENING: HKCU" + @"\Software\Jaldenex\Worksite\8.0\EMM\Databases\", "RegistryHandler");

            string strDBMappings = "";
            if (kDBs != null)
            {
                string[] valueNames = kDBs.GetValueNames();
                for (int k = 0; k < kDBs.GetValueNames().Length; k++)
                {

                    // Names not found in the session are skipped; ContainsKey uses the upper-cased
                    // name because that is how keys are stored.
                    if (!Databases.ContainsKey(valueNames[k].ToUpper()) && IsDatabase(Session, valueNames[k]))
                    {
                        Databases.Add(valueNames[k].ToUpper(), s_sFirmID + "-" + kDBs.GetValue(valueNames[k]).ToString());
                        strDBMappings += valueNames[k].ToUpper() + " > " + s_sFirmID + "-" + kDBs.GetValue(valueNames[k]) + "; ";
                    }
                }

                if (s_sFirmID != "")
                {
                    foreach (IManDatabase Database in Session.Databases)
                    {
                        if (!Databases.ContainsKey(Database.Name.ToUpper()))
                        {
                            Databases.Add(Database.Name.ToUpper(), s_sFirmID + "-" + Database.Name);
                            strDBMappings += Database.Name.ToUpper() + " > " + s_sFirmID + "-" + Database.Name + "; ";
                        }
                    }
                }
                // Drops the trailing separator for the log line; an empty result means this call
                // added no mapping.
                string mapping = strDBMappings.Contains(";") ? strDBMappings.Substring(0, strDBMappings.LastIndexOf(";")) : strDBMappings;
                if (mapping == "")
                {
                    Log.Add(LogType.Info, "Registry Value: " + "Warning - No settings for Session " + Session.Alias + ", check FirmID exists", "RegistryHandler");
                }
                else
                {
                    Log.Add(LogType.Info, "Registry Value: " + "Database Mappings" + " - " + mapping, "RegistryHandler");
                }

                kDBs.Close();
            }
            else if (s_sFirmID == "")
            {
                // Shows a modal warning: with no Databases key and no FirmID no alias can be
                // formed for any database.
                MessageBox.Show(Session.Alias + ": " + Resources.msgNoConfigWarning + "\n" + Resources.msgSysAdmin, Resources.msgError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Log.Add(LogType.Info, "Registry Value: " + "Database Mappings" + " - " + "None configured", "RegistryHandler");
            }
            else
            {
                foreach (IManDatabase Database in Session.Databases)
                {
                    if (!Databases.ContainsKey(Database.Name.ToUpper()))
                    {
                        // FirmID is already upper-cased when read, so this gives the same text as
                        // the branch above.
                        Databases.Add(Database.Name.ToUpper(), s_sFirmID.ToUpper() + "-" + Database.Name);
                        strDBMappings += Database.Name.ToUpper() + " > " + s_sFirmID.ToUpper() + "-" + Database.Name + "; ";
                    }
                }
            }

            Log.Add();
        }

        /// <summary>
        /// Builds the Office key from the major version: "16.0.1234" gives "16" and a path under
        /// Microsoft\Office\16.0. A missing key or a Check of 0 gives false; a version with no dot,
        /// or any other exception, gives true.
        /// </summary>
        internal bool GetSpellCheckBeforeSend()
        {
            try
            {
                RegistryKey hkOptions = software.OpenSubKey(@"Microsoft\Office\" + outlookVersion.Substring(0, outlookVersion.IndexOf('.')) + @".0\Outlook\Options\Spelling");

                if (hkOptions == null)
                {
                    return false;
                }
                int iResult = hkOptions.GetValue("Check") == null ? 0 : (int)hkOptions.GetValue("Check");
                hkOptions.Close();

                if (iResult == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
        }

        #endregion

        #region "Private Methods"
        /// <summary>
        /// True when the session resolves the name; a null result or an exception from the lookup
        /// both give false.
        /// </summary>
        private bool IsDatabase(IManSession Session, string Name)
        {
            try
            {
                IManDatabase database = Session.Databases.ItemByName(Name);
                if (database == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// HKLM FileSite MessageClasses text, "" when missing or on failure.
        /// </summary>
        public static string getAllowedMessageClasses()
        {
            string sMessageClasses = string.Empty;
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;
                if (localMachine != null)
                {
                    RegistryKey fileSite = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\FileSite", false);
                    if (fileSite != null)
                    {
                        sMessageClasses = fileSite.GetValue("MessageClasses") == null ? string.Empty : (string)fileSite.GetValue("MessageClasses");
                        fileSite.Close();
                    }
                    localMachine.Close();
                }
            }
            catch
            {
                sMessageClasses = string.Empty;
            }
            return sMessageClasses;
        }

        /// <summary>
        /// The "IPM.Note" default applies only when the Config key exists without the value; a
        /// missing key or an error gives "".
        /// </summary>
        public static string getInboxFilerAllowedMessageClasses()
        {
            string sMessageClasses = string.Empty;
            try
            {
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey emmKey = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmKey != null)
                    {
                        sMessageClasses = emmKey.GetValue("InboxFilerMessageClasses") == null ? "IPM.Note" : (string)emmKey.GetValue("InboxFilerMessageClasses");
                        emmKey.Close();
                    }
                    localMachine.Close();
                }
            }
            catch
            {
                sMessageClasses = string.Empty;
            }
            return sMessageClasses;
        }

        /// <summary>
        /// Same pattern for MarkAsFiledMessageClasses: "IPM.Note" only when Config exists without
        /// the value.
        /// </summary>
        public static string getMarkAsFiledMessageClasses()
        {
            string sMessageClasses = string.Empty;
            try
            {
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey emmKey = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmKey != null)
                    {
                        sMessageClasses = emmKey.GetValue("MarkAsFiledMessageClasses") == null ? "IPM.Note" : (string)emmKey.GetValue("MarkAsFiledMessageClasses");
                        emmKey.Close();
                    }
                    localMachine.Close();
                }
            }
            catch
            {
                sMessageClasses = string.Empty;
            }
            return sMessageClasses;
        }

        /// <summary>
        /// Splits the SearchParams list built by RetrieveSettings, which includes "Unique," once
        /// loaded; null when it is empty or was never loaded.
        /// </summary>
        public Array GetSearchParams()
        {
            try
            {
                if (!string.IsNullOrEmpty(searchParams))
                {
                    return searchParams.Split(',');
                }
            }

            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: RegistryHandler.GetSearchParams-" + ex.Message + "-" + ex.StackTrace, "RegistryHandler");
            }
            return null;
        }

        /// <summary>
        /// Returns the field's AutoComplete subkey as a value-name-to-data table, or null when the
        /// subkey is missing or autoComplete was never opened, in which case the exception is
        /// logged.
        /// </summary>
        public Hashtable GetAutoComplete(string Field)
        {
            try
            {
                RegistryKey kField = autoComplete.OpenSubKey(Field, false);
                if (kField == null)
                {
                    return null;
                }
                else
                {
                    Hashtable completeNames = new Hashtable();
                    string[] valueNames = kField.GetValueNames();
                    for (int k = 0; k < kField.ValueCount; k++)
                    {
                        completeNames.Add(valueNames[k], kField.GetValue(valueNames[k]));
                    }
                    kField.Close();
                    return completeNames;
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: RegistryHandler.GetAutoComplete-" + ex.Message + "-" + ex.StackTrace, "RegistryHandler");
                return null;
            }
        }

        /// <summary>
        /// Keeps a most-recent-first list of at most 20 entries named "0" to "19", each "Alias
        /// &lt;Description&gt;" or just the alias when Description is empty. An entry already
        /// present moves to "0" by shifting the entries before it down one; a new entry shifts all
        /// entries down, dropping "19" when full, and is written as "0".
        /// </summary>
        public void SetAutoComplete(string Field, string Alias, string Description)
        {
            try
            {
                RegistryKey kField = autoComplete.OpenSubKey("AutoComplete", true);
                if (kField == null)
                {
                    kField = autoComplete.CreateSubKey(Field);
                }
                Hashtable completeNames = GetAutoComplete(Field);
                string completeEntry = Alias;
                if (Description != "")
                {
                    completeEntry += " <" + Description + ">";
                }

                if ((completeNames != null) && (completeNames.Count > 0))
                {
                    if (completeNames.ContainsValue(completeEntry))
                    {
                        bool found = false;
                        // Walks from the end; once the match is reached each slot takes its
                        // predecessor, so for a match at "3" the slots "3", "2" and "1" take "2",
                        // "1" and "0", and "0" is then overwritten with the entry.
                        for (int k = completeNames.Count - 1; k > 0; k--)
                        {
                            if (found || completeNames[k.ToString()].ToString() == completeEntry)
                            {
                                found = true;
                                kField.SetValue(k.ToString(), kField.GetValue((k - 1).ToString()));
                            }
                        }
                    }
                    else
                    {
                        // Example with three entries: "3" takes "2", "2" takes "1", "1" takes "0",
                        // and the new entry becomes "0". With 20 entries the first step deletes
                        // "19", which the next step refills, so the count stays 20.
                        for (int k = completeNames.Count; k > 0; k--)
                        {
                            if (k < 20)
                            {
                                kField.SetValue(k.ToString(), kField.GetValue((k - 1).ToString()));
                            }
                            else
                            {
                                kField.DeleteValue("19");
                            }
                        }
                    }
                }
                completeNames = null;
                kField.SetValue("0", completeEntry);
                kField.Close();
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: RegistryHandler.SetAutoComplete-" + ex.Message + "-" + ex.StackTrace, "RegistryHandler");
            }
        }

        /// <summary>
        /// Moves or adds a location at the front of folderID, keeping at most 10: an existing entry
        /// is moved, otherwise the tenth is dropped when full. Example: [a, b, c] plus b gives [b,
        /// a, c]. Needs folderID and locCache from RetrieveSettings; otherwise the exception is
        /// logged.
        /// </summary>
        public void AddLocation(string newValue, Hashtable locations)
        {
            try
            {
                if (folderID.Contains(newValue))
                {
                    folderID.Remove(newValue);
                }
                else if (folderID.Count == 10)
                {
                    folderID.RemoveAt(9);
                }
                folderID.Insert(0, newValue);

                // All old names are deleted first so that entries beyond the new count do not
                // linger, then the list is written as "0" to "n-1" in list order.
                string[] valueNames = locCache.GetValueNames();
                for (int k = 0; k < valueNames.Length; k++)
                {
                    locCache.DeleteValue(valueNames[k]);
                }
                for (int k = folderID.Count - 1; k >= 0; k--)
                {
                    locCache.SetValue(k.ToString(), folderID[k]);
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: RegistryHandler.AddLocation-" + ex.Message + "-" + ex.StackTrace, "RegistryHandler");
            }
        }

        /// <summary>
        /// Reverse lookup in the static map: returns the upper-cased database name whose alias
        /// equals DBAlias exactly, e.g. "FIRM-Prod" gives "PROD"; "" when nothing matches or the
        /// map was never built.
        /// </summary>
        public static string GetDBNameFromAlias(string DBAlias)
        {
            try
            {
                foreach (DictionaryEntry databaseDef in databases)
                {
                    if (databaseDef.Value.ToString() == DBAlias)
                    {
                        return databaseDef.Key.ToString();
                    }
                }
                return "";
            }

            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Info, "ERROR: RegistryHandler.GetDBNameFromAlias-" + ex.Message + "-" + ex.StackTrace, "RegistryHandler");
                return "";
            }
        }

        /// <summary>
        /// Writes the FilingOptions DWORD into the machine-wide SendAndFile\Actions key; without
        /// HKLM write access, or when the key is missing, nothing is stored.
        /// </summary>
        public void SetFilingOptions(int option)
        {
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;

                if (localMachine != null)
                {
                    RegistryKey filingActions = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\SendAndFile\Actions", true);
                    if (filingActions != null)
                    {
                        filingActions.SetValue("FilingOptions", option, RegistryValueKind.DWord);
                        filingActions.Close();
                    }
                    localMachine.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The text is converted to a DWORD when stored, as in ResetHideFolderCreateRegistryKey;
        /// getTabPageFocus and RemoveTabPageFocus work on the same value.
        /// </summary>
        public void SetTabPageFocus(string value)
        {

            try
            {
                RegistryKey levelKey = Registry.CurrentUser;
                if (levelKey != null)
                {
                    RegistryKey emmKey = levelKey.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM", true);
                    if (emmKey != null)
                    {
                        emmKey.SetValue("TabPageFocus", value, RegistryValueKind.DWord);
                        emmKey.Close();
                    }
                    levelKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Static; a positive EnableClientMatterDropDown DWORD gives true, anything else false.
        /// </summary>
        public static bool getEnableClientMatterDropDown()
        {
            int nEnableClientMatterDropDown = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        nEnableClientMatterDropDown = (emmkey.GetValue("EnableClientMatterDropDown") == null) ? 0 : (int)emmkey.GetValue("EnableClientMatterDropDown");
                        emmkey.Close();
                    }

                    hived.Close();
                }
            }
            catch
            {
                nEnableClientMatterDropDown = 0;
            }

            if (nEnableClientMatterDropDown <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores 1 or 0; passing an int makes the registry type DWORD, which matches the getter's
        /// int cast.
        /// </summary>
        public static void SetEnableClientMatterDropDown(bool val)
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        emmkey.SetValue("EnableClientMatterDropDown", val ? 1 : 0);
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends the subfolder name directly to the install root with no separator, so the stored
        /// root must end with a backslash for a well-formed path; an unset root gives "".
        /// </summary>
        public static string GetInstallPath()
        {
            string sTempPath = "";
            RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
            if (regRead != null)
            {
                string sKeyUrl = "Common\\InstallRoot\\path";
                sTempPath = regRead.QueryStringValue(sKeyUrl, "");
                if (sTempPath != "")
                {
                    sTempPath += "iOutlook\\";
                }
            }
            return sTempPath;
        }

        /// <summary>
        /// Writes ShowEMToolbarOnNewEMail, the value GetShowEMToolbarOnNewEMail reads, not the
        /// EnableToggle value read by GetEnableToggleNewEmail.
        /// </summary>
        public void SetEnableToggleNewEmail(int nValue)
        {
            SetDWORDValue(Registry.CurrentUser, @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar", "ShowEMToolbarOnNewEMail", nValue);
        }

        public void SetEnableToggleReadEmail(int nValue)
        {
            SetDWORDValue(Registry.CurrentUser, @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar", "ShowEMToolbarOnReadEMail", nValue);
        }

        public void SetEnableToggleOnExplorer(int nValue)
        {
            SetDWORDValue(Registry.CurrentUser, @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar", "ShowEMToolbarOnExplorer", nValue);
        }

        /// <summary>
        /// Writes an int, stored as a DWORD, into an existing subkey; a missing key is not created,
        /// errors are ignored, and hkKey is closed afterwards as in ReadDWORDValue.
        /// </summary>
        public void SetDWORDValue(RegistryKey hkKey, string strKeyLocation, string strKeyValue, int nValue)
        {
            if (hkKey == null)
            {
                return;
            }
            RegistryKey hkRegKey = null;
            try
            {
                hkRegKey = hkKey.OpenSubKey(strKeyLocation, true);
                if (hkRegKey == null)
                {
                    return;
                }
                hkRegKey.SetValue(strKeyValue, nValue);

            }
            catch (Exception)
            {
            }
            if (hkRegKey != null)
            {
                hkRegKey.Close();
            }
            hkKey.Close();
            return;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Loads the static filing-toolbar settings. Each value comes from HKCU FilingToolbar when
        /// present there, otherwise from the COM reader with its own default. If the HKCU key
        /// itself is missing nothing is read and earlier values stay.
        /// </summary>
        public static string[] ReadFilingActions(string strActionKey)
        {

            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                RegistryKey levelKey = Registry.CurrentUser;
                if (levelKey != null)
                {
                    RegistryKey emmKey = levelKey.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar");
                    if (emmKey != null)
                    {
                        if (emmKey.GetValue("HidePermission") != null)
                        {
                            m_nHidePermission = (int)emmKey.GetValue("HidePermission");
                        }
                        else
                        {
                            m_nHidePermission = (int)regRead.QueryDWORDValue(@"EMM\FilingToolbar\HidePermission", 0);
                        }

                        if (emmKey.GetValue("InstallHook") != null)
                        {
                            m_nInstallHook = (int)emmKey.GetValue("InstallHook");
                        }
                        else
                        {
                            m_nInstallHook = (int)regRead.QueryDWORDValue(@"EMM\FilingToolbar\InstallHook", 1);
                        }

                        if (emmKey.GetValue("DefaultFilingAction") != null)
                        {
                            m_strFilingAction = (string)emmKey.GetValue("DefaultFilingAction");
                        }
                        else
                        {
                            m_strFilingAction = regRead.QueryStringValue(@"EMM\FilingToolbar\DefaultFilingAction", "");
                        }


                        if (emmKey.GetValue("SearchInterval") != null)
                        {
                            s_nSearchInterval = (int)emmKey.GetValue("SearchInterval");
                        }
                        else
                        {
                            s_nSearchInterval = (int)regRead.QueryDWORDValue(@"EMM\FilingToolbar\SearchInterval", 500);
                        }

                        if (emmKey.GetValue("FileButtonWidth") != null)
                        {
                            m_nFileButtonWidth = (int)emmKey.GetValue("FileButtonWidth");
                        }
                        else
                        {
                            m_nFileButtonWidth = (int)regRead.QueryDWORDValue(@"EMM\FilingToolbar\FileButtonWidth", 0);
                        }

                        emmKey.Close();
                    }

                    // Clamps a negative SearchInterval to 0 whichever source supplied it.
                    if (0 > s_nSearchInterval)
                    {
                        s_nSearchInterval = 0;
                    }

                    levelKey.Close();
                    return null;

                }
            }
            catch (Exception)
            {
            }
            return null;


        }

        /// <summary>
        /// Reads a multi-string under HKCU EMM\FilingToolbar, creating FilingToolbar when missing.
        /// An absent value gives a one-element array holding "", and a missing EMM key gives null.
        /// </summary>
        public static string[] ReadRecentSearches(string recentSearches)
        {
            RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
            RegistryKey hkeyMenus = null;
            string[] RecentSearches = null;
            try
            {
                if (hkeySubMenus == null)
                    return RecentSearches;

                if (hkeySubMenus.OpenSubKey(@"FilingToolbar", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("FilingToolbar");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"FilingToolbar", true);
                }

                if (hkeyMenus.GetValue(recentSearches) == null)
                {
                    RecentSearches = new string[1];
                    RecentSearches[0] = "";
                }
                else
                {
                    RecentSearches = (string[])hkeyMenus.GetValue(recentSearches);
                }
            }
            catch (Exception)
            {
            }
            if (hkeyMenus != null)
            {
                hkeyMenus.Close();
            }
            hkeySubMenus.Close();
            hkeyCurUser.Close();
            return RecentSearches;
        }

        /// <summary>
        /// Pushes strValue onto a most-recent-first multi-string list capped by
        /// getMaxRecentSearches. A first entry is stored as given; later values lose trailing '\'
        /// and '/' and have '/' turned into '\'. Matching ignores case and keeps the stored
        /// spelling. Example: ["x", "Abc"] with "abc/" gives ["Abc", "x"]. A value already first
        /// causes no write.
        /// </summary>
        public static void WriteToMultiString(string strKey, string strValue)
        {
            RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
            RegistryKey hkeyMenus = null;
            string[] strSearch = null;
            string[] strTemp = null;
            try
            {
                if (hkeySubMenus == null || strValue.Length == 0)
                    return;

                if (hkeySubMenus.OpenSubKey(@"FilingToolbar", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("FilingToolbar");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"FilingToolbar", true);
                }

                if (hkeyMenus.GetValue(strKey) == null)
                {
                    strSearch = new string[1];
                    strSearch[0] = strValue;
                    hkeyMenus.SetValue(strKey, strSearch, RegistryValueKind.MultiString);
                }
                else
                {
                    strSearch = (string[])hkeyMenus.GetValue(strKey);
                    int iLength = strSearch.Length;
                    strValue = strValue.TrimEnd('\\');
					strValue = strValue.TrimEnd('/');
                    strValue = strValue.Replace('/', '\\');
                    int iExists = -1;
                    string sLower = strValue.ToLower();
                    for (int i = 0; i < iLength; i++)
                    {
                        if (sLower == strSearch[i].ToLower())
                        {
                            iExists = i;
                            break;
                        }
                    }
                    if (iExists != 0)
                    {
						int iMaxRecent = getMaxRecentSearches();
						// An existing entry keeps the length; a new one grows it by one up to the
						// cap. Example: ["a", "b", "c"] with "d" and cap 10 gives ["d", "a", "b",
						// "c"]; with a full list of 10 the size stays 10 and the oldest entry
						// drops.
						if (iExists != -1 && iLength < iMaxRecent)
                        {
                            strTemp = new string[iLength];
                        }
                        else
                        {
							iLength = iLength >= iMaxRecent ? iMaxRecent : iLength + 1;
                            strTemp = new string[iLength];
                        }
                        if (iExists == -1)
                        {
                            strTemp[0] = strValue;
                            // Reducing iLength makes the copy loop take one fewer old entry,
                            // leaving room for the new value at slot 0.
                            iLength--;
                        }
                        else
                        {
                            strTemp[0] = strSearch[iExists];
                        }
                        int iCount = 1;
                        for (int i = 0; i < iLength; i++)
                        {
                            if (i != iExists)
                            {
                                strTemp[iCount++] = strSearch[i];
                            }
                        }
                        hkeyMenus.SetValue(strKey, strTemp, RegistryValueKind.MultiString);
                    }
                }
            }
            catch (Exception)
            {
            }
            if (hkeyMenus != null)
            {
                hkeyMenus.Close();
            }
            hkeySubMenus.Close();
            hkeyCurUser.Close();
            return;
        }

        /// <summary>
        /// Reads SelectedDatabases from HKCU EMM\FilingToolbar, creating FilingToolbar when
        /// missing; null when the value or EMM is absent.
        /// </summary>
        public static string[] ReadSelectedDatabases()
        {
            string strKey = @"SelectedDatabases";
            RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
            RegistryKey hkeyMenus = null;
            string[] strReturnSel = null;
            try
            {
                if (hkeySubMenus == null)
                    return strReturnSel;

                if (hkeySubMenus.OpenSubKey(@"FilingToolbar", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("FilingToolbar");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"FilingToolbar", true);
                }

                if (hkeyMenus.GetValue(strKey) == null)
                {
                    strReturnSel = null;
                }
                else
                {
                    strReturnSel = (string[])hkeyMenus.GetValue(strKey);
                }
            }
            catch (Exception)
            {
            }
            if (hkeyMenus != null)
            {
                hkeyMenus.Close();
            }
            hkeySubMenus.Close();
            hkeyCurUser.Close();
            return strReturnSel;
        }

        /// <summary>
        /// Reads HKCU FileSite rather than EMM; true only for EnableDocketingSystem exactly 1.
        /// </summary>
        public static bool getEnableDocketingSystem()
        {
            int nEnableDocketingSystem = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\FileSite\");
                    if (emmkey != null)
                    {
                        nEnableDocketingSystem = (emmkey.GetValue("EnableDocketingSystem") == null) ? 0 : (int)emmkey.GetValue("EnableDocketingSystem");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nEnableDocketingSystem = 0;
            }

            if (nEnableDocketingSystem != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Static; true only when MapSubFoldersOnDescription is exactly 1, false on absence or
        /// failure.
        /// </summary>
        public static bool UseFolderDescriptionForSearch
        {
            get
            {
                int nMapSubFolders = 0;
                try
                {
                    RegistryKey registryCurrentUser = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                    if (registryCurrentUser != null)
                    {
                        nMapSubFolders = (int)(registryCurrentUser.GetValue("MapSubFoldersOnDescription", 0));
                        registryCurrentUser.Close();
                    }
                }
                catch
                {
                    nMapSubFolders = 0;
                }
                return (1 == nMapSubFolders) ? true : false;
            }
        }

        public bool getRestoreSendAndFileAction()
        {
            int nEnableLastFilingAction = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        nEnableLastFilingAction = (emmkey.GetValue("RestoreSendAndFileAction") == null) ? 0 : (int)emmkey.GetValue("RestoreSendAndFileAction");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nEnableLastFilingAction = 0;
            }

            if (nEnableLastFilingAction != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Defaults to true when GDIIssue is absent; any stored value other than 1 gives false.
        /// </summary>
        public bool getGDIIssue()
        {
            int iGDIIssue = 1;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\");
                    if (emmkey != null)
                    {
                        iGDIIssue = (emmkey.GetValue("GDIIssue") == null) ? 1 : (int)emmkey.GetValue("GDIIssue");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                iGDIIssue = 1;
            }

            if (iGDIIssue != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads back the DWORD stored by SetLastFilingAction, -1 when absent or unreadable.
        /// </summary>
        public int getLastFilingAction()
        {
            int nLastFilingAction = -1;

            try
            {
                RegistryKey localMachine = Registry.CurrentUser;
                if (localMachine != null)
                {
                    RegistryKey emm = localMachine.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\SendAndFile", false);
                    if (emm != null)
                    {
                        nLastFilingAction = (emm.GetValue("LastFilingAction") == null) ? -1 : (int)emm.GetValue("LastFilingAction");
                        emm.Close();
                    }
                    localMachine.Close();
                }
            }
            catch
            {
                nLastFilingAction = -1;
            }

            return nLastFilingAction;
        }

        /// <summary>
        /// Inverted reading: true when ShowToolbarOnResize is absent, 0 or negative, false when
        /// positive. There is no handler, so a non-DWORD value throws to the caller.
        /// </summary>
        public static bool getMinimizeflicker()
        {
            int nMinimizeflicker = 0;
            RegistryKey lKey = Registry.CurrentUser;
            if (lKey != null)
            {
                RegistryKey emmkey = lKey.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config");
                if (emmkey != null)
                {
                    nMinimizeflicker = (emmkey.GetValue("ShowToolbarOnResize") == null) ? 0 : (int)emmkey.GetValue("ShowToolbarOnResize");
                    emmkey.Close();
                }
                lKey.Close();
            }
            return ((nMinimizeflicker > 0) ? true : false) ? false : true;
        }

        /// <summary>
        /// Saves width, height and scale factor together in Config; GetSendFileDialogSize reads all
        /// three back.
        /// </summary>
        public static void SetSendFileDialogSize(int Width, int Height, int dpi)
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = null;
                    emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        emmkey.SetValue("SendFileDialogWidth", Width);
                        emmkey.SetValue("SendFileDialogHeight", Height);
                        emmkey.SetValue("ScaleFactor", dpi);

                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Config widths; the FilingToolbar variants below use the same value names in a different
        /// key, so the two pairs never affect each other.
        /// </summary>
        public static void SetColumnWidth(int col1width, int col2width)
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = null;
                    emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        emmkey.SetValue("FilingLocationWidth", col1width);
                        emmkey.SetValue("ClientMatterWidth", col2width);

                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites each ref argument only when its value exists, so callers preset their
        /// defaults. A non-DWORD value throws, is swallowed, and leaves the remaining arguments as
        /// passed.
        /// </summary>
        public static void GetSendFileDialogSize(ref int Width, ref int Height, ref int dpi)
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = null;
                    emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        object sfdw = emmkey.GetValue("SendFileDialogWidth");
                        if (sfdw != null)
                        {
                            Width = (int) sfdw;
                        }

                        object sfdh = emmkey.GetValue("SendFileDialogHeight");
                        if (sfdh != null)
                        {
                            Height = (int) sfdh;
                        }

                        object dpi_temp = emmkey.GetValue("ScaleFactor");
                        if (dpi_temp != null)
                        {
                            dpi = (int) dpi_temp;
                        }
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }
        }

        public static void SetFilingToolbarColumnWidth(int col1width, int col2width)
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = null;
                    emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar\", true);
                    if (emmkey != null)
                    {
                        emmkey.SetValue("FilingLocationWidth", col1width);
                        emmkey.SetValue("ClientMatterWidth", col2width);

                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same ref semantics as GetSendFileDialogSize: unset values keep the caller's arguments.
        /// </summary>
        public static void GetColumnWidth(ref int col1width, ref int col2width)
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = null;
                    emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\Config\", true);
                    if (emmkey != null)
                    {
                        if (emmkey.GetValue("FilingLocationWidth") != null)
                        {
                            col1width = (int)emmkey.GetValue("FilingLocationWidth");
                        }

                        if (emmkey.GetValue("ClientMatterWidth") != null)
                        {
                            col2width = (int)emmkey.GetValue("ClientMatterWidth");
                        }

                        emmkey.Close();
                    }

                    hived.Close();
                }
            }
            catch
            {
            }
        }

        public static void GetFilingToolbarColumnWidth(ref int col1width, ref int col2width)
        {
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = null;
                    emmkey = hived.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar\", true);
                    if (emmkey != null)
                    {
                        if (emmkey.GetValue("FilingLocationWidth") != null)
                        {
                            col1width = (int)emmkey.GetValue("FilingLocationWidth");
                        }

                        if (emmkey.GetValue("ClientMatterWidth") != null)
                        {
                            col2width = (int)emmkey.GetValue("ClientMatterWidth");
                        }

                        emmkey.Close();
                    }

                    hived.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores SearchWorkspace as a DWORD in the subkey named by strRegKey under HKCU EMM,
        /// creating that subkey first when needed.
        /// </summary>
        public static void WriteSearchOption(string strRegKey, int nWorkspaceSearch)
        {
            try
            {
                RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
                RegistryKey hkeyMenus = null;
                string strKey = @"SearchWorkspace";

                if (hkeySubMenus == null)
                    return;

                if (hkeySubMenus.OpenSubKey(strRegKey, true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey(strRegKey);
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(strRegKey, true);
                }

                hkeyMenus.SetValue(strKey, nWorkspaceSearch, RegistryValueKind.DWord);

                if (hkeyMenus != null)
                {
                    hkeyMenus.Close();
                }
                hkeySubMenus.Close();
                hkeyCurUser.Close();
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// Reads SearchWorkspace from the strRegKey subkey, 1 when absent; the subkey is created as
        /// a side effect when missing.
        /// </summary>
        public static int ReadSearchOption(string strRegKey)
        {
            int nValue = 1;

            try
            {
                RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
                RegistryKey hkeyMenus = null;
                string strKey = @"SearchWorkspace";

                if (hkeySubMenus == null)
                    return nValue;

                if (hkeySubMenus.OpenSubKey(strRegKey, true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey(strRegKey);
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(strRegKey, true);
                }

                object nTempValue = hkeyMenus.GetValue(strKey);

                if (nTempValue != null)
                {
                    nValue = (int)nTempValue;
                }

                if (hkeyMenus != null)
                {
                    hkeyMenus.Close();
                }
                hkeySubMenus.Close();
                hkeyCurUser.Close();
            }
            catch
            {
            }

            return nValue;
        }

        public static void WriteALLAction(int state)
        {
            try
            {
                RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
                RegistryKey hkeyMenus = null;
                string strKey = @"SelectedAll";

                if (hkeySubMenus == null)
                    return;

                if (hkeySubMenus.OpenSubKey(@"FilingToolbar", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("FilingToolbar");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"FilingToolbar", true);
                }
                hkeyMenus.SetValue(strKey, state, RegistryValueKind.DWord);
                if (hkeyMenus != null)
                {
                    hkeyMenus.Close();
                }
                hkeySubMenus.Close();
                hkeyCurUser.Close();
            }
            catch
            {
            }
            return;
        }

        public static int ReadALLAction()
        {
            int nValue = 0;//value will 1 if value is found.  othersie the default return value will be 0.

            try
            {
                RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
                RegistryKey hkeyMenus = null;
                string strKey = @"SelectedAll";

                if (hkeySubMenus == null)
                {
                    return nValue;
                }

                if (hkeySubMenus.OpenSubKey(@"FilingToolbar", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("FilingToolbar");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"FilingToolbar", true);
                }
                // An absent value makes this cast throw; the catch then leaves nValue at 0.
                nValue = (int)(hkeyMenus.GetValue(strKey));
                if (hkeyMenus != null)
                {
                    hkeyMenus.Close();
                }
                hkeySubMenus.Close();
                hkeyCurUser.Close();
            }
            catch
            {
            }

            return nValue;
        }

        /// <summary>
        /// Copies the list into a multi-string SelectedDatabases under FilingToolbar and, when
        /// strFilingAction is not empty, stores it as the DefaultFilingAction text that
        /// ReadFilingActions loads. A non-string element makes the copy throw, so nothing is
        /// written.
        /// </summary>
        public static void WriteSelectedDatabasesAndFilingActions(ref ArrayList arDBs, string strFilingAction)
        {
            RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
            RegistryKey hkeyMenus = null;
            string strKey = @"SelectedDatabases";
            string strKeyFilingAction = @"DefaultFilingAction";
            string[] strSearch = null;
            int iCounter = 0;
            try
            {
                if (hkeySubMenus == null)
                    return;

                if (hkeySubMenus.OpenSubKey(@"FilingToolbar", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("FilingToolbar");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"FilingToolbar", true);
                }

                strSearch = new string[arDBs.Count];
                foreach (string strDB in arDBs)
                {
                    strSearch[iCounter++] = strDB;
                }

                hkeyMenus.SetValue(strKey, strSearch, RegistryValueKind.MultiString);
                if (strFilingAction.Length > 0)
                {
                    hkeyMenus.SetValue(strKeyFilingAction, strFilingAction, RegistryValueKind.String);
                }

            }
            catch (Exception)
            {
            }
            if (hkeyMenus != null)
            {
                hkeyMenus.Close();
            }
            hkeySubMenus.Close();
            hkeyCurUser.Close();
            return;
        }

        /// <summary>
        /// SendAndFile counterpart of ReadSelectedDatabases, so the send-and-file selection is kept
        /// apart from the filing toolbar's.
        /// </summary>
        public static string[] ReadSelectedSendAndFileDatabases()
        {
            string strKey = @"SelectedDatabases";
            RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
            RegistryKey hkeyMenus = null;
            string[] strReturnSel = null;
            try
            {
                if (hkeySubMenus == null)
                    return strReturnSel;

                if (hkeySubMenus.OpenSubKey(@"SendAndFile", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("SendAndFile");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"SendAndFile", true);
                }

                if (hkeyMenus.GetValue(strKey) == null)
                {
                    strReturnSel = null;
                }
                else
                {
                    strReturnSel = (string[])hkeyMenus.GetValue(strKey);
                }
            }
            catch (Exception)
            {
            }
            if (hkeyMenus != null)
            {
                hkeyMenus.Close();
            }
            hkeySubMenus.Close();
            hkeyCurUser.Close();
            return strReturnSel;
        }

        public static void WriteSelectedSendAndFileDatabases(ref ArrayList arDBs)
        {
            RegistryKey hkeyCurUser = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey hkeySubMenus = hkeyCurUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM", true);
            RegistryKey hkeyMenus = null;
            string strKey = @"SelectedDatabases";
            string[] strSearch = null;
            int iCounter = 0;
            try
            {
                if (hkeySubMenus == null)
                    return;

                if (hkeySubMenus.OpenSubKey(@"SendAndFile", true) == null)
                {
                    hkeyMenus = hkeySubMenus.CreateSubKey("SendAndFile");
                }
                else
                {
                    hkeyMenus = hkeySubMenus.OpenSubKey(@"SendAndFile", true);
                }
                strSearch = new string[arDBs.Count];
                foreach (string strDB in arDBs)
                {
                    strSearch[iCounter++] = strDB;
                }
                hkeyMenus.SetValue(strKey, strSearch, RegistryValueKind.MultiString);
            }
            catch (Exception)
            {
            }
            if (hkeyMenus != null)
            {
                hkeyMenus.Close();
            }
            hkeySubMenus.Close();
            hkeyCurUser.Close();
            return;
        }

        /// <summary>
        /// Returns the value last loaded by ReadFilingActions, "" before any load.
        /// </summary>
        public static string FilingAction()
        {
            return m_strFilingAction;
        }

        /// <summary>
        /// Returns the registered servers whose AutoLogin is exactly "Y"; a missing root key gives
        /// an empty list.
        /// </summary>
        public static List<string> GetServerList()
        {
            List<string> servers = new List<string>();

            RegistryKey cuKey = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey key = cuKey.OpenSubKey(JALDENEX_REGISTERED_SERVERS);
            if (key != null)
            {
                string[] keynames = key.GetSubKeyNames();
                foreach (string name in keynames)
                {
                    RegistryKey subKey = cuKey.OpenSubKey(JALDENEX_REGISTERED_SERVERS + @"\" + name);
                    if (subKey != null)
                    {
                        string isAutoLogin = subKey.GetValue("AutoLogin") == null ? "N" : (string)subKey.GetValue("AutoLogin");
                        if (isAutoLogin == "Y")
                        {
                            servers.Add(name);
                        }
                    }
                    if (subKey != null)
                        subKey.Close();
                }
                key.Close();
            }
            return servers;
        }

        /// <summary>
        /// Lists every registered server with its AutoLogin flag; subkey names are unique, so Add
        /// cannot collide. An error keeps the entries added so far.
        /// </summary>
        public static Dictionary<string, bool> GetServerListEx()
        {
            Dictionary<string, bool> serverList = null;
            try
            {
                serverList = new Dictionary<string, bool>();

                RegistryKey cuKey = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey key = cuKey.OpenSubKey(JALDENEX_REGISTERED_SERVERS);
                if (key != null)
                {
                    string[] keynames = key.GetSubKeyNames();
                    foreach (string name in keynames)
                    {
                        RegistryKey subKey = cuKey.OpenSubKey(JALDENEX_REGISTERED_SERVERS + @"\" + name);
                        bool bAutoLogin = false;
                        if (subKey != null)
                        {
                            string isAutoLogin = subKey.GetValue("AutoLogin") == null ? "N" : (string)subKey.GetValue("AutoLogin");
                            if (isAutoLogin == "Y")
                            {
                                bAutoLogin = true;
                            }
                        }
                        if (subKey != null)
                            subKey.Close();
                        serverList.Add(name, bAutoLogin);
                    }
                    key.Close();
                }
            }
            catch(Exception)
            {
            }

            return serverList;
        }

        /// <summary>
        /// Value named "5300" under DefaultEmailProfile as text, "" when absent or on failure.
        /// </summary>
        public static string GetEmailSecurityTemplate()
        {
            string returnValue = string.Empty;
            try
            {
                RegistryKey cuKey = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey key = cuKey.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile");
                if (key != null)
                {
                    returnValue = key.GetValue("5300") == null ? string.Empty : (string)key.GetValue("5300");
                    key.Close();
                }
                cuKey.Close();
            }
            catch
            {
                returnValue = string.Empty;
            }

            return returnValue;
        }

        /// <summary>
        /// True unless the reader returns text other than exactly "Y", so "y" gives false; errors
        /// give true.
        /// </summary>
        public static bool UseFolderProfileDefaultsForEmails()
        {
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                string strKey = regRead.QueryStringValue("Common\\Options\\UseFolderProfileDefaultsForEmails", "Y");

                if (strKey == "Y")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Same value and default as readEmailSaveFolder, available without an instance; an empty
        /// result is replaced by "E-mails" in finally.
        /// </summary>
        public static string UseEmailSaveFolder()
        {
            string strEmailSaveFolder = "E-mails";
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                if (regRead != null)
                {
                    strEmailSaveFolder = regRead.QueryStringValue("EMM\\Config\\EmailSaveFolder", "E-mails");
                    if (Debug.Log != null)
                    {
                        Debug.Log.Add(LogType.Info, "Registry Value: " + "EmailSaveFolder" + " - " + strEmailSaveFolder, "UseEmailSaveFolder");
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (String.IsNullOrEmpty(strEmailSaveFolder))
                {
                    strEmailSaveFolder = "E-mails";
                }
            }
            return strEmailSaveFolder;
        }

        public static bool UseFolderSecurity()
        {
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                string strKey = regRead.QueryStringValue("Common\\Options\\UseFolderSecurity", "Y");

                if (strKey == "Y")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Builds a security template from the values under SecTemplateDlg\Security
        /// Policy\&lt;templateName&gt;. DEFAULT SECURITY "V" gives view, "X" public, anything else
        /// private. Lists are comma separated with trailing commas removed, e.g. "grpA,grpB," gives
        /// grpA and grpB. Empty values are skipped and value names must match exactly.
        /// </summary>
        internal static LocalSecurityTemplate GetLocalSecurityTemplate(string templateName)
        {
            LocalSecurityTemplate SecurityTemplate = new LocalSecurityTemplate();

            try
            {
                RegistryKey cuKey = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey key = cuKey.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\SecTemplateDlg\Security Policy\" + templateName);
                if (key != null)
                {
                    string[] valueNames = key.GetValueNames();
                    SecurityTemplate.GroupACLs = new Dictionary<string, imAccessRight>();
                    SecurityTemplate.UserACLs = new Dictionary<string, imAccessRight>();
                    for (int k = 0; k < key.GetValueNames().Length; k++)
                    {
                        if (key.GetValue(valueNames[k]).ToString() != "")
                        {
                            string keyName = valueNames[k];
                            switch (keyName)
                            {
                                case "DEFAULT SECURITY":
                                    string sSecurityType = key.GetValue(valueNames[k]).ToString();
                                    if (sSecurityType == "V")
                                    {
                                        SecurityTemplate.Right = imSecurityType.imView;
                                    }
                                    else if (sSecurityType == "X")
                                    {
                                        SecurityTemplate.Right = imSecurityType.imPublic;
                                    }
                                    else
                                    {
                                        SecurityTemplate.Right = imSecurityType.imPrivate;
                                    }
                                    break;

                                case "FULLACCESS GROUP LIST":
                                    string[] aclsGroup = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sGroup in aclsGroup)
                                    {
                                        // A name listed twice, or in two lists, makes Add throw;
                                        // the outer catch then returns the template with the
                                        // entries gathered so far.
                                        SecurityTemplate.GroupACLs.Add(sGroup, imAccessRight.imRightAll);
                                    }

                                    break;

                                case "NOACCESS GROUP LIST":
                                    aclsGroup = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sGroup in aclsGroup)
                                    {
                                        SecurityTemplate.GroupACLs.Add(sGroup, imAccessRight.imRightNone);
                                    }

                                    break;

                                case "READ GROUP LIST":
                                    aclsGroup = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sGroup in aclsGroup)
                                    {
                                        SecurityTemplate.GroupACLs.Add(sGroup, imAccessRight.imRightRead);
                                    }

                                    break;

                                case "WRITE GROUP LIST":
                                    aclsGroup = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sGroup in aclsGroup)
                                    {
                                        SecurityTemplate.GroupACLs.Add(sGroup, imAccessRight.imRightReadWrite);
                                    }

                                    break;

                                case "FULLACCESS USER LIST":
                                    string[] aclsUser = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sUser in aclsUser)
                                    {
                                        SecurityTemplate.UserACLs.Add(sUser, imAccessRight.imRightAll);
                                    }

                                    break;

                                case "NOACCESS USER LIST":
                                    aclsUser = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sUser in aclsUser)
                                    {
                                        SecurityTemplate.UserACLs.Add(sUser, imAccessRight.imRightNone);
                                    }

                                    break;

                                case "READ USER LIST":
                                    aclsUser = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sUser in aclsUser)
                                    {
                                        SecurityTemplate.UserACLs.Add(sUser, imAccessRight.imRightRead);
                                    }

                                    break;

                                case "WRITE USER LIST":
                                    aclsUser = key.GetValue(valueNames[k]).ToString().TrimEnd(',').Split(',');
                                    foreach (string sUser in aclsUser)
                                    {
                                        SecurityTemplate.UserACLs.Add(sUser, imAccessRight.imRightReadWrite);
                                    }

                                    break;
                            }
                            
                        }
                    }
                    key.Close();
                }
            }
            catch
            {
            }
            return SecurityTemplate;
        }

        /// <summary>
        /// True only when the server's TrustedLogin is exactly "Y"; a missing registered-servers
        /// key makes the chained OpenSubKey throw, which the inner catch absorbs.
        /// </summary>
        public static bool IsTrustedLogin(string server)
        {
            try
            {
                RegistryKey useRegisteredServers = null;
                try
                {
                    useRegisteredServers = Registry.CurrentUser.OpenSubKey(JALDENEX_REGISTERED_SERVERS).OpenSubKey(server);
                }
                catch
                {
                }
                if (useRegisteredServers != null)
                {
                    string sKey = (useRegisteredServers.GetValue("TrustedLogin") == null) ? "N" : useRegisteredServers.GetValue("TrustedLogin").ToString();
                    useRegisteredServers.Close();
                    if (sKey == "Y")
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Re-reads only ShowSend and FlagColor from Config; there is no seeding here, so a deleted
        /// FlagColor sets flagColour to null.
        /// </summary>
        public void RefreshValues()
        {
            try
            {
                showSend = config.GetValue("ShowSend") == null ? 0 : (int)config.GetValue("ShowSend");
                flagColour = (string)config.GetValue("FlagColor");
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Info, "ERROR: RegistryHandler.RefreshValues-" + ex.Message + "-" + ex.StackTrace, "RegistryHandler");
            }
        }

        /// <summary>
        /// Returns a DefaultEmailProfile value as text using sCode as the value name; "" when
        /// absent.
        /// </summary>
        public static string GetDefaultEmailProfileValue(string sCode)
        {
            string sReturn = "";
            object oReturn;
            RegistryKey registryCurrentUser = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey registryEmailProfile = registryCurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile");
            if (registryEmailProfile != null)
            {
                oReturn = registryEmailProfile.GetValue(sCode);
                if (oReturn != null)
                {
                    sReturn = oReturn.ToString();
                }
                registryEmailProfile.Close();
            }
            return sReturn;
        }

        #endregion


        #region "Public Properties"

        /// <summary>
        /// FormTop property.
        /// </summary>
        /// <returns>string</returns>
        public string FormTop
        {
            get
            {
                return this.formTop;
            }
            // These setters write through to Cache\Form at once, so formCache must have been
            // opened by RetrieveSettings; otherwise they throw to the caller.
            set
            {
                this.formTop = value;
                formCache.SetValue("FormTop", value);
            }
        }

        /// <summary>
        /// FormLeft property.
        /// </summary>
        /// <returns>string</returns>
        public string FormLeft
        {
            get
            {
                return this.formLeft;
            }
            set
            {
                this.formLeft = value;
                formCache.SetValue("FormLeft", value);
            }
        }

        /// <summary>
        /// RevokeFileSiteOfflineWarning property.
        /// </summary>
        /// <returns>int</returns>
        public int RevokeFileSiteOfflineWarning
        {
            get { return this.revokeFileSiteOfflineWarning; }
            // Written to the Cache key itself, not to Cache\Form like its neighbours.
            set
            {
                this.revokeFileSiteOfflineWarning = value;
                cache.SetValue("RevokeFileSiteOfflineWarning", value);
            }
        }

        /// <summary>
        /// FileMove property.
        /// </summary>
        /// <returns>int</returns>
        public int FileMove
        {
            get { return this.fileMove; }
            set
            {
                this.fileMove = value;
                formCache.SetValue("FileMove", value);
            }
        }

        /// <summary>
        /// EnableCustomization property.
        /// </summary>
        /// <returns>int</returns>
        public int EnableCustomization
        {
            get { return this.enableCustomization; }
            set
            {
                this.enableCustomization = value;
                formCache.SetValue("EnableCustomization", value);
            }
        }

        /// <summary>
        /// CustomizationText property.
        /// </summary>
        /// <returns>string</returns>
        public string CustomizationText
        {
            get { return this.customizationText; }
            set
            {
                this.customizationText = value;
                formCache.SetValue("CustomizationText", value);
            }
        }

        /// <summary>
        /// Show Delete After sending property
        /// </summary>
        public int ShowDeleteAfterSending
        {
            get { return this.m_nShowDeleteAfterSending; }
            set
            {
                this.m_nShowDeleteAfterSending = value;
                formCache.SetValue("ShowDeleteAfterSending", value);
            }
        }

        /// <summary>
        /// SendMove property.
        /// </summary>
        /// <returns>int</returns>
        public int SendMove
        {
            get { return this.sendMove; }
            set
            {
                this.sendMove = value;
                formCache.SetValue("SendMove", value);
            }
        }

        /// <summary>
        /// All property.
        /// </summary>
        /// <returns>int</returns>
        public int All
        {
            get { return this.all; }
            set
            {
                this.all = value;
                formCache.SetValue("All", value);
            }
        }

        /// <summary>
        /// SelectedDatabases property.
        /// </summary>
        /// <returns>string[]</returns>
        public string[] SelectedDatabases
        {
            get { return selectedDatabases; }
            set
            {
                this.selectedDatabases = value;
                formCache.SetValue("SelectedDatabases", value);
            }
        }

        /// <summary>
        /// DefaultOption property.
        /// </summary>
        /// <returns>int</returns>
        public int DefaultOption
        {
            // Example: FormOptions DefaultOption 2 and cached 1 give 2; setting 3 changes only the
            // cached value, so the getter still returns 2 until the FormOptions value is 0 or
            // absent.
            get { return defaultOption > 0 ? defaultOption : cacheDefaultOption; }
            set
            {
                cacheDefaultOption = value;
                formCache.SetValue("DefaultOption", value);
            }
        }

        /// <summary>
        /// CacheIncludeMetaData property.
        /// </summary>
        /// <returns>int</returns>
        public int CacheIncludeMetaData
        {
            get { return cacheIncludeMetaData; }
            set
            {
                cacheIncludeMetaData = value;
                formCache.SetValue("CacheIncludeMetaData", value);
            }
        }

        public bool MultipleServers
        {
            get
            {
                return this.bMultipleServers;
            }
        }

        public bool AllVersions
        {
            get
            {
                return this.bAllVersions;
            }
        }

        public static bool SearchScopeDefault
        {
            get
            {
                return bSearchScopeDefault;
            }
        }
        public bool DoNotFilterOCRCompare
        {
            get
            {
                return bDoNotFilterOCRCompare;
            }
        }

        public int MaxRows
        {
            get
            {
                return nMaxRows;
            }
        }

        public int MaxRowsNonSearch
        {
            get
            {
                return nMaxRowsNonSearch;
            }
        }

        public bool FormsForEMDeskSiteInstalled
        {
            get
            {
                return this.bFormsForEMDeskSiteInstalled;
            }
            // Persists "Y"/"N" in EMM and updates the field only when emailManagement exists, so
            // with no EMM handle the assignment is dropped.
            set
            {
                if (this.emailManagement != null)
                {
                    this.emailManagement.SetValue("FormsInstalled", value ? "Y" : "N");
                    bFormsForEMDeskSiteInstalled = value;
                }
            }
        }

        public bool DatabaseUpgrade
        {
            get
            {
                return this.bDatabaseUpgrade;
            }
            set
            {
                if (this.emailManagement != null)
                {
                    this.emailManagement.SetValue("DatabaseUpgrade", value ? "Y" : "N");
                    bDatabaseUpgrade = value;
                }
            }
        }

        public bool FormsForFileSiteInstalled
        {
            // Reads IconFormInstalled live from HKCU FileSite on each get; true only for DWORD 1.
            get
            {
                bool bRes = false;

                try
                {
                    RegistryKey hkRegistryFileSite = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\FileSite\");
                    if (hkRegistryFileSite != null)
                    {
                        object oValue = hkRegistryFileSite.GetValue("IconFormInstalled");
                        if (oValue != null)
                        {
                            bRes = ((int)oValue == 1) ? true : false;
                        }

                        hkRegistryFileSite.Close();
                    }
                }
                catch
                {
                    bRes = false;
                }

                return bRes;
            }
        }

        public bool ShowFilingStatus
        {
            get
            {
                return this.bShowFilingStatus;
            }
            // The field changes only after the write succeeds; errors are swallowed and keep the
            // old value.
            set
            {
                try
                {
                    if (this.config != null)
                    {
                        this.config.SetValue("ShowFilingStatus", value ? "Y" : "N");
                        bShowFilingStatus = value;
                    }
                }
                catch { }
            }
        }

        public bool CollaborativeModeSwitch
        {
            get
            {
                return this.bCollaborativeModeSwitch;
            }
        }
        /// <summary>
        /// EnableEMS property.
        /// </summary>
        /// <returns>string</returns>
        public string EnableEMS
        {
            get
            {
                return enableEMS;
            }
            // Changes only this object; nothing is written to the registry.
            set
            {
                this.enableEMS = value;
            }
        }

        /// <summary>
        /// UseConversationThread property.
        /// </summary>
        /// <returns>int</returns>
        public int UseConversationThread
        {
            get
            {
                return useConversationThread;
            }
        }

        /// <summary>
        /// SubjectTagRightAlign property.
        /// </summary>
        /// <returns>int</returns>
        public int SubjectTagRightAlign
        {
            get { return this.subjectTagRightAlign; }
        }

        /// <summary>
        /// EnforceDefaultOption property.
        /// </summary>
        /// <returns>int</returns>
        public int EnforceDefaultOption
        {
            get { return this.enforceDefaultOption; }
        }

        /// <summary>
        /// LogCount property.
        /// </summary>
        /// <returns>int</returns>
        public int LogCount
        {
            get { return this.logCount; }
        }

        /// <summary>
        /// DisableThreadSearch property.
        /// </summary>
        /// <returns>bool</returns>
        public bool DisableThreadSearch
        {
            get { return (this.disableThreadSearch); }
        }

        /// <summary>
        /// ClassicMode property.
        /// </summary>
        /// <returns></returns>
        public int ClassicMode
        {
            get { return this.classicMode; }
        }

        /// <summary>
        /// IncludeSubjectLabelOnBrowse property.
        /// </summary>
        /// <returns></returns>
        public int IncludeSubjectLabelOnBrowse
        {
            get { return this.includeSubjectLabelOnBrowse; }
        }

        /// <summary>
        /// ResetToolbars property.
        /// </summary>
        /// <returns>int</returns>
        public int ResetToolbars
        {
            get { return this.resetToolbars; }
        }

        /// <summary>
        /// EnableMove property.
        /// </summary>
        /// <returns>int</returns>
        public int EnableMove
        {
            get { return this.enableMove; }
        }

        /// <summary>
        /// Databases property.
        /// </summary>
        /// <returns>Hashtable</returns>
        public Hashtable Databases
        {
            // Static storage, so every instance reads and replaces the same map.
            get { return RegistryHandler.databases; }
            set { RegistryHandler.databases = value; }
        }

        /// <summary>
        /// Locations property.
        /// </summary>
        /// <returns>ArrayList</returns>
        public ArrayList Locations
        {
            // The same list AddLocation edits, null before RetrieveSettings fills it.
            get { return folderID; }
        }

        /// <summary>
        /// Purge property.
        /// </summary>
        /// <returns>string</returns>
        public string Purge
        {
            get { return purge; }
        }

        /// <summary>
        /// WhereUsed property.
        /// </summary>
        /// <returns>string</returns>
        public string WhereUsed
        {
            get { return whereUsed; }
        }

        /// <summary>
        /// File property.
        /// </summary>
        /// <returns>string</returns>
        public string File
        {
            get { return file; }
        }

        /// <summary>
        /// SendOnly property.
        /// </summary>
        /// <returns>string</returns>
        public string SendOnly
        {
            get { return sendOnly; }
        }

        /// <summary>
        /// SendAndFile property.
        /// </summary>
        /// <returns>string</returns>
        public string SendAndFile
        {
            get { return sendAndFile; }
        }

        #endregion
        #region "Misc Methods"
        public static string OutlookProfile
        {
            // Name of the default messaging profile from the Windows Messaging Subsystem Profiles
            // key, with the literal "Outlook" when absent.
            get
            {
                string curProfile = "Outlook";
                object regResult;
                RegistryKey registryCurrentUser = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey registryOutlookPofile = registryCurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles");
                if (registryOutlookPofile != null)
                {
                    regResult = registryOutlookPofile.GetValue("DefaultProfile");
                    if (regResult != null)
                    {
                        curProfile = regResult.ToString();
                    }
                    registryOutlookPofile.Close();
                }
                return curProfile;
            }
        }

        public static int EMailPrivate
        {
            // Get gives 1 for "Y" or "y" in AlwaysPrivateForEmails and 0 otherwise. The setter
            // writes "Y" for 1 and "N" for anything else; it has no handler, so a missing key
            // throws to the caller.
            get
            {
                int setEMailPrivate = 0;
                RegistryKey registryCurrentUser = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey registryIManExt2Profile = registryCurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile");
                if (registryIManExt2Profile != null)
                {
                    object oRegValue = registryIManExt2Profile.GetValue("AlwaysPrivateForEmails");
                    if (oRegValue != null)
                    {
                        if ((oRegValue.ToString() == "Y") || (oRegValue.ToString() == "y"))
                        {
                            setEMailPrivate = 1;
                        }
                    }
                    registryIManExt2Profile.Close();
                }
                return setEMailPrivate;
            }
            set
            {
                RegistryKey registryCurrentUser = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey registryIManExt2Profile = registryCurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile", true);
                string setEMailPrivate = "N";
                if (System.Convert.ToInt16(value) == 1)
                {
                    setEMailPrivate = "Y";
                }
                registryIManExt2Profile.SetValue("AlwaysPrivateForEmails", setEMailPrivate);
                registryIManExt2Profile.Close();
            }
        }
        #endregion

        /// <summary>
        /// Reads EmailSaveFolder through the COM reader; finally guarantees a non-empty result by
        /// falling back to "E-mails" even after an exception.
        /// </summary>
        private void readEmailSaveFolder()
        {
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                this.emailSaveFolder = regRead.QueryStringValue("EMM\\Config\\EmailSaveFolder", "E-mails");
                if (Debug.Log != null)
                {
                    Debug.Log.Add(LogType.Info, "Registry Value: " + "EmailSaveFolder" + " - " + this.emailSaveFolder, "readEmailSaveFolder");
                }
            }
            catch
            {
            }
            finally
            {
                if (String.IsNullOrEmpty(this.emailSaveFolder))
                {
                    this.emailSaveFolder = "E-mails";
                }
            }
        }

        /// <summary>
        /// Static; reads ClientField and MatterField through the COM reader with the current enum
        /// values as defaults; on failure the previous IDs stay.
        /// </summary>
        private static void ReadClientMatterFields()
        {
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                m_nCustom1 = (imProfileAttributeID)(int)regRead.QueryDWORDValue("EMM\\ClientField", (uint)imProfileAttributeID.imProfileCustom1);   //25
                m_nCustom2 = (imProfileAttributeID)(int)regRead.QueryDWORDValue("EMM\\MatterField", (uint)imProfileAttributeID.imProfileCustom2);   //26
            }
            catch
            {
            }
        }

        /// <summary>
        /// Converts a registry value to bool: integer text compares with 0, other text goes through
        /// bool.TryParse, anything else gives bDefault. Examples: DWORD 1 gives true, "0" false, "
        /// True " true and "yes" the default.
        /// </summary>
        private static bool RegValueToBool(object oValue, bool bDefault)
        {
            if (oValue == null)
            {
                return bDefault;
            }
            string sValue = oValue.ToString().Trim();
            int nValue;
            if (int.TryParse(sValue, out nValue))
            {
                return nValue != 0;
            }
            bool bValue;
            return bool.TryParse(sValue, out bValue) ? bValue : bDefault;
        }

        #region "Public static properties"
        /// <summary>
        /// InstallHook property.
        /// </summary>
        /// <returns>int</returns>
        public static int InstallHook
        {
            get { return m_nInstallHook; }
        }

        /// <summary>
        /// FileButtonWidth property.
        /// </summary>
        /// <returns>int</returns>
        public static int FileButtonWidth
        {
            get { return m_nFileButtonWidth; }
        }
        public static imProfileAttributeID Custom1
        {
            get { return m_nCustom1; }
        }
        public static imProfileAttributeID Custom2
        {
            get { return m_nCustom2; }
        }
        /// <summary>
        /// HidePermission property.
        /// </summary>
        /// <returns>int</returns>
        public static int HidePermission
        {
            get { return RegistryHandler.m_nHidePermission; }
        }

        /// <summary>
        /// SearchInterval property.
        /// </summary>
        /// <returns></returns>
        public static int SearchInterval
        {
            get { return RegistryHandler.s_nSearchInterval; }
        }

        public bool DisableEmailProfileDefault
        {
            get
            {
                return bDisableEmailProfileDefault;
            }
        }

        public bool DisableDocumentProfileDefault
        {
            get
            {
                return bDisableDocumentProfileDefault;
            }
        }

        public bool DisableRegisterUnregisterServer
        {
            get
            {
                return bDisableRegisterUnregisterServer;
            }
        }

        public bool DisableSaveToWorkSite
        {
            get
            {
                return bDisableSaveToWorkSite;
            }
        }

        public int FilerItemsToFetch
        {
            // Example: a stored -5 or 0 gives 0, and 200 gives 200.
            get
            {
                if (0 < m_nFilerItemsToFetch)
                {
                    return m_nFilerItemsToFetch;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// True when HKLM Client\EMM EMMLight is "Y" in any case; GetValue's default "N" covers
        /// absence.
        /// </summary>
        public static bool IsOIM
        {
            get
            {
                bool bRetVal = false;
                try
                {
                    RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Client\EMM");
                    if (regKey != null)
                    {
                        bRetVal = string.Compare("Y", (string)regKey.GetValue("EMMLight", "N"), true) == 0;
                        regKey.Close();
                    }
                }
                catch (Exception)
                {

                }
                return bRetVal;

            }
        }
        #endregion

        /// <summary>
        /// Re-reads ToolbarText through the COM reader on every call and caches it statically; ""
        /// when the read fails.
        /// </summary>
        public static string FilingActionsToolbarText()
        {
            try
            {
                m_strFilingActionsText = "";
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                m_strFilingActionsText = regRead.QueryStringValue(@"EMM\FilingToolbar\ToolbarText", "");
            }
            catch
            {
            }

            return m_strFilingActionsText;
        }
        public static string GetToolbarButtonWidth()
        {
            string sValue = "";
            try
            {
                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                sValue = regRead.QueryStringValue(@"EMM\FilingToolbar\ToolbarButtonWidth", "");
            }
            catch
            {
            }
            return sValue;
        }

        /// <summary>
        /// Convert.ToInt32 takes a DWORD or numeric text; absence or failure keeps 60.
        /// </summary>
        public static int OffsiteRefreshInterval()
        {
            int nValue = 60; //default to 60 mins.
            try
            {
                RegistryKey hkRegCurUser = Microsoft.Win32.Registry.CurrentUser;
                if (null != hkRegCurUser)
                {
                    RegistryKey hkKey = hkRegCurUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                    if (null != hkKey)
                    {
                        object oTemp = hkKey.GetValue("OffsiteRefreshInterval");
                        if (oTemp != null)
                        {
                            nValue = System.Convert.ToInt32(oTemp);
                        }
                        hkKey.Close();
                    }
                    hkRegCurUser.Close();
                }
            }
            catch
            {
            }
            return nValue;
        }

        public int getSaveEmailOnSend()
        {
            int nSaveEMailOnSend = 0;
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmkey != null)
                    {
                        nSaveEMailOnSend = (emmkey.GetValue("SaveEmailOnSend") == null) ? 0 : (int)emmkey.GetValue("SaveEmailOnSend");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nSaveEMailOnSend = 0;
            }

            return nSaveEMailOnSend;
        }

        public int getMaximumSearchResults()
        {
            int nValue = 50;//default is 50
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmkey != null)
                    {
                        nValue = (emmkey.GetValue("MaxSearchResults") == null) ? 50 : (int)emmkey.GetValue("MaxSearchResults");
                        emmkey.Close();
                    }
                    hived.Close();
                }
            }
            catch
            {
                nValue = 50;
            }

            return nValue;
        }

        /// <summary>
        /// Clamps values below 1 up to 1, e.g. 0 gives 1; WriteToMultiString uses this as its list
        /// cap.
        /// </summary>
        public static int getMaxRecentSearches()
        {
            int nValue = 10;//default is 10
            try
            {
                RegistryKey hived = Registry.CurrentUser;
                if (hived != null)
                {
                    RegistryKey emmkey = hived.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config", false);
                    if (emmkey != null)
                    {
                        nValue = (emmkey.GetValue("MaxRecentSearches") == null) ? 10 : (int)emmkey.GetValue("MaxRecentSearches");
                        emmkey.Close();
                    }
					if(nValue < 1)
					{
						nValue = 1;
					}
                    hived.Close();
                }
            }
            catch
            {
                nValue = 10;
            }

            return nValue;
        }

        public static int GetSuggestedLocationsMax()
        {
            int nResult = 3; //default to 3
            try
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                if (null != regKey)
                {
                    object oTemp = regKey.GetValue("MaxSuggestedLocations");
                    if (oTemp != null)
                    {
                        nResult = Convert.ToInt32(oTemp);
                    }
                    regKey.Close();
                }
            }
            catch
            {
            }
            return nResult;
        }

        public static int GetRecentLocationsMax()
        {
            int nResult = 10; //default to 10
            try
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                if (null != regKey)
                {
                    object oTemp = regKey.GetValue("MaxRecentLocations");
                    if (oTemp != null)
                    {
                        nResult = Convert.ToInt32(oTemp);
                    }
                    regKey.Close();
                }
            }
            catch
            {
            }
            return nResult;
        }

        public static int AddDummyToolbar()
        {
            int nResult = 0;    //default to 0
            try
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                if (null != regKey)
                {
                    object oTemp = regKey.GetValue("AddDummyToolbar");
                    if (oTemp != null)
                    {
                        nResult = Convert.ToInt32(oTemp);
                    }
                    regKey.Close();
                }
            }
            catch
            {
            }
            return nResult;
        }

        /// <summary>
        /// Values of 0 or less become 1, but only when the Config key exists; otherwise the default
        /// 3 applies.
        /// </summary>
        public static int GetOptionsLength()
        {
            int nValue = 3; //default is 3
            try
            {
                RegistryKey hkRegCurUser = Microsoft.Win32.Registry.CurrentUser;
                if (null != hkRegCurUser)
                {
                    RegistryKey hkKey = hkRegCurUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                    if (null != hkKey)
                    {
                        object oTemp = hkKey.GetValue("OptionsLength");
                        if (oTemp != null)
                        {
                            nValue = Convert.ToInt32(oTemp);
                        }
                        if (nValue <= 0)
                        {
                            nValue = 1;
                        }
                        hkKey.Close();
                    }
                    hkRegCurUser.Close();
                }
            }
            catch
            {
            }
            return nValue;
        }

        /// <summary>
        /// Returns DisableDefaultSuggestion as read by the constructor; later registry changes are
        /// not seen.
        /// </summary>
        public static int DisableDefaultSuggestion()
        {
            return m_nDisableDefaultSuggestion;
        }

        public static int ShowFullPathOnMouseHover()
        {
            int nResult = 0; //default to 0
            try
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                if (null != regKey)
                {
                    object oTemp = regKey.GetValue("ShowFullPathOnMouseHover");
                    if (oTemp != null)
                    {
                        nResult = Convert.ToInt32(oTemp);
                    }
                    regKey.Close();
                }
            }
            catch
            {
            }
            return nResult;
        }

        /// <summary>
        /// Read once by the constructor; an absent ShowClientMatter gives true.
        /// </summary>
        public bool ShowClientMatter()
        {
            return m_bShowClientMatter;
        }

        public static int MaxRecipientsForSuggestion
        {
            get
            {
                return m_nMaxRecipientsForSuggestion;
            }
        }

        public static bool FollowSuggestionsForAttachments
        {
            get
            {
                return m_bFollowSuggestionsForAttachments;
            }
        }

        public static int DirtyFoldersCountForNotification
        {
            get
            {
                return m_nDirtyFoldersCountForNotification;
            }
        }

        public static int UnSyncedSentItemsInterval
        {
            get
            {
                return m_nUnsyncedSentItemsInterval;
            }
        }

        public static int AutoProfile()
        {
            int nResult = 0;
            try
            {
                RegistryKey hkfileSite = Microsoft.Win32.Registry.CurrentUser;
                if (null != hkfileSite)
                {
                    RegistryKey hkKey = hkfileSite.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\FileSite");
                    if (null != hkKey)
                    {
                        object oTemp = hkKey.GetValue("ProfileEmailImport");
                        if (oTemp != null)
                        {
                            nResult = Convert.ToInt32(oTemp);
                        }
                        hkKey.Close();
                    }
                    hkfileSite.Close();
                }
            }
            catch
            {
            }
            return nResult;
        }

        /// <summary>
        /// Returns the date attribute named by the Custom Fields Map entry for sFieldName, read
        /// through the COM reader. Stored values 21 to 24 map to imDocCustom21 to imDocCustom24;
        /// anything else, including an absent 0 or a failure, gives imDocCustom22. Example: 23
        /// gives imDocCustom23.
        /// </summary>
        public static AttributeID GetCustomizedDateField(string sFieldName)
        {
            RegistryKey hkClientFileSite = null;
            object oTemp = null;
            uint dwValue;
            AttributeID regAttributeID = AttributeID.imDocCustom22;

            try
            {
                hkClientFileSite = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\integration\Options\");
                if (null != hkClientFileSite)
                {
                    oTemp = hkClientFileSite.GetValue("Compare Receive Time");
                    if (oTemp != null)
                    {
                        dwValue = System.Convert.ToUInt32(oTemp);
                    }
                    hkClientFileSite.Close();
                }

                RenreDex.IRegReadWrapper regRead = new RenreDex.ReadRegCustomClass();
                string strKeyUrl = @"integration\Custom Fields Map\" + sFieldName;
                dwValue = regRead.QueryDWORDValue(strKeyUrl, 0);
                if (dwValue >= 21 && dwValue <= 24)
                {
                    switch (dwValue)
                    {
                        case 21:
                            {
                                regAttributeID = AttributeID.imDocCustom21;
                                break;
                            }
                        case 22:
                            {
                                regAttributeID = AttributeID.imDocCustom22;
                                break;
                            }
                        case 23:
                            {
                                regAttributeID = AttributeID.imDocCustom23;
                                break;
                            }
                        case 24:
                            {
                                regAttributeID = AttributeID.imDocCustom24;
                                break;
                            }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (null != hkClientFileSite)
                {
                    hkClientFileSite.Close();
                }
            }

            return regAttributeID;
        }

        /// <summary>
        /// Fixed text, not read from the registry.
        /// </summary>
        public static string TaskPaneTitle
        {
            get { return "weldaVo E-Mail Management"; }
        }
    }
}
