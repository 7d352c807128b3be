/*
 * Loads a singleton's email-filing settings from the Windows registry and hands them out as
 * properties, and also looks up message class mappings and install paths. GetInstance builds the
 * one instance on first use. The private constructor sets a few defaults, then calls
 * LoadValuesFromRegistry, which fills every setting in a fixed order through the property setters.
 * Values come from two sources: direct Microsoft.Win32.Registry reads on full hive-qualified key
 * paths, and the COM reader held in oRegReadW, queried by relative names. The private Convert
 * helpers turn raw registry objects into bools and ints with caller-supplied defaults.
 * SaveSettings writes only two flags back.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace EmailFiler
{
    /// <summary>
    /// This singleton class handles all operation with the client registry 
    /// </summary>
    public class RegistryManager
    {
        #region MemberVariables

        /// <summary>
        /// The single shared instance; it stays null until the first GetInstance call, and after
        /// that every caller gets this same object and its loaded settings.
        /// </summary>
        private static RegistryManager m_RegistryManager;
        #endregion MemberVariables

        #region CommonKeys

        /// <summary>
        /// Joins hive names to key paths and is appended as a trailing separator to folder paths.
        /// Registry.GetValue and SetValue need a full name such as a hive name, this separator,
        /// then the subkey path.
        /// </summary>
        private const string SEPARATOR = "\\";
        /// <summary>
        /// Hive names are kept as strings because the static Registry.GetValue and SetValue calls
        /// take the hive as the first part of the key name rather than as a RegistryKey.
        /// </summary>
        private const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";
        private const string HKEY_CURRENT_USER = "HKEY_CURRENT_USER";
        /// <summary>
        /// Subkey paths relative to a hive. Most end with a backslash, so callers can append a
        /// value or subkey name. INTEGRATION_OPTIONS and the two custom command keys have no
        /// trailing separator.
        /// </summary>
        private const string FILESITE_KEY = @"Software\Jaldenex\WorkSite\8.0\FileSite\";
        private const string EMAIL_FILER = @"Software\Jaldenex\WorkSite\8.0\EmailFiler\";
        private const string EMM_KEY = @"Software\Jaldenex\WorkSite\8.0\EMM\";
        private const string IWOV_EFS = @"Software\Jaldenex\WorkSite\8.0\ZalneLio\";
        private const string INTEGRATION_OPTIONS = @"Software\Jaldenex\WorkSite\8.0\Integration\Options";
        private const string INSTALL_ROOT = @"Software\Jaldenex\WorkSite\Client\Common\InstallRoot\";
        private const string CUSTOM_CMD_ONLINE = @"Software\Jaldenex\WorkSite\Add-Ins\Commands\Online";
        private const string CUSTOM_CMD_OFFLINE = @"Software\Jaldenex\WorkSite\Add-Ins\Commands\Offline";
        private const string MSGCLASS_MAPPING = @"Software\Jaldenex\WorkSite\8.0\FileSite\Message Class Mappings\";
        private const string KEY_IMANEXT_PATH = @"Software\Jaldenex\WorkSite\8.0\iManExt\";
        private const string KEY_DEFAULT_EMAIL_PROFILE = @"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile\";
        /// <summary>
        /// Value names written by SaveSettings and read back during loading, so the two sides stay
        /// in step.
        /// </summary>
        private const string DISABLE_DUP_MESSAGE = "DisableDupMessage";
        private const string SHOW_FILING_PROCESS_WARNING = "Show Filing Process Warning";
        private const string DESKSITE_ADVANCED_KEY = @"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options\";

        #endregion Constants

        #region MemberVariables
        /// <summary>
        /// Both folder paths are normalised to end with a separator by their property setters.
        /// </summary>
        private string m_strWatchFolder = string.Empty;
        private string m_strDefaultEmailDocType = string.Empty;

        /// <summary>
        /// Hold field numbers computed by GetFieldMapping. Each is either 0, meaning no mapping, or
        /// a stored or default number plus 24.
        /// </summary>
        private int m_nToFieldMapping;
        private int m_nFromFieldMapping;
        private int m_nCCFieldMapping;
        private int m_nBCCFieldMapping;
        private int m_nSentDateFieldMapping;
        private int m_nReceiveDateFieldMapping;

        private string m_strCustomImportCmd = string.Empty;
        private string m_strCustomOfflineImportCmd = string.Empty;
        private string m_strFilingStatusTag = string.Empty;
        /// <summary>
        /// Numeric settings read as DWORDs during loading. The zeros here last only until
        /// LoadValuesFromRegistry replaces them, or for good if loading stops on an exception
        /// before reaching them.
        /// </summary>
        private int m_nTruncateFieldLength = 0;
        private int m_nFileAgeThreshold = 0;
        private int m_nRetryTimes = 0;
        private int m_nRetryDelay = 0;
        private int m_nClientField;
        private int m_nMatterField;

        private string m_strTempDir = string.Empty;
        private string m_strAuthorEmailProfileDefault = string.Empty;
        private string m_strDefaultEmailClass = string.Empty;
        /// <summary>
        /// Receives the message of any exception caught in this class. Each catch overwrites it, so
        /// it holds only the most recent failure.
        /// </summary>
        private string m_strErrorMsg = string.Empty;
        private string m_strEXEPath = string.Empty;

        private bool m_bUseFolderSecurity = false;
        private bool m_bAutoprofile = false;
        private bool m_bHideDupNotification = false;
        private bool m_bDeferDupDeletion = false;
        private bool m_bRemoveMessageonDupDetection = false;
        private bool m_bReUseProfile = false;
        private bool m_bMinimizeByDefault = false;
        private bool m_bHideProgressBarForm = false;
        private bool m_bNoUI = false;
        private bool m_bDebugMode = false;
        private bool m_bSetDefaultAuthorByMailboxOwner = false;
        private bool m_bUseCustomCmds = false;
        private bool m_bAddToFilingHistory = false;
        private bool m_bSetWorkSiteFilingProperties = false;
        private bool m_bCompareReceiveTimeForDuplicateDetection = false;
        private bool m_bSaveAsUnicode = false;
        private bool m_bPermanentlyDeleteOnMove = false;
        private bool m_bShowFilingProcessWarning = false;
        private bool m_bAddSenderNameToDescription = false;
        /// <summary>
        /// COM reader created from a class id when the instance is built. Field initialisers run
        /// before the constructor body, so it exists by the time LoadValuesFromRegistry queries it
        /// with relative names such as EmailFiler\RetryTimes and a default.
        /// </summary>
        private RenreDex.IRegReadWrapper oRegReadW = (RenreDex.ReadRegCustom)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("D3536CE8-A303-4CDF-A997-96BA4F4F2286")));


        #endregion MemberVariables

        #region Constructors

        private LogManager m_LogManager;

        /// <summary>
        /// Cache for GetMessageClassMapping, keyed by message class name. Hashtable compares string
        /// keys case-sensitively by default, so differently cased class names are cached
        /// separately.
        /// </summary>
        private Hashtable m_htMessages;
        /// <summary>
        /// MaxRecipientsForSuggestion is set to 4 before loading, so that value stands unless the
        /// optional registry value overrides it. LoadValuesFromRegistry must run last, because it
        /// relies on the cache, the log manager and the reader field already existing.
        /// </summary>
        private RegistryManager()
        {
            m_htMessages = new Hashtable();
            m_LogManager = LogManager.GetInstance();
            MaxRecipientsForSuggestion = 4;
            LoadValuesFromRegistry();
        }
        /// <summary>
        /// Creates the instance lazily on the first call, and every later call returns it. Settings
        /// are therefore read from the registry once, at that first call, and registry changes made
        /// afterwards are not seen.
        /// </summary>
        public static RegistryManager GetInstance()
        {
            if (m_RegistryManager == null)
            {
                m_RegistryManager = new RegistryManager();
            }
            return m_RegistryManager;
        }

        #endregion Constructors

        #region MemberProperties

        public bool AddSenderNameToDescription
        {
            get { return m_bAddSenderNameToDescription; }
            set { m_bAddSenderNameToDescription = value; }
        }

        public bool PermanentlyDeleteOnMove
        {
            get { return m_bPermanentlyDeleteOnMove; }
            set { m_bPermanentlyDeleteOnMove = value; }
        }

        public bool SaveAsUnicode
        {
            get { return m_bSaveAsUnicode; }
            set { m_bSaveAsUnicode = value; }
        }

        public string DefaultEmailDocType
        {
            get { return m_strDefaultEmailDocType; }
            set { m_strDefaultEmailDocType = value; }
        }


        public bool CompareReceiveTimeForDuplicateDetection
        {
            get { return m_bCompareReceiveTimeForDuplicateDetection; }
            set { m_bCompareReceiveTimeForDuplicateDetection = value; }
        }

        public bool SetWorkSiteFilingProperties
        {
            get { return m_bSetWorkSiteFilingProperties; }
            set { m_bSetWorkSiteFilingProperties = value; }
        }

        public bool AddToFilingHistory
        {
            get { return m_bAddToFilingHistory; }
            set { m_bAddToFilingHistory = value; }
        }

        public bool UseCustomCmds
        {
            get { return m_bUseCustomCmds; }
            set { m_bUseCustomCmds = value; }
        }

        public string CustomOfflineImportCmd
        {
            get { return m_strCustomOfflineImportCmd; }
            set { m_strCustomOfflineImportCmd = value; }
        }

        public string CustomImportCmd
        {
            get { return m_strCustomImportCmd; }
            set { m_strCustomImportCmd = value; }
        }

        public bool SetDefaultAuthorByMailboxOwner
        {
            get { return m_bSetDefaultAuthorByMailboxOwner; }
            set { m_bSetDefaultAuthorByMailboxOwner = value; }
        }

        public int MatterField
        {
            get { return m_nMatterField; }
            set { m_nMatterField = value; }
        }

        public int ClientField
        {
            get { return m_nClientField; }
            set { m_nClientField = value; }
        }

        public bool DebugMode
        {
            get { return m_bDebugMode; }
            set { m_bDebugMode = value; }
        }

        public bool NoUI
        {
            get { return m_bNoUI; }
            set { m_bNoUI = value; }
        }

        public bool HideProgressBarForm
        {
            // True when either this flag or NoUI is set. The setter stores only the own flag, so
            // the result follows NoUI even if NoUI is assigned later.
            get { return (m_bHideProgressBarForm || NoUI); }
            set { m_bHideProgressBarForm = value; }
        }

        public bool HideDupNotification
        {
            // Combines the stored flag with NoUI, as HideProgressBarForm does. SaveSettings writes
            // the raw field, not this combined value, so NoUI never gets persisted as the
            // duplicate-message setting.
            get { return (m_bHideDupNotification || NoUI); }
            set { m_bHideDupNotification = value; }
        }

        public bool ShowFilingProcessWarning
        {
            get { return (m_bShowFilingProcessWarning); }
            set { m_bShowFilingProcessWarning = value; }
        }

        public string FilingStatusTag
        {
            get { return m_strFilingStatusTag; }
            set { m_strFilingStatusTag = value; }
        }

        public bool MinimizeByDefault
        {
            get { return m_bMinimizeByDefault; }
            set { m_bMinimizeByDefault = value; }
        }

        public int RetryDelay
        {
            get { return m_nRetryDelay; }
            set { m_nRetryDelay = value; }
        }

        public int RetryTimes
        {
            get { return m_nRetryTimes; }
            set { m_nRetryTimes = value; }
        }

        public bool ReUseProfile
        {
            get { return m_bReUseProfile; }
            set { m_bReUseProfile = value; }
        }

        public bool RemoveMessageonDupDetection
        {
            get { return m_bRemoveMessageonDupDetection; }
            set { m_bRemoveMessageonDupDetection = value; }
        }

        public int FileAgeThreshold
        {
            get { return m_nFileAgeThreshold; }
            set { m_nFileAgeThreshold = value; }
        }

        public bool DeferDupDeletion
        {
            get { return m_bDeferDupDeletion; }
            set { m_bDeferDupDeletion = value; }
        }

        public string DefaultEmailClass
        {
            get { return m_strDefaultEmailClass; }
            set { m_strDefaultEmailClass = value; }
        }

        public bool Autoprofile
        {
            get { return m_bAutoprofile; }
            set { m_bAutoprofile = value; }
        }

        public string AuthorEmailProfileDefault
        {
            get { return m_strAuthorEmailProfileDefault; }
            set { m_strAuthorEmailProfileDefault = value; }
        }

        /// <summary>
        /// Returns the temporary folder path of FileSite
        /// </summary>
        public string TempDir
        {
            get { return m_strTempDir; }
            set { m_strTempDir = value; }
        }

        /// <summary>
        /// Determines whether to use the folder security of the DeskSite folder where the email is saved,
        /// or use the default security settings of the context.
        /// </summary>
        public bool UseFolderSecurity
        {
            get { return m_bUseFolderSecurity; }
            set { m_bUseFolderSecurity = value; }
        }

        /// <summary>
        /// Returns the EXE directory of EmailFiler
        /// </summary>
        public string EXEPath
        {
            get { return m_strEXEPath; }
            set
            {
                m_strEXEPath = value;
                // Appends a backslash when the value does not already end with one. For example,
                // C:\App becomes C:\App\, and C:\App\ is kept unchanged.
                if (StringHelper.Right(m_strEXEPath, 1) != SEPARATOR)
                {
                    m_strEXEPath = m_strEXEPath + SEPARATOR;
                }
            }
        }

        public int TruncateFieldLength
        {
            get { return m_nTruncateFieldLength; }
            set { m_nTruncateFieldLength = value; }
        }

        /// <summary>
        /// Returns the watch folder of FileSite
        /// </summary>
        public string WatchFolder
        {
            get { return m_strWatchFolder; }
            set
            {
                m_strWatchFolder = value;
                // Same trailing-separator rule as EXEPath, so callers can append file names
                // directly to the watch folder.
                if (StringHelper.Right(m_strWatchFolder, 1) != SEPARATOR)
                {
                    m_strWatchFolder = m_strWatchFolder + SEPARATOR;
                }
            }
        }

        public int ReceiveDateFieldMapping
        {
            get { return m_nReceiveDateFieldMapping; }
            set { m_nReceiveDateFieldMapping = value; }
        }

        public int SentDateFieldMapping
        {
            get { return m_nSentDateFieldMapping; }
            set { m_nSentDateFieldMapping = value; }
        }

        public int BCCFieldMapping
        {
            get { return m_nBCCFieldMapping; }
            set { m_nBCCFieldMapping = value; }
        }

        public int CCFieldMapping
        {
            get { return m_nCCFieldMapping; }
            set { m_nCCFieldMapping = value; }
        }

        public int FromFieldMapping
        {
            get { return m_nFromFieldMapping; }
            set { m_nFromFieldMapping = value; }
        }

        public int ToFieldMapping
        {
            get { return m_nToFieldMapping; }
            set { m_nToFieldMapping = value; }
        }

        #endregion MemberProperties

        #region Methods
        /// <summary>
        /// This method returns the install path of client
        /// </summary>
        /// <returns></returns>
        /// 
        public string GetInstallPath()
        {
            // The result is empty unless the reader returns a non-empty path.
            string path = @"";

            // A fresh local reader is created on each call, and it hides the oRegReadW field of
            // the same name within this method.
            RenreDex.IRegReadWrapper oRegReadW = (RenreDex.ReadRegCustom)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("D3536CE8-A303-4CDF-A997-96BA4F4F2286")));


            if (oRegReadW != null)
            {
                string strKeyName = @"Common\InstallRoot\path";
                // Queries the relative name Common\InstallRoot\path with an empty default.
                path = oRegReadW.QueryStringValue(strKeyName, "");
                if (path != @"")
                {
                    // The iOutlook subfolder is appended only when a path was found. For example,
                    // C:\Prog\ becomes C:\Prog\iOutlook\, while an empty result stays empty rather
                    // than turning into a bare iOutlook\.
                    path = path + @"iOutlook\";
                }

            }
            return path;
        }

        /// <summary>
        /// Returns the same install root query as GetInstallPath, but without the iOutlook suffix.
        /// </summary>
        public string GetInstallPath2()
        {
            string path = @"";
            RenreDex.IRegReadWrapper oRegReadW = (RenreDex.ReadRegCustom)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("D3536CE8-A303-4CDF-A997-96BA4F4F2286")));


            if (oRegReadW != null)
            {
                string strKeyName = @"Common\InstallRoot\path";
                path = oRegReadW.QueryStringValue(strKeyName, "");

            }
            return path;
        }

        /// <summary>
        /// Maps a message class to another class name through values under the HKLM message class
        /// mapping key, and returns an empty string when no mapping is found or the read throws.
        /// </summary>
        public string GetMessageClassMapping(string strMessageClass)
        {
            string strMappedMsgClass = string.Empty;

            try
            {
                //WM-10490 : Getting message class mapping from registry is time consuming, therefore storing whatever values get read in a hashtable
                //so that next time message class mapping is required, it can be read from hashtable rather than reading the registry again
                if (m_htMessages.Contains(strMessageClass))
                {
                    // A cache hit returns at once without touching the registry.
                    return m_htMessages[strMessageClass].ToString();
                }

                // The value named after the message class is read, with an empty-string default.
                strMappedMsgClass = Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + SEPARATOR + MSGCLASS_MAPPING,
                    strMessageClass, "").ToString();
                // Only non-empty mappings are cached. A class with no mapping is looked up in the
                // registry again on every call.
                if (strMappedMsgClass != null && strMappedMsgClass.Length > 0)
                {
                    // Cannot hit a duplicate key, because the Contains check above returned early
                    // for any class already cached.
                    m_htMessages.Add(strMessageClass, strMappedMsgClass);
                    return strMappedMsgClass;
                }
                else
                    return string.Empty;
            }
            catch (Exception Ex)
            {
                m_strErrorMsg = Ex.Message;
                return string.Empty;
            }

        }

        /// <summary>
        /// Save changes of ShowFilingProcessWarning and
        /// HideDupNotification to registry
        /// </summary>
        public void SaveSettings()
        {
            // Writes both flags as DWORD 1 or 0 under HKCU. Registry.SetValue creates a missing
            // key, and if either write throws, only the error message is recorded.
            try
            {
                // The same value name is read back into ShowFilingProcessWarning nowhere in this
                // loader, while DISABLE_DUP_MESSAGE below is read back into HideDupNotification.
                Microsoft.Win32.Registry.SetValue(HKEY_CURRENT_USER + SEPARATOR + FILESITE_KEY,
                    SHOW_FILING_PROCESS_WARNING,
                    ConvertBoolToDWORD(m_bShowFilingProcessWarning)); //WM-3157
                Microsoft.Win32.Registry.SetValue(HKEY_CURRENT_USER + SEPARATOR + INTEGRATION_OPTIONS,
                    DISABLE_DUP_MESSAGE,
                    ConvertBoolToDWORD(m_bHideDupNotification)); //WM-2106
            }
            catch (Exception Ex)
            {
                m_strErrorMsg = Ex.Message;
            }
        }
        /// <summary>
        /// Given the object, if it is empty return the default value
        /// </summary>
        /// <param name="objValue"></param>
        /// <param name="strDefaultValue"></param>
        /// <returns></returns>
        public string ReturnValueIfBlank(object objValue, string strDefaultValue)
        {
            // Null, or a value whose text is empty, yields the default. Any other value yields its
            // ToString text, so a DWORD 5 comes back as "5".
            if (objValue != null)
            {
                if (objValue.ToString() == "")
                {
                    return strDefaultValue;
                }
                else
                {
                    return objValue.ToString();
                }
            }
            else
            {
                return strDefaultValue.ToString();
            }
        }

        /// <summary>
        /// Reports whether an add-in registration key exists under HKLM, checking the native path
        /// first and then the Wow6432Node path. Any exception is swallowed and the result is false.
        /// </summary>
        private static bool CheckIsFileSiteAddInInstalled()
        {
            bool isFileSiteAddInInstalled = false;

            try
            {
                // The key is only opened to test that it exists. No values are read from it.
                RegistryKey prodIdKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\Outlook\Addins\imFileSite.Connect\");

                // The 32-bit registration path under Wow6432Node is tried only when the native
                // path is absent.
                if (prodIdKey == null) // check to see if this is Wow6432Node machine
                    prodIdKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Addins\imFileSite.Connect\");

                if (prodIdKey != null)
                {
                    isFileSiteAddInInstalled = true;
                }
            }
            catch (Exception ex)
            {
                ;
            }

            return isFileSiteAddInInstalled;
        }


        #endregion Methods

        #region Utilities

        /// <summary>
        /// Fills every setting in sequence inside one try block. An exception at any step stops the
        /// rest, so later properties keep their field initial values, and only the message is kept
        /// in m_strErrorMsg.
        /// </summary>
        private void LoadValuesFromRegistry()
        {
            try
            {
                //FieldMapping for FROM field is 13
                FromFieldMapping = GetFieldMapping("From", 13);
                //FieldMapping for TO field is 14
                ToFieldMapping = GetFieldMapping("To", 14);
                //FieldMapping for CC field is 15
                CCFieldMapping = GetFieldMapping("CC", 15);
                //FieldMapping for BCC field is 16
                BCCFieldMapping = GetFieldMapping("BCC", 16);
                //FieldMapping for Sent Date & Time
                SentDateFieldMapping = GetFieldMapping("Send Time", 21);
                //FieldMapping for Receive Date & Time
                ReceiveDateFieldMapping = GetFieldMapping("Receive Time", 22);
                // The stored folder is used unless it is missing or empty, in which case the
                // default under local application data is used. Either way the WatchFolder setter
                // adds a trailing separator.
                WatchFolder = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR + EMAIL_FILER, "WatchFolder", ""), GetDefaultWatchFolder());
                TempDir = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR + EMAIL_FILER, "TempDir", ""), GetDefaultTempFolder());

                // The reader's string result goes through ConvertStringToBool, so "y", "Y" or "1"
                // mean true, "n", "N" or "0" mean false, and anything else falls back to false.
                DeferDupDeletion = ConvertStringToBool(oRegReadW.QueryStringValue(@"EmailFiler\DeferDupDeletion", ""), false);
                // The DWORD results are cast to int, and the defaults apply when the reader
                // supplies them: 60, 1 retry and 3 for the delay.
                FileAgeThreshold = (int)oRegReadW.QueryDWORDValue(@"EmailFiler\FileAgeThreshold", 60);
                RetryTimes = (int)oRegReadW.QueryDWORDValue(@"EmailFiler\RetryTimes", 1);
                RetryDelay = (int)oRegReadW.QueryDWORDValue(@"EmailFiler\RetryDelay", 3);
                // String results pass through ConvertDWordToBool, so only "1" is true and "0" or
                // "2" is false. Any other text, such as "yes", gives the default.
                MinimizeByDefault = ConvertDWordToBool(oRegReadW.QueryStringValue(@"EmailFiler\MinimizeByDefault", ""), false);
                HideProgressBarForm = ConvertDWordToBool(oRegReadW.QueryStringValue(@"EmailFiler\HideProgressDlg", ""), false);
                NoUI = ConvertDWordToBool(oRegReadW.QueryStringValue(@"EmailFiler\NoUI", ""), false);
                DebugMode = ConvertDWordToBool(oRegReadW.QueryStringValue(@"EmailFiler\DebugMode", ""), false);
                // Unlike its neighbours, UseCustomCmds defaults to true, so a missing or
                // unrecognised value enables custom commands.
                UseCustomCmds = ConvertDWordToBool(oRegReadW.QueryStringValue(@"EmailFiler\UseCustomCmds", ""), true);

                // An empty reader result leaves the document type as an empty string.
                DefaultEmailDocType = ReturnValueIfBlank(oRegReadW.QueryStringValue(@"EmailFiler\DefaultEmailDocType", ""), string.Empty);
                EXEPath = GetEXEPath();

                // The add-in check decides which HKCU key supplies ProfileEmailImport: the first
                // key when the add-in is registered, otherwise the advanced options key.
                bool isFileSiteAddInInstalled = CheckIsFileSiteAddInInstalled();

                // Reset before the branch. Both branches default to false when the value is
                // missing or not 1, 0 or 2.
                Autoprofile = false;
                if (isFileSiteAddInInstalled == true)
                {
                    Autoprofile = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR + FILESITE_KEY,
                "ProfileEmailImport", ""), false);
                }
                else
                {
                    Autoprofile = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR + DESKSITE_ADVANCED_KEY,
                "ProfileEmailImport", ""), false);
                }

                // The DWORD defaults to 96 when it is absent.
                TruncateFieldLength = (int)oRegReadW.QueryDWORDValue(@"FileSite\Truncating Length", 96);

                // DWORD results are boxed so that ConvertDWordToBool can compare their text. For
                // example, a default of 1 gives "1", which is true, while a stored 0 gives false.
                SaveAsUnicode = ConvertDWordToBool((object)oRegReadW.QueryDWORDValue(@"FileSite\CreateUnicodeMessageFile", 1), true);

                PermanentlyDeleteOnMove = ConvertDWordToBool((object)oRegReadW.QueryDWORDValue(@"FileSite\PermanentlyDeleteOnMove",0), false);
                AddSenderNameToDescription = ConvertDWordToBool((object)oRegReadW.QueryDWORDValue(@"FileSite\AddSenderNameToDescription",0), false);

                // Defaults to on. The hex literal is simply 1.
                RemoveMessageonDupDetection = ConvertDWordToBool((object)oRegReadW.QueryDWORDValue(@"FileSite\RemoveMessageAfterDupDetection", 0x00000001), true);
                // WM-7229
                SetDefaultAuthorByMailboxOwner = ConvertDWordToBool((object)oRegReadW.QueryDWORDValue(@"FileSite\SetDefaultAuthorByMailboxOwner", 0), false);
                // WM-5130: Add to Filing History
                AddToFilingHistory = ConvertDWordToBool((object)oRegReadW.QueryDWORDValue(@"FileSite\AddtoFilingHistory",0), false);

                //WM-4095
                if (ConvertDWordToBool((object)oRegReadW.QueryDWORDValue(@"FileSite\UseBulkEmailFileCmdAlways", 1), true))
                {
                    // Provided to force this value to on for diagnostic purposes
                    m_bReUseProfile = true;
                }

                // Then override this setting with the ImportProfileReuse value, if found
                object objAENew = null;
                // ImportProfileReuse is read with a null default, so null means the value is
                // absent and the ReUseProfile flag set just above stays as it is.
                try
                {
                    objAENew = Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR + FILESITE_KEY,
                        "ImportProfileReuse", null);
                }
                catch (Exception exAENew)
                {
                    objAENew = null;
                }
                // When the value is present, it replaces the earlier UseBulkEmailFileCmdAlways
                // result. Convert.ToBoolean maps a DWORD 0 to false and any other number to true,
                // and accepts the strings "True" and "False". A string such as "1" throws, and the
                // earlier flag is then kept.
                if (objAENew != null)
                {
                    try
                    {
                        // This writes the field directly rather than the ReUseProfile property,
                        // which has the same effect because that setter has no extra logic.
                        bool bAE = Convert.ToBoolean(objAENew);
                        m_bReUseProfile = bAE;
                    }
                    catch (Exception ex)
                    { }
                }

                // The value is read through the reader and treated like the other FileSite DWORD
                // flags, defaulting to false.
                bool nOption = ConvertDWordToBool((object)(oRegReadW.QueryDWORDValue(@"FileSite\SetWorkSiteFilingProperties", 0)), false);
                SetWorkSiteFilingProperties = nOption;

                // The status tag comes from the application's resources, not the registry.
                FilingStatusTag = global::EmailFiler.Properties.Resources.Filed;
                // Value names 382 and 384 under the default email profile key supply the author
                // profile default and the email class. Both are empty when absent.
                AuthorEmailProfileDefault = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(
                    HKEY_CURRENT_USER + SEPARATOR + KEY_DEFAULT_EMAIL_PROFILE,
                    "382", ""), string.Empty);
                DefaultEmailClass = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(
                    HKEY_CURRENT_USER + SEPARATOR + KEY_DEFAULT_EMAIL_PROFILE,
                    "384", ""), string.Empty);

                // Folder security defaults to on when the value is missing or unrecognised.
                UseFolderSecurity = ConvertStringToBool(oRegReadW.QueryStringValue(@"Common\\Options\\UseFolderSecurity", ""), true);

                //To reset the child dialogs that have held the setting in memory
                HideDupNotification = ConvertStringToBool(Microsoft.Win32.Registry.GetValue(
                HKEY_CURRENT_USER + SEPARATOR + INTEGRATION_OPTIONS + SEPARATOR,
                    DISABLE_DUP_MESSAGE, ""), false);
                // The hex defaults are 25 and 26, applied when the reader supplies them.
                ClientField = (int)oRegReadW.QueryDWORDValue(@"EMM\ClientField", 0x00000019);
                MatterField = (int)oRegReadW.QueryDWORDValue(@"EMM\MatterField", 0x0000001A);
                // FirmID defaults to "IWOV" through the reader default.
                FirmID = oRegReadW.QueryStringValue(@"EMM\FirmID", "IWOV");

                // Custom import commands come from the HKLM online and offline command keys, and
                // each is empty when not set.
                CustomImportCmd = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(
                    HKEY_LOCAL_MACHINE + SEPARATOR + CUSTOM_CMD_ONLINE,
                "ImportDocument", ""), string.Empty);
                CustomOfflineImportCmd = ReturnValueIfBlank(Microsoft.Win32.Registry.GetValue(
                    HKEY_LOCAL_MACHINE + SEPARATOR + CUSTOM_CMD_OFFLINE,
                "ImportDocument", ""), string.Empty);
                // Uses the DWORD converter, so only "1" enables receive-time comparison for
                // duplicate detection.
                CompareReceiveTimeForDuplicateDetection = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(
                    HKEY_CURRENT_USER + SEPARATOR + INTEGRATION_OPTIONS,
                "Compare Receive Time", ""), false);

                // STNDP-175 - Enforce sensitivity setting from DeskSite
                mvarAlwaysPrivateForEmails = ConvertStringToBool(Microsoft.Win32.Registry.GetValue(
                    HKEY_CURRENT_USER + SEPARATOR + KEY_DEFAULT_EMAIL_PROFILE,
                    "AlwaysPrivateForEmails", ""), false); // DeskSite registry setting
                // Written straight to the backing field, since EnforceOutlookSensitivity has no
                // setter. A missing key gives null, which leads to false.
                mvarEnforceOutlookSensitivity = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(
                    HKEY_CURRENT_USER + @"\SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config",
                    "Enforce Outlook Sensitivity", ""), false); // DeskSite registry setting

                // DOCUP-17557
                AskForAttachmentsDuringImport = ConvertDWordToBool(Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR + FILESITE_KEY,
                "AskForAttachmentsDuringImport", ""), false);


                // Opened as a RegistryKey rather than through Registry.GetValue, so a missing key
                // gives null and is skipped. The constructor default of 4 then remains.
                RegistryKey emmConfig = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config");
                if (emmConfig != null)
                {
                    object maxRecipientsForSuggestion = emmConfig.GetValue("MaxRecipientsForSuggestion");
                    if (maxRecipientsForSuggestion != null)
                    {
                        // The unboxing cast succeeds only for a DWORD value. A string value throws
                        // InvalidCastException, which the outer catch records, and the default of
                        // 4 remains.
                        this.MaxRecipientsForSuggestion = (int)maxRecipientsForSuggestion;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Only the message is kept. Callers are not told that loading stopped early.
                m_strErrorMsg = Ex.Message;
            }
        }

        /// <summary>
        /// Returns the named value from the default email profile key as text, or an empty string
        /// when the key does not exist.
        /// </summary>
        public string QueryDefaultEmailProp(string id)
        {
            string property = string.Empty;

            // Reading the unnamed default value with an empty-string fallback returns null only
            // when the key itself is absent, so this acts as an existence test before the real
            // read.
            if (Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR + KEY_IMANEXT_PATH + @"\" + "DefaultEmailProfile", null, "") != null)
            {
                property = Microsoft.Win32.Registry.GetValue(HKEY_CURRENT_USER + SEPARATOR +
                    KEY_DEFAULT_EMAIL_PROFILE, id, "").ToString();
            }
            return property;
        }


        #region Utilities

        #region Methods that convert and check data types
        /// <summary>
        /// Turns a stored custom field number into a mapped field by adding 24. For "From" with
        /// default 13: a missing value gives 37, a stored 5 gives 29, a stored -1 keeps 37, and a
        /// stored 0 returns 0.
        /// </summary>
        private int GetFieldMapping(string strKeyName, int nDefaultValue)
        {
            // The same offset is applied to both the default and stored numbers, so callers always
            // receive the shifted form, except in the 0 case.
            int nIncrement = 24;
            int nMappedField = nDefaultValue + nIncrement;  // Default value
            try
            {
                // Registry.GetValue returns the -1 default when the key exists but the value does
                // not, and null when the key itself is missing. Both lead to the default mapping.
                object objMappnigs = Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + SEPARATOR +
                    @"SOFTWARE\Jaldenex\WorkSite\8.0\Integration\Custom Fields Map\",
                    strKeyName, -1);

                if (objMappnigs != null)
                {
                    // Text that is not an integer under the current culture, such as "abc" or
                    // "1.5", is ignored and the default is kept.
                    if (IsNumeric(objMappnigs.ToString(), NumberStyles.Integer))
                    {
                        int nMapping = int.Parse(objMappnigs.ToString());
                        // Zero is returned unshifted as a distinct "no mapping" result, and -1
                        // falls through to the default.
                        if (nMapping == 0)
                            return 0; //v10.4 0 = no mapping, use subject, v10.5 -1 = legacy autoimport
                        else if (nMapping != -1) // -1 is for legacy autoimport
                            nMappedField = nMapping + nIncrement;
                    }
                }
                // The shifted default is also returned from the catch, so a registry failure still
                // yields a usable field number.
                return nMappedField;
            }
            catch (Exception ex)
            {
                m_strErrorMsg = ex.Message;
                return nMappedField;
            }
        }

        #endregion Methods that convert and check data types

        #region Utilities

        /// <summary>
        /// Prefers an explicit EXEPath value under HKLM. Otherwise it builds one from the install
        /// root path plus iOutlook\, and returns an empty string if either read throws.
        /// </summary>
        private string GetEXEPath()
        {
            string strPath = string.Empty;
            try
            {
                // The null default makes this a presence test: null means the value or key is
                // missing.
                if (Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + SEPARATOR + EMAIL_FILER, "EXEPath", null) != null)
                {
                    strPath = QualifyPath(Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + SEPARATOR + EMAIL_FILER, "EXEPath", "").ToString());
                }
                else
                {
                    // When the install root path is empty, QualifyPath returns "", so the result
                    // is just "iOutlook\".
                    strPath = QualifyPath(Microsoft.Win32.Registry.GetValue(HKEY_LOCAL_MACHINE + SEPARATOR + INSTALL_ROOT, "path", "").ToString()) + @"iOutlook" + SEPARATOR;

                }

                return strPath;
            }
            catch (Exception ex)
            {
                m_strErrorMsg = ex.Message;
                return string.Empty;
            }
        }
        /// <summary>
        /// Builds a fixed subfolder chain under the per-user local application data folder, always
        /// ending in a separator.
        /// </summary>
        private string GetDefaultWatchFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + SEPARATOR +
                "Jaldenex" + SEPARATOR + "FileSite" + SEPARATOR + "FileToWS" + SEPARATOR;
        }

        private string GetDefaultTempFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + SEPARATOR +
                "Jaldenex" + SEPARATOR + "FileSite" + SEPARATOR + "Temp" + SEPARATOR;
        }

        /// <summary>
        /// Ensures a non-empty path ends in one backslash. For example, "C:\x" becomes "C:\x\",
        /// while null or "" gives "".
        /// </summary>
        private string QualifyPath(string strPath)
        {
            string strReturnPath = "";
            if (strPath != null && strPath != "")
            {
                if (strPath[strPath.Length - 1] == '\\')
                {
                    strReturnPath = strPath;
                }
                else
                {
                    strReturnPath = strPath + '\\';
                }
            }
            return strReturnPath;
        }

        /// <summary>
        /// Returns a DWORD as-is and parses other text with int.Parse, which throws on non-numeric
        /// text such as "abc". Null or empty text gives the default.
        /// </summary>
        private int ConvertToLong(object objValue, int nDefault)
        {
            if (objValue != null)
            {
                //if the value stored a DWORD this will return int
                //otherwise we need to convert it
                if (objValue.GetType().Name == "Int32")
                {
                    // Values stored as DWORD arrive boxed as Int32, so they are unboxed without
                    // parsing.
                    return (int)objValue;
                }
                else if (objValue.ToString() != "")
                {
                    return int.Parse(objValue.ToString());
                }
                else
                    return nDefault;
            }
            else
                return nDefault;
        }

        /// <summary>
        /// Interprets registry flags by their text. "1" is true, "0" and "2" are false, and null or
        /// any other text, including "true", gives bDefault. For example, a boxed DWORD 2 gives
        /// false.
        /// </summary>
        private bool ConvertDWordToBool(object objValue, bool bDefault)
        {
            if (objValue != null)
            {
                if (objValue.ToString() == "1")
                {
                    return true;
                }
                else if (objValue.ToString() == "0" || objValue.ToString() == "2")  // Yet another permutation of the flag !!!!
                {
                    // Both 0 and 2 count as off, so a stored 2 overrides a default of true.
                    return false;
                }
                else
                {
                    return bDefault;
                }
            }
            else
            {
                return bDefault;
            }
        }

        /// <summary>
        /// Produces the 1 or 0 that SaveSettings stores as a DWORD, matching what
        /// ConvertDWordToBool reads back.
        /// </summary>
        private int ConvertBoolToDWORD(bool bValue)
        {
            if (bValue == true)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Accepts "y" or "n" in any case, or the digits "1" and "0". Anything else, or null, gives
        /// bDefault. For example, "Y" is true and "yes" gives the default.
        /// </summary>
        private bool ConvertStringToBool(object objValue, bool bDefault)
        {
            if (objValue != null)
            {
                // Only the letter is compared case-insensitively, since the digits have no case.
                if (objValue.ToString().ToLower() == "y" || objValue.ToString() == "1")
                {
                    return true;
                }
                else if (objValue.ToString().ToLower() == "n" || objValue.ToString() == "0")
                {
                    return false;
                }
                else
                {
                    return bDefault;
                }
            }
            else
            {
                return bDefault;
            }
        }

        /// <summary>
        /// Produces the "Y" or "N" form that ConvertStringToBool reads back.
        /// </summary>
        private string ConvertBoolToString(bool bValue)
        {
            if (bValue == true)
                return "Y";
            else
                return "N";
        }

        /// <summary>
        /// Tests the text by parsing it as a double with the given style and the current culture.
        /// With NumberStyles.Integer, "-12" passes but "1.5" and "1,000" do not.
        /// </summary>
        private bool IsNumeric(string strValue, NumberStyles NumberStyle)
        {
            try
            {
                double d;
                // TryParse reports failure through its return value rather than by throwing, so
                // the catch below is reached only for exceptions outside normal parse failures.
                if (double.TryParse(strValue, NumberStyle, CultureInfo.CurrentCulture, out d))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception Ex)
            {
                m_strErrorMsg = Ex.Message;
                return false;
            }
        }
        #endregion Utilities

        /// <summary>
        /// Defaults to 4 from the constructor. Only LoadValuesFromRegistry can change it, and only
        /// with a DWORD value.
        /// </summary>
        internal int MaxRecipientsForSuggestion { get; private set; }

        /// <summary>
        /// Backing fields set only by LoadValuesFromRegistry and exposed through read-only
        /// properties.
        /// </summary>
        private bool mvarAlwaysPrivateForEmails;
        private bool mvarEnforceOutlookSensitivity;

        /// <summary>
        /// Starts empty and is replaced during loading by the reader's result, which defaults to
        /// "IWOV".
        /// </summary>
        public string FirmID { get; private set; } = string.Empty;

        /// <summary>
        /// This has no setter, unlike most settings here, so it can change only through the load
        /// routine.
        /// </summary>
        public bool AlwaysPrivateForEmails
        {
            get
            {
                return mvarAlwaysPrivateForEmails;
            }
        }
        public bool EnforceOutlookSensitivity
        {
            get
            {
                return mvarEnforceOutlookSensitivity;
            }
        }

        /// <summary>
        /// Set during loading from a DWORD flag that defaults to false. The internal setter lets
        /// other code in the assembly change it.
        /// </summary>
        public bool AskForAttachmentsDuringImport { get; internal set; }

        #endregion
        #endregion

    }
}
