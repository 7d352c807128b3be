/*
 * RegistryHelper reads the application's settings from the Windows registry into a single shared
 * instance and exposes them as properties. It also writes a few warning and duplicate-notification
 * flags back. SingletonRegistryHelper builds the instance on its first call. The private
 * constructor runs LoadStaticValues once, then LoadDynamicValues, then LogValues. Refresh later
 * re-reads only the dynamic group, so static values keep the values read at construction. Values
 * come either from Microsoft.Win32.Registry with a full hive path or from the oRegReadW wrapper
 * with a shorter relative path. Small converters turn missing, blank or odd registry data into
 * fixed defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using BulkLoader.Properties;
using Microsoft.Win32;
using RenreDex;

namespace BulkLoader
{
    /// <summary>
    /// The constructor is private, so code outside the class gets an instance only through
    /// SingletonRegistryHelper. Every caller shares that instance's fields, including the public
    /// setters below.
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// Starts as an empty string and is replaced at the end of LoadStaticValues. If the
        /// constructor fails before that point, the value stays empty.
        /// </summary>
        public string RestrictedMessageClasses { get; private set; } = string.Empty;
        /// <summary>
        /// Loaded once in LoadStaticValues from the EMM Config key under HKEY_CURRENT_USER. The
        /// public setter changes only the in-memory value; nothing in this class writes it back.
        /// </summary>
        public bool CacheDocumentTypes { get; set; }

        /// <summary>
        /// These value names are used both when loading and when saving. A value written by
        /// SaveSettings or SaveAccessDeniedSettings is therefore the same one LoadDynamicValues
        /// reads on the next Refresh.
        /// </summary>
        private const string SHOW_FILING_PROCESS_WARNING = "Show Filing Process Warning";
        private const string SHOW_ACCESS_DENIED_WARNING = "Show Access Denied Warning";

        /// <summary>
        /// Two write paths store this value in different forms: SaveSettings writes a DWORD 1 or 0,
        /// and SetDupNotification writes a string Y or N. ConvertStringToBool accepts both "1" and
        /// "y", so either form reads back correctly.
        /// </summary>
        private const string DISABLE_DUP_MESSAGE = "DisableDupMessage";

        /// <summary>
        /// Registry.GetValue and SetValue need a full name that starts with the hive. Each call
        /// therefore builds one of these hive names, then sep, then a KEY_ path, for example
        /// HKEY_CURRENT_USER\Software\...\FileSite\.
        /// </summary>
        private const string HKEY_LOCAL_MACHINE = @"HKEY_LOCAL_MACHINE";
        private const string HKEY_CURRENT_USER = @"HKEY_CURRENT_USER";
        private const string subkeySoftware = @"SOFTWARE";

        /// <summary>
        /// These paths are relative to a hive. KEY_INTEGRATION_OPTS and KEY_INTEGRATION_OPTIONS
        /// hold the same path, as do KEY_EMAILFILER and KEY_EMAIL_FILER, so either name of a pair
        /// reaches the same key.
        /// </summary>
        private const string KEY_CUSTOM_FIELDS_MAP = @"Software\Jaldenex\WorkSite\8.0\Integration\Custom Fields Map";
        private const string KEY_FILESITE = @"Software\Jaldenex\WorkSite\8.0\FileSite\";
        private const string KEY_OPTIONS = @"Software\Jaldenex\WorkSite\8.0\Common\Options\";
        private const string KEY_INTEGRATION_OPTS = @"Software\Jaldenex\WorkSite\8.0\Integration\Options\";
        private const string KEY_EMAILFILER = @"Software\Jaldenex\WorkSite\8.0\EmailFiler\";
        private const string KEY_TEMP_DIR = @"Software\Jaldenex\WorkSite\8.0\EmailFiler\TempDir\";
        private const string KEY_DEFAULT_EMAIL_PROFILE = @"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile\";
        private const string KEY_PROFILE_EMAIL_IMPORT = @"Software\Jaldenex\WorkSite\8.0\FileSite\ProfileEmailImport\";
        private const string KEY_INTEGRATION_OPTIONS = @"Software\Jaldenex\WorkSite\8.0\Integration\Options\";
        private const string KEY_EMAIL_FILER = @"Software\Jaldenex\WorkSite\8.0\EmailFiler\";
        private const string KEY_MSGCLASS_MAPPING = @"Software\Jaldenex\WorkSite\8.0\FileSite\Message Class Mappings\";
        private const string KEY_INSTALL_ROOT = @"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot\";
        private const string KEY_IMANEXT_PATH = @"Software\Jaldenex\WorkSite\8.0\iManExt\";
        private const string KEY_MAILBOXES_PATH = @"Software\Jaldenex\WorkSite\8.0\FileSite\Mailboxes";
        private const string KEY_EMM_CONFIG = "Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config\\";
        private const string KEY_CUSTOM_CMD_ONLINE = @"Software\Jaldenex\WorkSite\Add-Ins\Commands\Online";
        private const string KEY_CUSTOM_CMD_OFFLINE = @"Software\Jaldenex\WorkSite\Add-Ins\Commands\Offline";
        private const string KEY_ZALNELIO = @"Software\Jaldenex\WorkSite\8.0\ZalneLio\";
        private const string KEY_WIN7_FILESITE = @"Software\Wow6432Node\Jaldenex\WorkSite\8.0\FileSite\";

        /// <summary>
        /// Add-in registration keys under HKEY_LOCAL_MACHINE. CheckIsEMMInstalledAndEnabled tries
        /// them in the order native, Wow6432Node, then the second add-in's native and Wow6432Node
        /// paths, and uses the first one that opens.
        /// </summary>
        private const string EMM_CLASSIC_INSTALL_PATH = @"SOFTWARE\Microsoft\Office\Outlook\Addins\WorkSiteEmailManagement.Connect\";
        private const string EMM_CLASSIC_INSTALL_PATH_SYSWOW64 = @"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Addins\WorkSiteEmailManagement.Connect\";
        private const string EMM_NP_INSTALL_PATH = @"SOFTWARE\Microsoft\Office\Outlook\Addins\weldaVo.Outlook.VstoAddIn.15\";
        private const string EMM_NP_INSTALL_PATH_SYSWOW64 = @"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Addins\weldaVo.Outlook.VstoAddIn.15\";

        private const string DESKSITE_ADVANCED_KEY = @"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options\";

        private const string sep = @"\";

        /// <summary>
        /// Shared logger taken from Debug.SingletonDebug in the constructor. Level 0 is used for
        /// errors and level 4 for value dumps.
        /// </summary>
        private Debug m_log;

        /// <summary>
        /// Holds the one instance once SingletonRegistryHelper has created it; it stays null until
        /// that first call.
        /// </summary>
        private static RegistryHelper m_oRegistryHelper;

        #region Instance Properties
        /// <summary>
        /// Registry reader that takes short paths such as "FileSite\\Threshold" together with a
        /// default. These paths leave out the hive and the leading segments that the KEY_ constants
        /// spell out.
        /// </summary>
        private RenreDex.IRegReadWrapper oRegReadW = new RenreDex.ReadRegCustomClass();

        /// <summary>
        /// Each mapping holds the result of GetFieldMapping, which is the stored or default field
        /// number plus 24.
        /// </summary>
        int mvarToFieldMapping;
        int mvarFromFieldMapping;
        int mvarCCFieldMapping;
        int mvarBCCFieldMapping;
        int mvarSentDateFieldMapping;
        int mvarReceiveDateFieldMapping;

        string mvarWatchFolder;
        int mvarTruncateFieldLength;
        string mvarEXEPath;
        bool mvarUseFolderSecurity;
        bool mvarAlwaysUseClientSideFiling;
        bool mvarAddToFilingHistory;
        bool mvarSetWorkSiteFilingProperties;
        bool mvarShowFilingProcessWarning;
        bool mvarShowAccessDenied;
        string mvarTempDir;
        int mvarAskForAttachmentsDuringImport;

        string mvarAuthorEmailProfileDefault;
        bool mvarAutoprofile;
        bool mvarDefaultAuthorByMailboxOwner;
        string mvarDefaultEmailClass;
        int mvarSpoolingMessageDelay;
        bool mvarHideDupNotification;
        bool mvarAlwaysPrivateForEmails;
        bool mvarDeferDupDeletion;
        int mvarFileAgeThreshold;

        /// <summary>
        /// Cache for GetMessageClassMapping, created in the constructor before any load runs. It
        /// only grows; nothing in this class removes entries from it.
        /// </summary>
        Hashtable oDict;


        bool mvarRemoveMessageonDupDetection;
        bool mvarReUseProfile;
        int mvarRetryTimes;
        int mvarRetryDelay;
        int mvarLogLevel;
        /// <summary>
        /// Starting value 10. LoadStaticValues replaces it with 1 or 10 depending on the add-in
        /// check, and then with the registry value if one exists.
        /// </summary>
        int mvarThreshold = 10;
        string mvarDefaultEmailDocType = "";
        bool mvarUseCustomCmds;
        string mvarCustomImportCmd;
        string mvarCustomOfflineImportCmd;
        string mvarCustomBrowseCmd;
        string mvarCustomOfflineBrowseCmd;
        string mvarFiledStatusTag;
        string mvarQueuedStatusTag;

        private bool mvarCompareReceiveTimeOnDuplicateDetection;
        bool mvarSaveAsUnicode = false;
        /// <summary>
        /// These initializers are the values left in place if the constructor's try block throws
        /// before LoadStaticValues reaches the matching line.
        /// </summary>
        bool m_bAllowFilingQueuedItems = true;
        bool m_bUseEAIFileSaveDlg = true;
        bool mbPermanentlyDeleteOnMove = false;
        bool mbAddSenderNameToDescription = false;
        bool mbSaveAsUsingOOM = false;
        bool mbEnableArchiveMBCheck = false;
        bool mbDisableAdvancedFindWindowChecking = false;
        bool mvarOutOfProcessSSF;
        string mstrFirmID;
        /// <summary>
        /// One Dictionary object is kept for the instance's whole life. FillDelegateData clears and
        /// refills it on every Refresh, and DelegateData hands out this same object, so callers see
        /// its contents change.
        /// </summary>
        Dictionary<string, string> mvarDelegateData = new Dictionary<string, string>();
        int mvarMaxRecipientsForSuggestion = 4;

        /// <summary>
        /// Always between 1 and 20 after LoadStaticValues has finished, because it clamps the
        /// registry value into that range.
        /// </summary>
        public int MaxRecipientsForSuggestion { get { return mvarMaxRecipientsForSuggestion; } }

        public bool OutofProcessSSF
        {
            get
            {
                return mvarOutOfProcessSSF;
            }
        }

        public bool UseEAIFileSaveDlg
        {
            get
            {
                return m_bUseEAIFileSaveDlg;
            }
        }

        public bool AllowFilingQueuedItems
        {
            get
            {
                return m_bAllowFilingQueuedItems;
            }
        }

        public bool PermanentlyDeleteOnMove
        {
            get
            {
                return mbPermanentlyDeleteOnMove;
            }
        }

        public bool CompareReceiveTimeOnDuplicateDetection
        {
            get
            {
                return mvarCompareReceiveTimeOnDuplicateDetection;
            }
        }

        public string CustomOfflineImportCmd
        {
            get
            {
                return mvarCustomOfflineImportCmd;
            }
        }

        public string CustomImportCmd
        {
            get
            {
                return mvarCustomImportCmd;
            }
        }

        public string CustomBrowseCmd
        {
            get
            {
                return mvarCustomBrowseCmd;
            }
        }

        public string CustomOfflineBrowseCmd
        {
            get
            {
                return mvarCustomOfflineBrowseCmd;
            }
        }

        public bool UseCustomCmds
        {
            get
            {
                return mvarUseCustomCmds;
            }
        }

        public int ToFieldMapping
        {
            get
            {
                return mvarToFieldMapping;
            }
        }

        public int FromFieldMapping
        {
            get
            {
                return mvarFromFieldMapping;
            }
        }

        public int CCFieldMapping
        {
            get
            {
                return mvarCCFieldMapping;
            }
        }

        public int BCCFieldMapping
        {
            get
            {
                return mvarBCCFieldMapping;
            }
        }

        public int SentDateFieldMapping
        {
            get
            {
                return mvarSentDateFieldMapping;
            }
        }

        public int ReceiveDateFieldMapping
        {
            get
            {
                return mvarReceiveDateFieldMapping;
            }
        }

        public string WatchFolder
        {
            get
            {
                return mvarWatchFolder;
            }
        }

        public int TruncateFieldLength
        {
            get
            {
                return mvarTruncateFieldLength;
            }
        }

        public int AskForAttachmentsDuringImport
        {
            get
            {
                return mvarAskForAttachmentsDuringImport;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// First tries the EmailFiler EXEPath value. Only if that comes back as an empty string
        /// does it fall back to the path value under Common\InstallRoot. The result is also stored
        /// in mvarEXEPath for the EXEPath property.
        /// </summary>
        private string GetEXEPath()
        {
            mvarEXEPath = oRegReadW.QueryStringValue("EmailFiler\\EXEPath", "");

            if (mvarEXEPath == "")
            {
                mvarEXEPath = oRegReadW.QueryStringValue("Common\\InstallRoot\\path", "");
            }
            return mvarEXEPath;
        }

        public string EXEPath
        {
            get
            {
                return mvarEXEPath;
            }
        }

        public bool UseFolderSecurity
        {
            get
            {
                return mvarUseFolderSecurity;
            }
        }

        /// <summary>
        /// The setter changes only memory. SaveSettings must be called to persist the value, and a
        /// Refresh before that call reloads the stored value over it.
        /// </summary>
        public bool ShowFilingProcessWarning
        {
            get
            {
                return mvarShowFilingProcessWarning;
            }
            set
            {
                mvarShowFilingProcessWarning = value;
            }
        }

        /// <summary>
        /// Like ShowFilingProcessWarning, this is persisted only by SaveAccessDeniedSettings.
        /// ShowAccessDeniedWarning calls that method itself when the user ticks the checkbox.
        /// </summary>
        public bool ShowAccessDenied
        {
            get
            {
                return this.mvarShowAccessDenied;
            }
            set
            {
                this.mvarShowAccessDenied = value;
            }
        }

        public bool AlwaysUseClientSideFiling
        {
            get
            {
                return mvarAlwaysUseClientSideFiling;
            }
        }

        public bool AddToFilingHistory
        {
            get
            {
                return mvarAddToFilingHistory;
            }
        }

        public bool SetWorkSiteFilingProperties
        {
            get
            {
                return mvarSetWorkSiteFilingProperties;
            }
        }

        public string TempDir
        {
            get
            {
                return mvarTempDir;
            }
        }

        public string AuthorEmailProfileDefault
        {
            get
            {
                return mvarAuthorEmailProfileDefault;
            }
        }

        public bool Autoprofile
        {
            get
            {
                return mvarAutoprofile;
            }
        }

        public bool DefaultAuthorByMailboxOwner
        {
            get
            {
                return mvarDefaultAuthorByMailboxOwner;
            }
        }

        public string DefaultEmailClass
        {
            get
            {
                return mvarDefaultEmailClass;
            }
        }

        public int SpoolingMessageDelay
        {
            get
            {
                return mvarSpoolingMessageDelay;
            }
        }

        public int LogLevel
        {
            get
            {
                return mvarLogLevel;
            }
        }

        /// <summary>
        /// Get the Firm ID from the registry
        /// </summary>
        /// <returns></returns>
        public static string FirmID()
        {
            // If the FirmID value is missing, Registry.GetValue returns strFirmIdDefault. If the
            // whole key is missing, GetValue returns null, ToString throws, and the catch leaves
            // the empty string as the result.
            string strAns = "";
            const string strFirmIdKey = "FirmID";
            const string strFirmIdDefault = "IWOV";
            const string strFirmIdSoftwarePath = KEY_EMM_CONFIG;
            try
            {
                strAns = Registry.GetValue(HKEY_CURRENT_USER + sep + strFirmIdSoftwarePath, strFirmIdKey, strFirmIdDefault).ToString();
            }
            catch (Exception)
            {
            }

            return strAns;
        }
        
        /// <summary>
        /// Get the option to use the users classic Outlook sensitivity for saving e-mails
        /// </summary>
        /// <returns></returns>
        public static bool EnforceOutlookSensitivity()
        {
            // A missing value counts as 1, so an existing key with no value gives true, while a
            // missing key gives false. A stored value that is not an int makes the cast throw, and
            // the catch returns false.
            bool bAns = false;
            string strKeyEMMconfig = "SOFTWARE\\Jaldenex\\WorkSite\\8.0\\EMM\\Config";

            try
            {
                RegistryKey hkcuReg = Microsoft.Win32.Registry.CurrentUser;

                if ((hkcuReg != null))
                {
                    RegistryKey ReadEMMConfig = hkcuReg.OpenSubKey(strKeyEMMconfig, true);
                    if ((ReadEMMConfig != null))
                    {
                        object o = ReadEMMConfig.GetValue("Enforce Outlook Sensitivity");
                        int n = (o == null) ? 1 : (int)o;
                        if ((n > 0))
                            bAns = true;
                        ReadEMMConfig.Close();
                    }
                    hkcuReg.Close();
                }
            }
            catch
            {
            }

            return bAns;
        }


        /// <summary>
        /// ConvertToLong maps a missing key (null) or a missing value ("") to 0. A DWORD is
        /// returned as is, and a string value is parsed as an integer.
        /// </summary>
        public static int GetLogLevel()
        {
            object oValue = Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + @"\Software\Jaldenex\WorkSite\8.0\FileSite\", "LogLevel", "");
            return RegistryHelper.ConvertToLong(oValue, 0);
        }

        /// <summary>
        /// Read directly from the FileSite key under HKEY_CURRENT_USER on every call, not cached;
        /// missing data gives 0 by the same rules as GetLogLevel.
        /// </summary>
        public static int UseFileSaveCommand()
        {
            object oValue = Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + @"\Software\Jaldenex\WorkSite\8.0\FileSite\", "UseFileSaveCommand", "");
            return RegistryHelper.ConvertToLong(oValue, 0);
        }

        /// <summary>
        /// The setter changes only memory. SaveSettings writes it to the DisableDupMessage value.
        /// </summary>
        public bool HideDupNotification
        {
            get
            {
                return mvarHideDupNotification;
            }
            set
            {
                mvarHideDupNotification = value;
            }
        }

        public bool AlwaysPrivateForEmails
        {
            get
            {
                return mvarAlwaysPrivateForEmails;
            }
        }

        /// <summary>
        /// mvarDeferDupDeletion is assigned only in LoadStaticValues, and only to false, so this
        /// property always returns false.
        /// </summary>
        public bool DeferDupDetetion
        {
            get
            {
                return mvarDeferDupDeletion;
            }
        }

        public bool RemoveMessageonDupDetection
        {
            get
            {
                return mvarRemoveMessageonDupDetection;
            }
        }

        public bool ReUseProfile
        {
            get
            {
                return mvarReUseProfile;
            }
        }

        public int RetryTimes
        {
            get
            {
                return mvarRetryTimes;
            }
        }

        public int RetryDelay
        {
            get
            {
                return mvarRetryDelay;
            }
        }

        public int FileAgeThreshold
        {
            get
            {
                return mvarFileAgeThreshold;
            }
        }

        public int Threshold
        {
            get
            {
                return mvarThreshold;
            }
        }

        public string DefaultEmailDocType
        {
            get
            {
                return mvarDefaultEmailDocType;
            }
        }

        /// <summary>
        /// Both status tags come from localized resources through Helper.GetResource, not from the
        /// registry.
        /// </summary>
        public string FiledStatusTag
        {
            get
            {
                return mvarFiledStatusTag;
            }
        }

        public string QueuedStatusTag
        {
            get
            {
                return mvarQueuedStatusTag;
            }
        }
        public bool SaveAsUnicode
        {
            get
            {
                return mvarSaveAsUnicode;
            }
        }

        public bool AddSenderNameToDescription
        {
            get
            {
                return mbAddSenderNameToDescription;
            }
        }

        public bool DisableAdvancedFindWindow
        {
            get
            {
                return this.mbDisableAdvancedFindWindowChecking;
            }
        }

        public bool SaveAsUsingOOM
        {
            get
            {
                return mbSaveAsUsingOOM;
            }
        }

        public bool EnableArchiveMBCheck
        {
            get
            {
                return mbEnableArchiveMBCheck;
            }
        }

        /// <summary>
        /// Returns the live dictionary of mailbox entry IDs to author values. It is cleared and
        /// refilled whenever LoadDynamicValues runs.
        /// </summary>
        public Dictionary<string, string> DelegateData
        {
            get
            {
                return mvarDelegateData;
            }
        }

        /// <summary>
        /// Stays false unless CheckIsEMMInstalledAndEnabled finds an add-in key whose LoadBehavior
        /// is 2 or 3.
        /// </summary>
        public bool EMMIsInstalledAndEnabled { get; private set; }

        public string GetCustomImportCmdByMode(bool InOffSiteMode)
        {
            if (InOffSiteMode)
                return this.CustomOfflineImportCmd;
            else
                return this.CustomImportCmd;
        }

        public string GetCustomBrowseCmdByMode(bool InOffSiteMode)
        {
            if (InOffSiteMode)
                return this.CustomOfflineBrowseCmd;
            else
                return this.CustomBrowseCmd;
        }

        /// <summary>
        /// Shows a dialog with only an OK button. The method returns true when the dialog result is
        /// OK. If the user ticks the do-not-show checkbox, the flag is turned off and stored
        /// straight away, whatever the button result.
        /// </summary>
        public bool ShowAccessDeniedWarning(string errMsg, IntPtr lParentWnd)
        {
            bool IsShutDownRequired = false;
            Com.Jaldenex.Worksite.iManExt.MessageDlgClass oClass = new Com.Jaldenex.Worksite.iManExt.MessageDlgClass();
            oClass.Icon = (Com.Jaldenex.Worksite.iManExt.MessageDlgIcon)(-2);
            oClass.Caption = Helper.GetResource(Properties.BulkLoaderLocalizableResources.FILE_TO_WORKSITE);
            oClass.Buttons = Com.Jaldenex.Worksite.iManExt.MessageDlgButton.MessageDlgButtonOK;
            oClass.EnabledButtons = Com.Jaldenex.Worksite.iManExt.MessageDlgButton.MessageDlgButtonOK;
            oClass.DefaultButton = Com.Jaldenex.Worksite.iManExt.MessageDlgButton.MessageDlgButtonOK;
            oClass.Message = errMsg;
            oClass.CheckboxCaption = Helper.GetResource(Properties.BulkLoaderLocalizableResources.DONT_SHOW_WARNING);
            oClass.CheckboxChecked = false;
            Com.Jaldenex.Worksite.iManExt.MessageDlgButton rv =
                oClass.Show(lParentWnd.ToInt32());
            if (rv == Com.Jaldenex.Worksite.iManExt.MessageDlgButton.MessageDlgButtonOK)
            {
                IsShutDownRequired = true;
            }
            if (oClass.CheckboxChecked == true)
            {
                this.ShowAccessDenied = false;
                this.SaveAccessDeniedSettings();
            }
            return IsShutDownRequired;
        }

        public void SaveAccessDeniedSettings()
        {
            // Writes DWORD 1 or 0 under the FileSite key; LoadDynamicValues reads it back with
            // ConvertDWordToBool.
            Microsoft.Win32.Registry.SetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, SHOW_ACCESS_DENIED_WARNING, ConvertBoolToDWORD(this.mvarShowAccessDenied));
        }
        public void SaveSettings()
        {
            // Persists both in-memory flags at once; the duplicate flag goes to the Integration
            // Options key as a DWORD.
            Microsoft.Win32.Registry.SetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, SHOW_FILING_PROCESS_WARNING, ConvertBoolToDWORD(this.mvarShowFilingProcessWarning));
            Microsoft.Win32.Registry.SetValue(HKEY_CURRENT_USER + sep + KEY_INTEGRATION_OPTS, DISABLE_DUP_MESSAGE, ConvertBoolToDWORD(this.mvarHideDupNotification));
        }

        /// <summary>
        /// Non-empty results are added to oDict, so later calls for the same class skip the
        /// registry. An empty or missing mapping is not cached, so it is queried again on every
        /// call and returns "".
        /// </summary>
        public string GetMessageClassMapping(string messageClass)
        {
            if (oDict.Contains(messageClass))
            {
                return (string)oDict[messageClass];
            }

            string rt = oRegReadW.QueryStringValue("FileSite\\Message Class Mappings\\" + messageClass, "");
            if (rt != null && rt.Length > 0)
            {
                oDict.Add(messageClass, rt);
                return rt;
            }
            return "";
        }

        /// <summary>
        /// Re-reads only the dynamic group and then logs everything. Values from LoadStaticValues,
        /// such as field mappings and commands, keep their construction-time values.
        /// </summary>
        public void Refresh()
        {
            m_log.Add(4, "Refresh called", "RegistryHelper");
            LoadDynamicValues();
            LogValues();
        }

        public string QueryDefaultEmailProp(string id)
        {
            string strAns = string.Empty;
            // Registry.GetValue returns null only when the key itself is missing, so this test
            // checks that the key exists. A missing value named by id then yields the "" default.
            if (null != Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_DEFAULT_EMAIL_PROFILE, null, ""))
            {
                strAns = Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_DEFAULT_EMAIL_PROFILE, id, "").ToString();
            }
            return strAns;
        }

        public void SetDupNotification(bool Enabled)
        {
            // The value is stored inverted: passing Enabled = true writes "N" to
            // DisableDupMessage. This updates only the registry; mvarHideDupNotification changes
            // on the next Refresh.
            Microsoft.Win32.Registry.SetValue(HKEY_CURRENT_USER + sep + KEY_INTEGRATION_OPTS, DISABLE_DUP_MESSAGE, ConvertBoolToString(!Enabled));
        }

        #endregion


        #region Public Methods and Properties

        /// <summary>
        /// Creates the instance lazily on the first call, and that call runs every registry load.
        /// Later calls return the same object.
        /// </summary>
        public static RegistryHelper SingletonRegistryHelper()
        {
            if (m_oRegistryHelper == null)
            {
                m_oRegistryHelper = new RegistryHelper();
            }

            return m_oRegistryHelper;
        }

        private RegistryHelper()
        {
            // The logger is taken before the try block, so the catch below can always log.
            m_log = Debug.SingletonDebug();

            try
            {
                // oDict must exist before any load runs. It is created first so that
                // GetMessageClassMapping works even when a later load step throws.
                this.oDict = new System.Collections.Hashtable();
                LoadStaticValues();
                LoadDynamicValues();
                LogValues();
            }
            catch (System.Exception e)
            {
                // Any exception stops loading at that step and is logged at level 0. The instance
                // is still returned, with the remaining fields at their initializer or default
                // values.
                m_log.Add(0, e.ToString(), "RegistryHelper.ctor");
            }
        }
        #endregion

        private void LoadStaticValues()
        {
            this.mvarCustomOfflineImportCmd = oRegReadW.QueryStringValue("ImportDocument", "");

            // Each ReturnValueIfBlank(Registry.GetValue(..., "")) pair gives the fallback in two
            // cases: a missing key returns null, and a missing value returns the "" default.
            this.mvarCustomOfflineImportCmd = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + sep + KEY_CUSTOM_CMD_OFFLINE, "", ""), string.Empty);
            this.mvarCustomImportCmd = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + sep + KEY_CUSTOM_CMD_ONLINE, "ImportDocument", ""), string.Empty);
            this.mvarCustomBrowseCmd = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + sep + KEY_CUSTOM_CMD_ONLINE, "Browse", ""), string.Empty);
            mvarCustomOfflineBrowseCmd = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + sep + KEY_CUSTOM_CMD_OFFLINE, "Browse", ""), string.Empty);
            mvarUseCustomCmds = ConvertDWordToBool(oRegReadW.QueryDWORDValue("EmailFiler\\UseCustomCmds", 1), true);

            // Defaults when the Custom Fields Map has no value: To 14, CC 15, From 13, BCC 16,
            // Send Time 21, Receive Time 22, each plus 24. For example, To gives 38.
            mvarToFieldMapping = GetFieldMapping("To", 14);
            mvarCCFieldMapping = GetFieldMapping("CC", 15);
            mvarFromFieldMapping = GetFieldMapping("From", 13);
            mvarBCCFieldMapping = GetFieldMapping("BCC", 16);
            mvarSentDateFieldMapping = GetFieldMapping("Send Time", 21);
            mvarReceiveDateFieldMapping = GetFieldMapping("Receive Time", 22);
            // When the WatchFolder value is blank, it falls back to the per-user
            // LocalApplicationData folder from GetDefaultWatchFolder.
            mvarWatchFolder = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_EMAIL_FILER, "WatchFolder", ""), GetDefaultWatchFolder());
            mvarTruncateFieldLength = (int)oRegReadW.QueryDWORDValue("FileSite\\Truncating Length", 96);
            mvarAskForAttachmentsDuringImport = RegistryHelper.ConvertToLong(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, "AskForAttachmentsDuringImport", ""), 0);
            
            mvarEXEPath = GetEXEPath();

            mvarUseFolderSecurity = ConvertDWordToBool(oRegReadW.QueryDWORDValue("Common\\Options\\UseFolderSecurity", 1), true);
            mvarAlwaysUseClientSideFiling = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, "AlwaysUseClientSideFiling", ""), false);
            mvarAddToFilingHistory = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\AddToFilingHistory", 0), false);


            mvarSetWorkSiteFilingProperties = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\SetWorkSiteFilingProperties", 0), false);
            mvarTempDir = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_EMAIL_FILER, "TempDir", ""), GetTempDir());
            mvarDefaultAuthorByMailboxOwner = IsDefaultAuthorByMailboxOwner();
            mvarSpoolingMessageDelay = (int)oRegReadW.QueryDWORDValue("EmailFiler\\SpoolingMessageDelay", 5);
            mvarLogLevel = RegistryHelper.GetLogLevel();

            mvarDeferDupDeletion = false;
            mvarRemoveMessageonDupDetection = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\RemoveMessageAfterDupDetection", 1), true);

            mvarRetryTimes = (int)oRegReadW.QueryDWORDValue("EmailFiler\\RetryTimes", 1);
            mvarRetryDelay = (int)oRegReadW.QueryDWORDValue("EmailFiler\\RetryDelay", 3);
            mvarFileAgeThreshold = (int)oRegReadW.QueryDWORDValue("EmailFiler\\FileAgeThreshold", 60);

            // Must run before the Threshold lines, because its result picks the default that the
            // registry read below starts from.
            this.CheckIsEMMInstalledAndEnabled();
            if (EMMIsInstalledAndEnabled)
                mvarThreshold = 1;
            else
                mvarThreshold = 10;

            // A stored FileSite Threshold value always overrides the default. When none is stored,
            // the result is 1 with the add-in enabled and 10 without, given the wrapper's
            // defaulting.
            mvarThreshold = (int)oRegReadW.QueryDWORDValue("FileSite\\Threshold", (uint)mvarThreshold);
            mvarDefaultEmailDocType = oRegReadW.QueryStringValue("EmailFiler\\DefaultEmailDocType", "");
            mvarFiledStatusTag = Helper.GetResource(BulkLoaderLocalizableResources.FilingStatusFiled);
            mvarQueuedStatusTag = Helper.GetResource(BulkLoaderLocalizableResources.FilingStatusQueued);
            mvarCompareReceiveTimeOnDuplicateDetection = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_INTEGRATION_OPTIONS, "Compare Receive Time", ""), false);

            mvarSaveAsUnicode = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\CreateUnicodeMessageFile", 1), true);
            mbPermanentlyDeleteOnMove = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\PermanentlyDeleteOnMove", 0), false);
            m_bAllowFilingQueuedItems = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\AllowFilingQueuedItems", 1), true);

            mbAddSenderNameToDescription = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\AddSenderNameToDescription", 0), false);
            mbSaveAsUsingOOM = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\SaveAsUsingOOM", 1), true);
            mbEnableArchiveMBCheck = ConvertDWordToBool(oRegReadW.QueryDWORDValue("EMM\\Config\\EnableArchiveMBCheck", 0), true);
            m_bUseEAIFileSaveDlg = GetUseFileSaveDlgKey();
            mbDisableAdvancedFindWindowChecking = ConvertDWordToBool(oRegReadW.QueryDWORDValue("FileSite\\DisableAdvancedFindWindow", 0), false);
            // The value is clamped into 1..20 afterwards. For example, 0 becomes 1, 50 becomes 20,
            // and a missing value stays 4.
            mvarMaxRecipientsForSuggestion = RegistryHelper.ConvertToLong(Microsoft.Win32.Registry.GetValue((HKEY_CURRENT_USER + sep + KEY_ZALNELIO), "MaxRecipientsForSuggestion", ""), 4);
            if (mvarMaxRecipientsForSuggestion < 1)
                mvarMaxRecipientsForSuggestion = 1;
            else if (mvarMaxRecipientsForSuggestion > 20)
                mvarMaxRecipientsForSuggestion = 20;

            // Registry.GetValue is given 0 as its default here, so a missing value converts
            // through "0" to false. A missing key gives null and also falls to false.
            CacheDocumentTypes = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue((HKEY_CURRENT_USER + sep + KEY_EMM_CONFIG), "CacheDocumentTypes", 0), false);
            RestrictedMessageClasses = this.oRegReadW.QueryStringValue("Common\\Options\\Restricted Message Classes", string.Empty);
        }

        /// <summary>
        /// Opens the native add-in key first and the Wow6432Node key second. Finding either counts
        /// as installed, and an exception counts as not installed.
        /// </summary>
        private static bool CheckIsFileSiteAddInInstalled()
        {
            bool fFileSiteInstalled = false;
            try
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\Outlook\Addins\imFileSite.Connect\");
                if (regKey == null)
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Addins\imFileSite.Connect\");
                if (regKey != null)
                {
                    fFileSiteInstalled = true;
                }
            }
            catch (Exception)
            {
            }

            return fFileSiteInstalled;
        }

        /// <summary>
        /// Runs in the constructor and again on every Refresh, so everything here tracks registry
        /// changes made while the program runs.
        /// </summary>
        private void LoadDynamicValues()
        {

            mvarShowFilingProcessWarning = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, SHOW_FILING_PROCESS_WARNING, ""), true);
            mvarAuthorEmailProfileDefault = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_DEFAULT_EMAIL_PROFILE, "382", ""), string.Empty);

            bool fFileSiteInstalled = CheckIsFileSiteAddInInstalled();

            mvarAutoprofile = false;
            // The source for Autoprofile depends on whether the add-in is installed: with it, the
            // FileSite key is read; without it, the Advanced Options key is read. Both use false
            // when the data is missing.
            if (fFileSiteInstalled)
            {
                mvarAutoprofile = Convert.ToBoolean(ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, "ProfileEmailImport", ""), false));
            }
            else
            {
                mvarAutoprofile = Convert.ToBoolean(ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + DESKSITE_ADVANCED_KEY, "ProfileEmailImport", ""), false));
            }
            mvarDefaultEmailClass = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_DEFAULT_EMAIL_PROFILE, "384", ""), string.Empty);
            // These use ConvertStringToBool, which accepts a Y/N string or 1/0. Any non-null value
            // other than y or 1 gives false, and the default applies only when the key is missing.
            mvarHideDupNotification = ConvertStringToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_INTEGRATION_OPTS, DISABLE_DUP_MESSAGE, ""), false);
            mvarAlwaysPrivateForEmails = ConvertStringToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_DEFAULT_EMAIL_PROFILE, "AlwaysPrivateForEmails", ""), false);
            mvarReUseProfile = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, "ImportProfileReuse", ""), false);
            mvarOutOfProcessSSF = ConvertStringToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, "SubmitSSFRequestsOOP", ""), false);
            mvarShowAccessDenied = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + sep + KEY_FILESITE, RegistryHelper.SHOW_ACCESS_DENIED_WARNING, ""), true);
            FillDelegateData();
        }

        /// <summary>
        /// Any exception while reading or converting the value counts as false.
        /// </summary>
        private bool IsDefaultAuthorByMailboxOwner()
        {
            try
            {
                object w291What;
                w291What = oRegReadW.QueryStringValue("FileSite\\SetDefaultAuthorByMailboxOwner", "");

                if (w291What == null || w291What.ToString() == "")
                {
                    w291What = oRegReadW.QueryStringValue("FileSite\\SetDefaultAuthorByMailboxOwner", "");
                }
                return ConvertDWordToBool(w291What, false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Clears first so that repeated Refresh calls do not add duplicate keys. Each subkey of
        /// Mailboxes supplies one MailboxEntryID to WorkSiteAuthor pair.
        /// </summary>
        private void FillDelegateData()
        {
            try
            {
                if (mvarDelegateData.Count != 0)
                {
                    mvarDelegateData.Clear();
                }

                RegistryKey oRegKey = Registry.CurrentUser.OpenSubKey(KEY_MAILBOXES_PATH);
                if (oRegKey != null)
                {
                    string[] MailboxesArray = oRegKey.GetSubKeyNames();
                    foreach (string Mailbox in MailboxesArray)
                    {
                        // A missing value makes ToString throw, and a repeated MailboxEntryID
                        // makes Add throw. Either way the catch logs the error and stops the loop,
                        // and the pairs added so far stay in the dictionary.
                        using (RegistryKey m_RegKey = oRegKey.OpenSubKey(Mailbox))
                        {
                            string MailboxEntryID = m_RegKey.GetValue("MailboxEntryID").ToString();
                            string WorkSiteAuthor = m_RegKey.GetValue("WorkSiteAuthor").ToString();
                            mvarDelegateData.Add(MailboxEntryID, WorkSiteAuthor);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_log.Add(0, e.Message, "cmdBulkLoader.FillDelegateData");
            }
        }

        #region Private Utilities
        /// <summary>
        /// Logs at level 4 in "name:value" form, for example "Threshold:10".
        /// </summary>
        private void LogValue(Object sValue, string sValueName)
        {
            m_log.Add(4, sValueName + ":" + sValue.ToString(), "RegistryHelper");
        }

        private void LogValues()
        {
            LogValue(this.AddToFilingHistory, "AddToFilingHistory");
            LogValue(this.AlwaysPrivateForEmails, "AlwaysPrivateForEmails");
            LogValue(this.AlwaysUseClientSideFiling, "AlwaysUseClientSideFiling");
            LogValue(this.AuthorEmailProfileDefault, "AuthorEmailProfileDefault");
            LogValue(this.Autoprofile, "Autoprofile");
            LogValue(this.BCCFieldMapping, "BCCFieldMapping");
            LogValue(this.CCFieldMapping, "CCFieldMapping");
            LogValue(this.CustomBrowseCmd, "CustomBrowseCmd");
            LogValue(this.CustomImportCmd, "CustomImportCmd");
            LogValue(this.CustomOfflineBrowseCmd, "CustomOfflineBrowseCmd");
            LogValue(this.CustomOfflineImportCmd, "CustomOfflineImportCmd");
            LogValue(this.DefaultAuthorByMailboxOwner, "DefaultAuthorByMailboxOwner");
            LogValue(this.DefaultEmailClass, "DefaultEmailClass");
            LogValue(this.DefaultEmailDocType, "DefaultEmailDocType");
            LogValue(this.EXEPath, "EXEPath");
            LogValue(this.FileAgeThreshold, "FileAgeTheshold");
            LogValue(this.FiledStatusTag, "FiledStatusTag");
            LogValue(this.FromFieldMapping, "FromFieldMapping");
            LogValue(this.HideDupNotification, "HideDupNotification");
            LogValue(this.EMMIsInstalledAndEnabled, "EMMIsInstalledAndEnabled");
            LogValue(this.LogLevel, "LogLevel");
            LogValue(this.QueuedStatusTag, "QueuedStatusTag");
            LogValue(this.ReceiveDateFieldMapping, "ReceiveDateFieldMapping");
            LogValue(this.RemoveMessageonDupDetection, "RemoveMessageonDupDetection");
            LogValue(this.ReUseProfile, "ReUseProfile");
            LogValue(this.SentDateFieldMapping, "SentDateFieldMapping");
            LogValue(this.SetWorkSiteFilingProperties, "SetWorkSiteFilingProperties");
            LogValue(this.ShowFilingProcessWarning, "ShowFilingProcessWarning");
            LogValue(this.SpoolingMessageDelay, "SpoolingMessageDelay");
            LogValue(this.TempDir, "TempDir");
            LogValue(this.Threshold, "Threshold");
            LogValue(this.ToFieldMapping, "ToFieldMapping");
            LogValue(this.TruncateFieldLength, "TruncateFieldLength");
            LogValue(this.UseCustomCmds, "UseCustomCmds");
            LogValue(this.UseFolderSecurity, "UseFolderSecurity");
            LogValue(this.WatchFolder, "WatchFolder");
        }

        /// <summary>
        /// Appends a trailing backslash when one is missing, for example C:\Temp becomes C:\Temp\.
        /// A path that already ends in a backslash is returned unchanged, and null or empty gives
        /// "".
        /// </summary>
        private string QualifyPath(string p)
        {
            string rt = "";
            if (p != null && p != "")
            {
                if (p[p.Length - 1] == '\\')
                {
                    rt = p;
                }
                else
                {
                    rt = p + "\\";
                }
            }
            return rt;
        }

        private string GetTempDir()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Jaldenex\FileSite\Temp\";
        }

        /// <summary>
        /// Returns the default for null or for any value whose text is empty. Otherwise it returns
        /// the value's text, so a DWORD 5 becomes "5".
        /// </summary>
        private string ReturnValueIfBlank(Object sValue, string sDefaultValue)
        {
            if (sValue != null)
            {
                if (sValue.ToString() == "")
                {
                    return sDefaultValue;
                }
                else
                {
                    return sValue.ToString();
                }
            }

            return sDefaultValue.ToString();

        }

        private string GetDefaultWatchFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Jaldenex\FileSite\FileToWS\";
        }

        /// <summary>
        /// A DWORD comes back from the registry as Int32 and is returned as is. An empty string
        /// gives the default. Other data is parsed, so the string "7" gives 7.
        /// </summary>
        private static int ConvertToLong(Object sValue, int lDefault)
        {
            if (sValue != null)
            {
                if (sValue.GetType().Name == "Int32")
                {
                    return (int)sValue;
                }
                else if ((string)sValue == "")
                {
                    return lDefault;
                }
                else
                {
                    return int.Parse(sValue.ToString());
                }
            }
            else
            {
                return lDefault;
            }
        }

        /// <summary>
        /// Compares the value's text: "1" gives true, and "0" or "2" gives false. Anything else,
        /// such as "5" or "yes", gives bDefault, and null gives bDefault too.
        /// </summary>
        private bool ConvertDWordToBool(Object sValue, bool bDefault)
        {

            if (sValue != null)
            {
                if (sValue.ToString() == "1")
                {
                    return true;
                }
                else if (sValue.ToString() == "0" || sValue.ToString() == "2")
                {
                    return false;
                }
                else
                {
                    return bDefault;
                }
            }
            return bDefault;
        }

        private int ConvertBoolToDWORD(bool bValue)
        {
            if (bValue)
                return 1;

            return 0;
        }

        private bool ConvertStringToBool(Object sValue, bool bDefault)
        {
            if (sValue != null)
            {
                if ((sValue.ToString().ToLower() == "y") || (sValue.ToString() == "1"))
                {
                    return true;
                }
                else if ((sValue.ToString().ToLower() == "n"))
                {
                    return false;
                }
                else if ((sValue.ToString() == "0"))
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            return bDefault;
        }

        /// <summary>
        /// Adds 24 in both branches. A stored value of 5 gives 29, and a stored 0 or a missing
        /// value gives lDefault + 24. A stored value that reads as 0 or less as an int also takes
        /// the default branch.
        /// </summary>
        private int GetFieldMapping(string sKeyName, int lDefault)
        {
            int w167HourOffset = 24;
            int iFieldMapping = lDefault + w167HourOffset;
            int w167Value = (int)oRegReadW.QueryDWORDValue("Integration\\Custom Fields Map\\" + sKeyName, 0);

            if (w167Value > 0)
            {
                iFieldMapping = w167Value + w167HourOffset;
            }

            return iFieldMapping;
        }

        /// <summary>
        ///  Check if a string contains a numeric value
        /// </summary>
        /// <param name="val"></param>
        /// <param name="NumberStyle"></param>
        /// <returns></returns>
        private bool isNumeric(string val, NumberStyles NumberStyle)
        {
            // Parses with CurrentCulture, so which decimal and group separators count as numeric
            // depends on the user's locale.
            double result;
            return Double.TryParse(val, NumberStyle,
             CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// Check if the EMM is installed and enabled.
        /// </summary>
        private void CheckIsEMMInstalledAndEnabled()
        {
            // Once a key is found, the remaining paths are not tried, even if that key has no
            // LoadBehavior value. Any exception leaves EMMIsInstalledAndEnabled unchanged.
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(EMM_CLASSIC_INSTALL_PATH);
                if (registryKey == null)
                    registryKey = Registry.LocalMachine.OpenSubKey(EMM_CLASSIC_INSTALL_PATH_SYSWOW64);
                if (registryKey == null)
                    registryKey = Registry.LocalMachine.OpenSubKey(EMM_NP_INSTALL_PATH);
                if (registryKey == null)
                    registryKey = Registry.LocalMachine.OpenSubKey(EMM_NP_INSTALL_PATH_SYSWOW64);
                if (registryKey != null)
                {
                    object value = registryKey.GetValue("LoadBehavior");
                    if (value != null)
                    {
                        int loadBehavior = Convert.ToInt32(value);
                        EMMIsInstalledAndEnabled = (2 == loadBehavior || 3 == loadBehavior);
                    }
                }
            }
            catch { }
        }

        private string ConvertBoolToString(bool bValue)
        {
            if (bValue)
                return "Y";
            else
                return "N";
        }

        #endregion
        private bool GetUseFileSaveDlgKey()
        {
            // Reads the flag through the IRegReadSpecialized view of the same wrapper object. The
            // cast throws if the wrapper lacks that interface, and the constructor's catch then
            // ends loading.
            return ((IRegReadSpecialized)oRegReadW).EnhancedApplicationIntegrationSave;
        }

        /// <summary>
        /// Creates a registry value that signals other instances of BulkLoader (or maybe other applications) that a suggestion cache
        /// refresh is required.
        /// </summary>
        public static void SetRefreshSuggestionFlag()
        {
            // CreateSubKey opens the key if it exists and creates it otherwise. The flag is
            // written as DWORD 1 for other readers to notice.
            RegistryKey appRoot = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\BulkLoader\");
            if (appRoot != null)
            {
                appRoot.SetValue("RefreshSuggestions", 1, RegistryValueKind.DWord);
            }
        }
    }
}
