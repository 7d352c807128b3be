/*
 * Shared helper for the Office add-in, built once per host application object (Word, Excel,
 * PowerPoint or Visio). It reads WorkSite settings from the registry and from a WSOptions tree,
 * answers yes/no policy questions, finds the host's main window, creates and caches components by
 * reflection, and handles local document, profile, comment and shortcut files. The constructor
 * stores the host in exactly one typed field, and several methods branch on which of those fields
 * is non-null. Methods that read configured options go through GetOptionValue, which returns each
 * caller's default until SetWSOptions has supplied an options tree, so the setters should run
 * before any option-driven query. The static version helpers parse the host's Version string
 * through ConvertOfficeVersionNumber and compare the whole-number part against the OFFICE_VERSION
 * constants.
 */
#region Using directives

using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;

using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteOfficeAddins.Patcher;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.IManExProfile;

using WORD = Microsoft.Office.Interop.Word;
using EXCEL = Microsoft.Office.Interop.Excel;
using PPT = Microsoft.Office.Interop.PowerPoint;
using VSIO = Microsoft.Office.Interop.Visio;
using Microsoft.Win32;
using Jaldenex.Worksite.Common;


#endregion

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal class MiscUtils
    {
        /// <summary>
        /// Static, so every MiscUtils instance shares one reader; it is created when the type is
        /// first used and serves install-root and relative-path registry queries such as
        /// @"Common\InstallRoot\iOfficePath".
        /// </summary>
        private static RenreDex.ReadRegCustomClass _ReadRegCustom = new RenreDex.ReadRegCustomClass();

        /// <summary>
        /// Returns the reader's InstallRootPath, or an empty string when no reader exists.
        /// OpenWorkSiteNRL appends "Nrl.exe" directly to this value without adding a separator.
        /// </summary>
        public string GetInstallPath()
        {
            string strInstallPath = string.Empty;

            if (_ReadRegCustom != null)
                strInstallPath = _ReadRegCustom.InstallRootPath;
            return strInstallPath;
        }

        /// <summary>
        /// Turns a name into one usable as a file name by replacing path, wildcard, quote, pipe,
        /// semicolon and NUL characters with "_". Example: "a/b:c?.doc" becomes "a_b_c_.doc".
        /// </summary>
        public string GetReplacedString(string strFullFileName)
        {
            
            int idx;
            const string replacementText = "_";
            char[] invalidChars = { 
                    '\\',
                    '/',
                    ':',
                    '*',
                    '?',
                    '<',
                    '>',
                    '"',
                    '|',
                    ';',
                    '\0'
               };
            // Each pass finds the first invalid character left and replaces every occurrence of it
            // at once, so the loop runs at most once per distinct invalid character and ends when
            // IndexOfAny returns -1.
            while ((idx = strFullFileName.IndexOfAny(invalidChars)) != -1) 
            {
                string strReplaceInvalidChar = strFullFileName.Substring(idx, 1);
                strFullFileName = strFullFileName.Replace(strReplaceInvalidChar, replacementText);
            }
            return strFullFileName;
       }

        /// <summary>
        /// Reads the relative value Common\InstallRoot\iOfficePath through the shared reader, with
        /// an empty default; returns an empty string when there is no reader.
        /// </summary>
        public string GetOffice2003Path()
        {
            string strOffice2003Path = string.Empty;

            if (_ReadRegCustom != null)
                strOffice2003Path = _ReadRegCustom.QueryStringValue(
                    @"Common\InstallRoot\iOfficePath", @"");
            return strOffice2003Path;
        }

        /// <summary>
        /// Same lookup as GetOffice2003Path, but for the Common\InstallRoot\iO2007 value.
        /// </summary>
        public string GetOffice2007Path()
        {
            string strOffice2007Path = string.Empty;

            if (_ReadRegCustom != null)
                strOffice2007Path = _ReadRegCustom.QueryStringValue(
                    @"Common\InstallRoot\iO2007", @"");
            return strOffice2007Path;
        }

        /// <summary>
        /// True only when the reader's setting is "y" in either case; "1", "true", an empty value
        /// or a missing reader all give false.
        /// </summary>
        public bool IsEnableSaveSyncOnSave()
        {
           bool bReturn = false;

            string strEnableSaveSyncOnSave = string.Empty;

            if (_ReadRegCustom != null)
                strEnableSaveSyncOnSave = _ReadRegCustom.IsEnableSaveSyncOnSave;
            if (!string.IsNullOrEmpty(strEnableSaveSyncOnSave) &&
                    (strEnableSaveSyncOnSave.ToLower() == "y"))
                bReturn = true;
            return bReturn;
        }

        /// <summary>
        /// Returns the configured integration config file path, or an empty string when the value
        /// is missing or there is no reader.
        /// </summary>
        public string GetIntegrationConfigFile()
        {
            string returnValue = string.Empty;

            if (_ReadRegCustom != null)
                returnValue = _ReadRegCustom.QueryStringValue(@"integration\Options\IntegrationConfigFile", returnValue);

            return returnValue;
        }

        /// <summary>
        /// Decides passive mode from GUIMode: "Corporate" (any case) means passive. The value under
        /// the current user's 8.0 integration Options key wins when present; otherwise the shared
        /// reader is asked, and only if there is no reader does the mode set by SetIntegrationMode
        /// decide.
        /// </summary>
        public bool IsPassiveMode()
        {
            bool bPassiveMode = false;
            bool boolAdmOptionPresent = false;

            try
            {
                // Opened read-only; a missing key gives null rather than an exception, and any
                // registry error is swallowed so the fallback below still runs.
                using (RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", false))
                {
                    if(rKey != null)
                    {
                        object val = rKey.GetValue("GUIMode");
                        if (val != null)
                        {
                            if (String.Compare(val.ToString(), "Corporate", StringComparison.OrdinalIgnoreCase) == 0)
                                bPassiveMode = true;
                            else
                                bPassiveMode = false;
                            // Marks that the per-user value exists, so a value other than
                            // "Corporate" still blocks the fallback and yields false.
                            boolAdmOptionPresent = true;
                        }
                    }
                }
                
            }
            catch
            {
                
            }
            // Reached when the per-user key or value was absent or reading it threw. With a
            // reader, only a non-empty "Corporate" makes the result true; without one, the result
            // is true only when _IntegrationMode is wsPassiveMode.
            if (boolAdmOptionPresent == false)
            {
                string strGUIMode = string.Empty;

                if (_ReadRegCustom != null)
                {
                    strGUIMode = _ReadRegCustom.QueryStringValue(@"integration\Options\GUIMode", strGUIMode);

                    if ((strGUIMode != null) && (strGUIMode.Length > 0) &&
                            (String.Compare(strGUIMode, "Corporate", StringComparison.OrdinalIgnoreCase) == 0))
                        bPassiveMode = true;
                }
                else
                    if (_IntegrationMode == EnumIntegrationMode.wsPassiveMode)
                        bPassiveMode = true;
            }

            return bPassiveMode;
        }
        
        /// <summary>
        /// Delayed login is on unless the reader returns a DWORD of exactly 0. The default passed
        /// in is 1, so a missing value keeps it on, and with no reader at all the method returns
        /// true.
        /// </summary>
        public bool IsDelayedLogin()
        {
            int i = 1;
            if (_ReadRegCustom != null)
            {
                i = (int)_ReadRegCustom.QueryDWORDValue(@"integration\Options\DelayedLogin", (UInt32)i);
                if (i == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the host object, creates the component cache, log writer and file helper, and
        /// sorts the host into one of the four typed application fields used by the other instance
        /// methods.
        /// </summary>
        public MiscUtils(object application)
        {
            m_componentHash = new Hashtable();
            applicationObject = application;
            _logEvent = new LogEvent();
            // _wsOptions is still null here, so GetOptionValue returns the default "0" and the log
            // level starts at 0; a non-numeric default would make Convert.ChangeType throw out of
            // the constructor.
            _logEvent.LogLevel = (int)Convert.ChangeType(GetOptionValue("common", "logLevel", "0"), typeof(int));
            _fileUtil = new FileUtil();
            
            // Each check is independent; an object that is none of the four host types leaves
            // every typed field null, which makes host-specific methods such as GetHWnd return 0
            // and IsValidApplication return false.
            try
            {
                if (applicationObject is WORD.Application)
                {
                    wordApplication = applicationObject as WORD.Application;
                }
                if (applicationObject is EXCEL.Application)
                {
                    excelApplication = applicationObject as EXCEL.Application;
                }
                if (applicationObject is PPT.Application)
                {
                    powerPointApplication = applicationObject as PPT.Application;
                }
                if (applicationObject is VSIO.Application)
                {
                    visioApplication = applicationObject as VSIO.Application;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Until this is called, every option lookup returns its caller's default, so it should
        /// precede any option-driven check.
        /// </summary>
        internal void SetWSOptions(WSOptions wsOptions)
        {
            _wsOptions = wsOptions;
        }

        internal void SetWSEvents(WSEvents wsEvents)
        {
            _wsEvents = wsEvents;
        }

        internal void SetGlobalCache(WSCache wsCache)
        {
            _wsCache = wsCache;            
        }

        /// <summary>
        /// Read only by IsPassiveMode, and there only when neither the per-user GUIMode value nor
        /// the shared reader is available.
        /// </summary>
        internal void SetIntegrationMode(EnumIntegrationMode ingMode)
        {
            _IntegrationMode = ingMode;
        }

        /// <summary>
        /// Returns the host's top-level window handle as an int, or 0 when none is found or the
        /// host type is unknown. The lookup differs per host: Word by class name and process id,
        /// Excel by its own property or by class and caption, PowerPoint by a version-derived class
        /// name, Visio by a fixed class.
        /// </summary>
        internal int GetHWnd()
        {
            
            if (wordApplication != null)
            {
                IntPtr hwnd = IntPtr.Zero;
                bool bFound = false;
                uint currentPid = (uint)Process.GetCurrentProcess().Id;
                // Walks every top-level window of class "OpusApp" by passing the previous handle
                // back to FindWindowEx, stopping at the first one whose owning process id matches
                // this process; this keeps another Word process's window from being returned.
                while (!bFound)
                {
                    hwnd = NativeMethods.FindWindowEx(IntPtr.Zero, hwnd, "OpusApp", null);
                    if (hwnd == IntPtr.Zero)
                        break;

                    uint pid = 0;
                    NativeMethods.GetWindowThreadProcessId(hwnd, ref pid);
                    if (pid == currentPid)
                    {
                        bFound = true;
                    }
                }

                if (hwnd != IntPtr.Zero)
                    return hwnd.ToInt32();
                else
                    return 0;
            }
            else if (excelApplication != null)
            {
                // Hosts reporting major version 10 or higher expose Hwnd directly; older ones are
                // found by the "XLMAIN" class together with the exact current caption.
                if (ConvertOfficeVersionNumber(excelApplication.Version) >= 10)
                {
                    return excelApplication.Hwnd;
                }
                return NativeMethods.FindWindow("XLMAIN", excelApplication.Caption);
            }
            else if (powerPointApplication != null)
            {
              
                // The class name is built from the major version: Version "15.0" gives sTest "15"
                // and the class "PP15FrameClass". A version string starting with "." gives an
                // empty sTest and falls back to "PP10FrameClass".
                string szClassName = "PP";

                string sVersion = powerPointApplication.Version;
                string sTest = sVersion.Substring(0, sVersion.IndexOf("."));
                if (sTest == "")
                {
                    szClassName = "PP10FrameClass";
                }
                else
                {
                    szClassName = "PP" + sTest + "FrameClass";
                }

                // If no window has the version-specific class, a second search uses
                // "PPTFrameClass"; 0 is returned when both searches fail.
                int hwnd = NativeMethods.FindWindow(szClassName, null);
                if (hwnd == 0)
                    hwnd = NativeMethods.FindWindow("PPTFrameClass", null);
                return hwnd;
            }
            else if (visioApplication != null)
            {
                /*The class name for ACT is VISIO; for Viz, it's VISIOA. */
                return NativeMethods.FindWindow("VISIOA", null);
            }

            return 0;
        }

        public bool IsOtherweldaVoApplicationConnected()
        {
            bool bReturn = false;

             return bReturn;
        }

        public bool CheckForActiveOfflineDocs()
        {
            bool bReturn = true;

            return bReturn;
        }

        /// <summary>
        /// Checks whether the host matches an application list. Null or empty means no restriction
        /// and returns true. A list separated by "|" or "," passes when any one entry matches; a
        /// single name must match itself.
        /// </summary>
        internal bool ApplicationExists(string sAppName)
        {
            if ((sAppName == null) || (sAppName.Length == 0))
                return true;

            string[] appItems = null;
            // The separator must appear after the first character (index > 0) to count; "|" is
            // checked first, so "Word|Excel,PPT" splits only on "|" and "Excel,PPT" becomes one
            // entry that matches nothing.
            int nIndex = sAppName.IndexOf("|");
            if (nIndex > 0)
                appItems = sAppName.Split('|');
            else if(sAppName.IndexOf(",") > 0)
                appItems = sAppName.Split(',');
            if ((appItems != null) && (appItems.Length > 0))
            {
                bool bAppFound = false;
                for (int i = 0; i < appItems.Length; i++)
                {
                    if (IsValidApplication(appItems[i]))
                    {
                        bAppFound = true;
                        break;
                    }
                }
                if (!bAppFound)
			    {
				    return false;
			    }
			}
			else if (!IsValidApplication(sAppName))
			{
				return false;
			}			
			return true;           
        }


        /// <summary>
        /// Matches one trimmed name, ignoring case, against the host held by this instance: "Word"
        /// or "Winword", "Excel", "PPT" or "PowerPoint", "Visio". Example: " excel " is true only
        /// when excelApplication is set.
        /// </summary>
        private bool IsValidApplication(string sAppName)
        {
            if ((sAppName == null) || (sAppName.Length == 0))
                return false;

            sAppName = sAppName.Trim();

            if (wordApplication != null)
            {
                if ((string.Compare(sAppName, "Word", true) == 0) ||
                    (string.Compare(sAppName, "Winword", true) == 0))
                    return true;
            }
            if (excelApplication != null)
                if (string.Compare(sAppName, "Excel", true) == 0)
                    return true;

            if (powerPointApplication != null)
            {
                if ((string.Compare(sAppName, "PPT", true) == 0) ||
                    (string.Compare(sAppName, "PowerPoint", true) == 0))
                    return true;
            }
            if (visioApplication != null)
                if (string.Compare(sAppName, "Visio", true) == 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Creates an object of type componentID by reflection and caches it by componentID, so
        /// later calls with the same id return the same instance even if assemblyName differs. On
        /// failure it logs, returns null, and throws only when bThrowError is true.
        /// </summary>
        internal object CreateInstance(string assemblyName, string componentID, bool bThrowError)
        {
            object retVal = null;

            // Cache hit path; the key comparison is the Hashtable default, so ids differing only
            // in case are cached separately even though the type lookup below ignores case.
            if (m_componentHash.ContainsKey(componentID))
                return m_componentHash[componentID];

            Assembly assembly = null;
            int nCommaIndex = -1;
            // Make sure we don't load up the same assembly again.
            string asName = Assembly.GetExecutingAssembly().GetName().Name.ToLower();
            if (assemblyName != null && !assemblyName.ToLower().Equals(asName))
            {
                if ((nCommaIndex = assemblyName.IndexOf(",")) > 0 &&
                    !assemblyName.Substring(0, nCommaIndex).ToLower().Equals(asName))
                {
                    try
                    {
                        // A load failure leaves assembly null, so with bThrowError false the
                        // method returns null right after logging.
                        assembly = Assembly.Load(assemblyName);
                    }
                    catch (Exception exception)
                    {
                        LogHelper.PublishException(ExceptionType.General, exception);
                        if (bThrowError)
                            throw new Exception(exception.Message + ExceptionHelper.GetCompleteStackTrace(exception));

                    }
                }
                else
                    assembly = Assembly.GetExecutingAssembly();
            }
            else
                assembly = Assembly.GetExecutingAssembly();

            if (assembly == null)
                return null;
            
            try
            {
                 
                Type type =  null; 
                // When debug logging is on, a type named componentID + "Debug" is tried first; if
                // it cannot be found the exception is swallowed and the plain type is used.
                if (LogHelper.IsDebugEnabled)
                {
                    try
                    {
                        type = assembly.GetType(componentID + "Debug", true, true);
                    }
                    catch
                    {
                        type = null;
                    }
                }
                if (type == null)
                    type = assembly.GetType(componentID, true, true);
                if (type != null)
                    retVal = Activator.CreateInstance(type);
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.General, exception);
                if (bThrowError)
                    throw new Exception(exception.Message + ExceptionHelper.GetCompleteStackTrace(exception));

            }

            // Only successful creations are cached, so a failed id is retried on the next call;
            // the earlier ContainsKey check keeps Add from meeting a duplicate key.
            if (retVal != null)
                m_componentHash.Add(componentID, retVal);
            return retVal;
        }

        /// <summary>
        /// Same assembly resolution and error handling as CreateInstance, but each call builds a
        /// new instance, nothing is read from or written to the cache, and no Debug type variant is
        /// tried.
        /// </summary>
        internal object CreateInstanceNoCache(string assemblyName, string componentID, bool bThrowError)
        {
            object retVal = null;

            Assembly assembly = null;
            int nCommaIndex = -1;
            // Make sure we don't load up the same assembly again.
            string asName = Assembly.GetExecutingAssembly().GetName().Name.ToLower();
            if (assemblyName != null && !assemblyName.ToLower().Equals(asName))
            {
                if ((nCommaIndex = assemblyName.IndexOf(",")) > 0 &&
                    !assemblyName.Substring(0, nCommaIndex).ToLower().Equals(asName))
                {
                    try
                    {
                        assembly = Assembly.Load(assemblyName);
                    }
                    catch (Exception exception)
                    {
                        LogHelper.PublishException(ExceptionType.General, exception);
                        if (bThrowError)
                            throw new Exception(exception.Message + ExceptionHelper.GetCompleteStackTrace(exception));

                    }
                }
                else
                    assembly = Assembly.GetExecutingAssembly();
            }
            else
                assembly = Assembly.GetExecutingAssembly();

            if (assembly == null)
                return null;

            try
            {

                Type type = assembly.GetType(componentID, true, true);

                if (type != null)
                    retVal = Activator.CreateInstance(type);
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.General, exception);
                if (bThrowError)
                    throw new Exception(exception.Message + ExceptionHelper.GetCompleteStackTrace(exception));

            }
            return retVal;
        }

        /// <summary>
        /// Returns the live cache table itself, so changes made by the caller affect later
        /// CreateInstance lookups.
        /// </summary>
        public Hashtable GetCachedInstance()
        {
            return m_componentHash;
        }

        /// <summary>
        /// Clears and then drops the cache table; CreateInstance and GetCachedInstance use the
        /// table directly, so they must not be called on this instance afterwards.
        /// </summary>
        public void CleanupCachedComponents()
        {

            m_componentHash.Clear();
            m_componentHash = null;
        }

        /// <summary>
        /// Looks up OptionKey inside the option item ItemName and returns its value as text. The
        /// default comes back when options are not set, either name is null, the item or its key
        /// collection is missing, or the key is absent.
        /// </summary>
        public string GetOptionValue(string ItemName, string OptionKey, string defaultValue)
        {
            if (null == _wsOptions || null == ItemName || null == OptionKey)//will use this before set _wsOptions to check NetRight code
                return defaultValue;

            IWSOption Item = _wsOptions.ItemByName(ItemName);
            if (null != Item && null != Item.OptionNameValueCollection)
            {
                IWSOptionKeys OptionKeys = Item.OptionNameValueCollection;
                if (null != OptionKeys)
                {
                    IWSItem Key = OptionKeys.ItemByName(OptionKey);
                    if (null != Key)
                        return Key.Object.ToString();
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Auto-detect stays on unless promptForConnection is "n" or "false" (any case) or exactly
        /// "0". With no options set, or with the option missing, the default "1" keeps it on.
        /// </summary>
        public bool IsAutoDetect()
        {
            bool nAutoDetect = true;

            if (null == _wsOptions)
                return nAutoDetect;

            string strPromptVal = GetOptionValue("integration", "promptForConnection", "1");

            if (strPromptVal != null)
            {
                if ((strPromptVal.ToLower().Equals("n")) ||
                        (strPromptVal.Equals("0")) || (strPromptVal.ToLower().Equals("false")))
                    return false;
            }

            return nAutoDetect;
        }

        #region methods pertaining to v8.0.2.8
        
        /// <summary>
        /// Returns the length in bytes, or 0 when the file is missing or the path is invalid, so an
        /// empty file and a missing file give the same result.
        /// </summary>
        public long GetFileSize(string strFullName)
        {
            long lFileSize = 0;
            try
            {
                
                FileInfo info = new FileInfo(strFullName);
                if (info.Exists)
                    lFileSize = info.Length;
            }
            catch
            {
            }
            return lFileSize;
        }

        /// <summary>
        /// Reads Common/PreserveOldVersion as an int. A non-numeric value is logged and 0 is
        /// returned; the default "0" also gives 0.
        /// </summary>
        internal int GetPreserveOldVersionInfo()
        {
            int nPreserveVer = 0;
            string strVal = GetOptionValue("Common", "PreserveOldVersion", "0");
            try
            {
                if (!string.IsNullOrEmpty(strVal))
                    return (int)Convert.ChangeType(strVal, typeof(int));
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.General, exception);
            }
            return nPreserveVer;
        }

        /// <summary>
        /// OLE linking stays enabled unless the option is exactly "0"; the default "true", "Y", "N"
        /// and any other text keep it enabled.
        /// </summary>
        public bool IsOLELinkingEnabled()
        {
            bool bIsOLELinkingEnabled = true;

            string strIsOLELinkingEnabled = GetOptionValue("Common", "Enable OLE linking support", "true");

            if (!string.IsNullOrEmpty(strIsOLELinkingEnabled) &&
                    (string.Compare(strIsOLELinkingEnabled, "Y", StringComparison.OrdinalIgnoreCase) != 0) &&
                    (strIsOLELinkingEnabled.Equals("0")))
                bIsOLELinkingEnabled = false;
            return bIsOLELinkingEnabled;
        }

        /// <summary>
        /// True when the INTEGRATION "Disable No Button" option is "Y" in either case or exactly
        /// "1"; this makes WantToSaveThis offer OK and Cancel instead of Yes, No and Cancel.
        /// </summary>
        private bool DisableNoButton()
        {
            string strDisableNoButton = GetOptionValue("INTEGRATION", "Disable No Button", "N");
            if (!string.IsNullOrEmpty(strDisableNoButton))
                if ((string.Compare(strDisableNoButton, "Y", StringComparison.OrdinalIgnoreCase) == 0) ||
                   (strDisableNoButton.Equals("1")))
                    return true;

            return false;
        }

        /// <summary>
        /// True only for "Y" or "1". string.Compare without an ignore-case flag is case-sensitive,
        /// so "y" gives false, and the empty default gives false.
        /// </summary>
        internal bool RemoveMergeLinkOnClose()
        {
            string strRemoveMergeLinkOnClose = GetOptionValue("INTEGRATION", "RemoveMergeLinkOnClose", "");
            if (!string.IsNullOrEmpty(strRemoveMergeLinkOnClose))
                if ((string.Compare(strRemoveMergeLinkOnClose, "Y") == 0) || (strRemoveMergeLinkOnClose.Equals("1")))
                    return true;

            return false;
         }

        /// <summary>
        /// Accepts "y" and "true" in any case, or exactly "1"; the default "n" and anything else
        /// disable cost recovery.
        /// </summary>
        internal bool IsCostRecoveryEnabled()
        {
            string strIsCostRecoveryEnabled = GetOptionValue("INTEGRATION", "Enable Cost Recovery", "n");
            if ((string.Compare(strIsCostRecoveryEnabled, "y", StringComparison.OrdinalIgnoreCase) == 0) ||
                (string.Compare(strIsCostRecoveryEnabled, "1") == 0) ||
                (string.Compare(strIsCostRecoveryEnabled, "true", StringComparison.OrdinalIgnoreCase) == 0)
                )
                return true;

            return false;
        }

        /// <summary>
        /// Creates the cost recovery object on first use and returns the same instance afterwards.
        /// </summary>
        public COSTRE2KLib.CostRecovery GetCostRecovery()
        {
            if (null == m_CostRecovery)
                CreateCostRecovery();
            return m_CostRecovery;
        }

        /// <summary>
        /// Repeated calls are harmless because creation happens only while the field is null; the
        /// new object is attached to the DMS object of the current WSApplication before being used.
        /// </summary>
        internal void CreateCostRecovery()
        {
            if (null == m_CostRecovery)
            {
                m_CostRecovery = new COSTRE2KLib.CostRecoveryClass();

                m_CostRecovery.NRTDMS = WSApplication.GetWSApplication().DMS;
            }
        }

        /// <summary>
        /// Installs the cost recovery hook. Only COMException is caught: the error code
        /// ERR_FILE_NOT_FOUND shows a warning box to the user, any other code is logged with a
        /// source tag, and exceptions of other types reach the caller.
        /// </summary>
        internal void InstallCostRecoveryModule()
        {
            try
            {
                GetCostRecovery().InstallHook();
            }
            catch (COMException comExp)
            {
                // ErrorCode is the HRESULT carried by the COM exception and is compared as an int
                // against the constant.
                if (ERR_FILE_NOT_FOUND == comExp.ErrorCode)
                {
                    MessageBox.Show(
                        LocalizableResources.IDS_RECOVERY_NOT_ON,
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                else
                {
                    comExp.Source = "[MisUtils][InstallCostRecoveryModule]";
                    _logEvent.LogErrorEvent(comExp.Source);
                }
            }
        }

        /// <summary>
        /// Removes the hook, with the same handling as InstallCostRecoveryModule: a warning box for
        /// ERR_FILE_NOT_FOUND, a log entry for other COM codes, and other exception types passed to
        /// the caller.
        /// </summary>
        internal void UnInstallCostRecoveryModule()
        {
            try
            {
                GetCostRecovery().UninstallHook();
            }
            catch (COMException comExp)
            {
                if (ERR_FILE_NOT_FOUND == comExp.ErrorCode)
                {
                    MessageBox.Show(
                        LocalizableResources.IDS_RECOVERY_NOT_ON,
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                else
                {
                    comExp.Source = "[MisUtils][InstallCostRecoveryModule]";
                    _logEvent.LogErrorEvent(comExp.Source);
                }
            }
        }

        /// <summary>
        /// True when the option is "1" or "Y", ignoring case; the default "0" keeps it off.
        /// </summary>
        internal bool OptimizeVersionEditingUpload()
        {
            bool retvalue = false;
            string strWSOption   = GetOptionValue("INTEGRATION", "OptimizeVersionEditingUpload", "0");
            if (strWSOption != null)
            {
                if ((string.Compare(strWSOption, "1", StringComparison.OrdinalIgnoreCase) == 0) ||
                      ((string.Compare(strWSOption, "Y", StringComparison.OrdinalIgnoreCase) == 0)))
                    retvalue = true;
            }
            return retvalue;
        }

        /// <summary>
        /// Same prompt without any auto-recovery text.
        /// </summary>
        internal DialogResult WantToSaveThis(string FileName)
        {
            return WantToSaveThis(FileName, null);
        }

        /// <summary>
        /// Shows the save prompt with "%1" in the localized text replaced by the file name and
        /// returns the button the user chose.
        /// </summary>
        internal DialogResult WantToSaveThis(string FileName, string optionalAutoRecoveryPrompt)
        {
            string strMessage = LocalizableResources.IDS_MSG_PROMPT_SAVE;
            strMessage = strMessage.Replace("%1", FileName);

            // With the No button disabled the user sees only OK and Cancel, and returns happen
            // before the auto-recovery text is appended, so that extra text is shown only in the
            // Yes/No/Cancel form.
            if (DisableNoButton())
            {
                return MessageBox.Show(strMessage, LocalizableResources._WORKSITE,
                                       MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            }

            //wrap the prompt for save with the message telling user
            //about the other hidden copies of the doc unless-(or until) unified (in i6)
            if (!string.IsNullOrEmpty(optionalAutoRecoveryPrompt))
                strMessage = strMessage + Environment.NewLine + Environment.NewLine + optionalAutoRecoveryPrompt;

            return MessageBox.Show(strMessage, LocalizableResources._WORKSITE,
                                   MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Removes a read-only local WorkSite document left behind as a source copy. Nothing
        /// happens unless the path is non-empty, the file exists, is a WorkSite document and is
        /// read-only.
        /// </summary>
        internal void CleanUpSourceFileIfNeeded(string strSourceFileToCleanUp)
        {
            if ((strSourceFileToCleanUp != null) && (strSourceFileToCleanUp.Length > 0))
                if (File.Exists(strSourceFileToCleanUp))
                    if (_fileUtil.IsWorkSiteDocument(strSourceFileToCleanUp))
                        if (_fileUtil.IsReadOnly(strSourceFileToCleanUp))
                        {
                            // Attributes are reset first because a read-only file cannot be
                            // deleted; if the file is still in use it is left in place, but
                            // without its read-only flag.
                            File.SetAttributes(strSourceFileToCleanUp, FileAttributes.Normal);
                            if (!_fileUtil.IsFileInUse(strSourceFileToCleanUp))
                                File.Delete(strSourceFileToCleanUp);
                            File.Exists(strSourceFileToCleanUp);
                        }
        }

        /// <summary>
        /// Deletes a local file and returns true only when it existed and was removed; a missing
        /// file returns false with no message. Any failure is logged and shown to the user, and
        /// false is returned.
        /// </summary>
        internal bool DeleteWorkSiteFile(string strFileFullName, bool boolDeleteProfile, bool boolForce)
        {
            bool boolReturn = false;
            try
            {
                if (File.Exists(strFileFullName))
                {
                    // The profile is delinked before the file goes, while the file is still there
                    // for LoadFromFile to read.
                    if (boolDeleteProfile)
                    {
                        ExProfileClass exProfile = new ExProfileClass();
                        exProfile.LoadFromFile(strFileFullName, false);
                        exProfile.Delink(true);
                    }
                    // Without boolForce a read-only file makes File.Delete throw, which leads to
                    // the error dialog and a false result.
                    if (boolForce)
                        File.SetAttributes(strFileFullName, FileAttributes.Normal);
                    File.Delete(strFileFullName);
                    
                    boolReturn = true;
                }
               
            }
            catch (Exception exception)
            {
                // The localized message gets the path in place of "%1"; the dialog also carries
                // the exception type, message and full stack trace.
                LogHelper.PublishException(ExceptionType.General, exception);

                string errMesg = LocalizableResources.ERROR_DOCDELETE.Replace("%1", strFileFullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errMesg + Environment.NewLine,
                    exception.GetType().ToString() + Environment.NewLine + exception.Message,
                    ExceptionHelper.GetCompleteStackTrace(exception));
                }           
            }
            return boolReturn;
        }

        /// <summary>
        /// Copies the document's last write time into its profile's creation time; nothing happens
        /// when the file or its profile is missing.
        /// </summary>
        internal void TimeStampProfileFile(string strDocumentFileName)
        {
            if (File.Exists(strDocumentFileName))
            {
                    FileInfo fi = new FileInfo(strDocumentFileName);
                    // The time is read before the profile is loaded and written.
                    DateTime dt = fi.LastWriteTime;
                    ExProfileClass exProfile = new ExProfileClass();
                    if(exProfile.ProfileExists(strDocumentFileName))
                    {
                        exProfile.LoadFromFile(strDocumentFileName, false);
                        exProfile.SetPrfCreationTime(dt);
                    }
            }
        }

        /// <summary>
        /// Returns the INTEGRATION PrintPreviewOverride option as an int, default 0; a non-numeric
        /// value makes the conversion throw to the caller.
        /// </summary>
        internal int PrintPreviewOverride()
        {
            return (int)Convert.ChangeType(GetOptionValue("INTEGRATION", "PrintPreviewOverride", "0"), typeof(int));
        }

        /// <summary>
        /// Copies a local WorkSite document and its profile into the echo directory and returns
        /// true when that branch runs. The file copy is skipped when the source is in use, but true
        /// is still returned. False comes back for a missing or non-WorkSite file, an empty echo
        /// setting, or any error, which is also logged and shown.
        /// </summary>
        internal bool MoveDocumentToEcho(string sourceFile)
        {
            string strDir = null;
            
            try
            {
                if (File.Exists(sourceFile) && _fileUtil.IsWorkSiteDocument(sourceFile))
                {
                    // The echo folder comes from Common/ECHO_DIRECTORY, default "C:\NRTEcho", and
                    // may begin with a %Name% placeholder for a special folder.
                    strDir = GetOptionValue("Common", "ECHO_DIRECTORY", "C:\\NRTEcho");

                    if (string.IsNullOrEmpty(strDir))
                        return false;

                    // Expands the first placeholder. Example: "%ApplicationData%\Echo" gives idx 0
                    // and idxEnd 16, so strKeyOfESV is "ApplicationData", the prefix is empty, and
                    // the result is the ApplicationData folder followed by "\Echo".
                    if (strDir.Contains("%"))
                    {
                        int idx = strDir.IndexOf("%");
                        string strTempPath = strDir.Substring(idx + 1);
                        int idxEnd = strTempPath.IndexOf("%");
                        if (idxEnd >= 0)
                            idxEnd += idx + 1;

                        // With no closing "%", the placeholder ends at the next directory
                        // separator instead; if there is none either, idxEnd stays negative and
                        // the path is left unexpanded.
                        if (idxEnd < idx)
                        {
                            string strTempPath2 = strDir.Substring(idx);
                            idxEnd = strTempPath2.IndexOf(Path.DirectorySeparatorChar);
                        }
                        if (idxEnd > idx)
                        {
                            string strPrefix = strDir.Substring(0, idx);

                            string strKeyOfESV = strDir.Substring(idx + 1, (idxEnd - idx) - 1);

                            // Personal is the fallback, so an unrecognized placeholder name
                            // expands to the Personal folder; "Personal" and "MyDocuments" both
                            // map there.
                            Environment.SpecialFolder sf = Environment.SpecialFolder.Personal;

                            if (string.Compare(strKeyOfESV, "Personal", true) == 0)
                            {
                                sf = Environment.SpecialFolder.Personal;
                            }
                            else if (string.Compare(strKeyOfESV, "MyDocuments", true) == 0)
                            {
                                sf = Environment.SpecialFolder.Personal;
                            }
                            else if (string.Compare(strKeyOfESV, "MyComputer", true) == 0)
                            {
                                sf = Environment.SpecialFolder.MyComputer;
                            }
                            else if (string.Compare(strKeyOfESV, "LocalApplicationData", true) == 0)
                            {
                                sf = Environment.SpecialFolder.LocalApplicationData;
                            }
                            else if (string.Compare(strKeyOfESV, "ApplicationData", true) == 0)
                            {
                                sf = Environment.SpecialFolder.ApplicationData;
                            }
                            else if (string.Compare(strKeyOfESV, "CommonApplicationData", true) == 0)
                            {
                                sf = Environment.SpecialFolder.CommonApplicationData;
                            }
                            else if (string.Compare(strKeyOfESV, "ProgramFiles", true) == 0)
                            {
                                sf = Environment.SpecialFolder.ProgramFiles;
                            }

                            string strReplaceKeyOfESV = Environment.GetFolderPath(sf);

                            // Text before the placeholder and after its closing character is kept
                            // around the expanded folder path.
                            strDir = strPrefix + strReplaceKeyOfESV + strDir.Substring(idxEnd + 1);
                        }
                    }
                    // CreateDirectory also creates any missing parent folders.
                    if (!Directory.Exists(strDir))
                    {
                        Directory.CreateDirectory(strDir);
                    }

                    // The target keeps the last two folder levels of the source. Example: a source
                    // in "D:\Work\Client\Matter" gives strDrive "\Matter" and strSubPath
                    // "\Client", so the file goes to strDir + "\Client\Matter\" + its name.
                    FileInfo fi = new FileInfo(sourceFile);                    
                    string strDrivePath = fi.DirectoryName;
                    string strDrive = "";
                    string strSubPath = string.Empty;
                    int idxDrive = -1;
                    if ((idxDrive = strDrivePath.LastIndexOf(Path.DirectorySeparatorChar)) != (strDrivePath.Length - 1))
                    {
                        strDrive = strDrivePath.Substring(idxDrive);
                        strDrivePath = strDrivePath.Substring(0, idxDrive);
                    }
                                                           
                    // Check if path for source file on server drive exists
                    // Create path for this file on ECHO if not exists
                    strSubPath = strDrivePath.LastIndexOf(Path.DirectorySeparatorChar) >= 0 ? strDrivePath.Substring(strDrivePath.LastIndexOf(Path.DirectorySeparatorChar)) : string.Empty;
                    if (!Directory.Exists(strDir + strSubPath + strDrive))
                    {
                        Directory.CreateDirectory(strDir + strSubPath + strDrive);
                    }
                    string sTargetFile = strDir + strSubPath + strDrive + Path.DirectorySeparatorChar + fi.Name;
                    fi = null;

                    // A read-only target is reset first so the overwriting copy below can replace
                    // it.
                    if (File.Exists(sTargetFile) && _fileUtil.IsReadOnly(sTargetFile))
                    {
                        File.SetAttributes(sTargetFile, FileAttributes.Normal);
                    }
                    // An in-use source is neither copied nor has its profile transferred, yet the
                    // method still returns true.
                    if (!_fileUtil.IsFileInUse(sourceFile))
                    {
                        try
                        {
                            // A failed copy is ignored, and the profile transfer below still runs
                            // for the target path.
                            File.Copy(sourceFile, sTargetFile, /*overwrite*/true);
                        }
                        catch
                        {
                        }

                        //Transfer the profile.
                        ExProfileClass expr = new ExProfileClass();
                        // After the profile is copied to the target, the target's profile is
                        // reloaded and its FILE property in the DOCPROF section is set to the
                        // target path.
                        if (expr.ProfileExists(sourceFile))
                        {
                            expr.LoadFromFile(sourceFile, false);
                            expr.CopyExProfile(sTargetFile);
                            //Now Store the new FILE PATH
                            ExProfileClass eps = new ExProfileClass();
                            eps.LoadFromFile(sTargetFile, false);
                            eps.SetAdditionalProp(EXPROFILE_FILE, sTargetFile, EXPROFILE_DOCPROF);
                        }
                    }
                    return true;
                }                
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.General, exception);

                string errMesg = LocalizableResources.ERROR_DOCMOVETOECHO.Replace("%1", sourceFile);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errMesg + Environment.NewLine,
                    exception.GetType().ToString() + Environment.NewLine + exception.Message,
                    ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }
            return false;
        }

        /// <summary>
        /// Removes a portable document: delinks its profile, then deletes its comment file and the
        /// document itself, clearing read-only attributes first. Every error is swallowed, so a
        /// failure part way leaves the remaining steps undone without notice.
        /// </summary>
        internal void DoPortableCleanup(string FileFullName)
        {
            try
            {
                string commentFile = _fileUtil.GetCommentFile(FileFullName);
                ExProfileClass expr = new ExProfileClass();
                expr.LoadFromFile(FileFullName, false);
                expr.Delink(true);
                if (System.IO.File.Exists(commentFile))
                {
                    if (_fileUtil.IsReadOnly(commentFile))
                        System.IO.File.SetAttributes(commentFile, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(commentFile);
                }
                if (System.IO.File.Exists(FileFullName))
                {
                    if (_fileUtil.IsReadOnly(FileFullName))
                        System.IO.File.SetAttributes(FileFullName, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(FileFullName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// True when an existing file's name without its last extension ends in ".tmp", in any
        /// case. Example: "C:\d\report.tmp.docx" is true; "C:\d\report.docx" and a missing file are
        /// false.
        /// </summary>
        internal bool IsTempFile(string fileName)
        {
            if (fileName == null)
                return false;

            if (!System.IO.File.Exists(fileName))
                return false;

            string strNameWithoutExt = null;
            int indexOfPeriod = 0;
            // The period must be after the first character; a name with no period leaves
            // strNameWithoutExt null and returns false.
            if ((indexOfPeriod = fileName.LastIndexOf(".")) > 0)
                strNameWithoutExt = fileName.Substring(0, indexOfPeriod);
            if (strNameWithoutExt == null)
                return false;
            // The second extension is found by searching again in the shortened name, so only the
            // extension just before the last one is tested.
            indexOfPeriod = strNameWithoutExt.LastIndexOf(".");
            if ((indexOfPeriod > 0) && strNameWithoutExt.Substring(indexOfPeriod).ToLower().Equals(".tmp"))
                return true;

            return false;
        }

        /// <summary>
        /// Reads the print logging flag for the current host: Word, Excel or PowerPoint each have
        /// their own INTEGRATION key. Logging is off only when the value is 0; for Visio or an
        /// unknown host the starting value 1 keeps it on. A non-numeric value makes the conversion
        /// throw.
        /// </summary>
        internal bool IsEnablePrintLogging()
        {
            int nIsEnablePrintLogging = 1;

            if (wordApplication != null)
                nIsEnablePrintLogging = (int)Convert.ChangeType(GetOptionValue("INTEGRATION", "EnableWordPrintLogging",
                                                        "1"), typeof(int));
            else if (excelApplication != null)
                nIsEnablePrintLogging = (int)Convert.ChangeType(GetOptionValue("INTEGRATION", "EnableExcelPrintLogging",
                                                        "1"), typeof(int));
            else if (powerPointApplication != null)
                nIsEnablePrintLogging = (int)Convert.ChangeType(GetOptionValue("INTEGRATION", "EnablePowerPointPrintLogging",
                                                        "1"), typeof(int));
            
            if (nIsEnablePrintLogging == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Reads the given key name as an option under "Common" and returns true only for the exact
        /// lower-case text "true", since the comparison is case-sensitive; the default "false"
        /// gives false.
        /// </summary>
        internal bool IsCompatibilityPackInstalled()
        {
            bool retvalue = false;
            string strResult = GetOptionValue("Common",
                @"SOFTWARE\Classes\Installer\Products\00002109020090400000000000F01FEC", "false");
            if (string.Compare(strResult, "true") == 0)
                retvalue = true;

            return retvalue;
        }

        /// <summary>
        /// A menu item is hidden only when its value is exactly "N". The per-user MenuSettings key
        /// is read first; only when it has no value for the item (an empty result) is the shared
        /// reader asked.
        /// </summary>
        internal bool CanWeShowThisMenuItem(string strKey)
        {
            bool bReturn = true;
            string strResult = "";
            using (RegistryKey strRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(WELDAVO_OFFICE2000_MENUSETTINGS))
            {
                if (strRegKey != null)
                {
                    strResult = strRegKey.GetValue(strKey, "").ToString();
                    if (strResult == "N")
                        bReturn = false;
                }
            }
            // Any non-empty per-user value other than "N", such as "Y", decides the result and
            // skips the reader lookup.
            if (strResult == "")
            {
                strResult = _ReadRegCustom.QueryStringValue(@"integration\MenuSettings\" + strKey, "");
                if (strResult == "N")
                    bReturn = false;

            }
            return bReturn;
        }

        /// <summary>
        /// True for "Y", "1" or "true" in any case; null, empty or any other text gives false. A
        /// null default therefore makes a missing option count as false.
        /// </summary>
        internal bool IsOptionValueTrue(string itemName, string valueKey, string defaultVal)
        {
            string strResult = GetOptionValue(itemName, valueKey, defaultVal);
            if (!string.IsNullOrEmpty(strResult))
            {
                if (string.Compare(strResult, "Y", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(strResult, "1", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(strResult, "true", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the NetRight\PDF folder under the user's temp path, creating it if needed. If
        /// the temp path is empty, the first logical drive returned by the system is used as the
        /// base instead.
        /// </summary>
        internal string GetNetRightPdfDirectoryPath()
        {
            string pdfFilePath = Path.GetTempPath();
            if (string.IsNullOrEmpty(pdfFilePath))
            {
                // GetValue with the array's lower bound returns the first drive root, such as
                // "C:\".
                string[] drives = Directory.GetLogicalDrives();
                if (drives.GetLength(0) > 0)
                    pdfFilePath = drives.GetValue(drives.GetLowerBound(0)).ToString();
            }

            pdfFilePath = Path.Combine(pdfFilePath, NETRIGHT_PDFDIR);

            // CreateDirectory does nothing when the folder already exists, so no existence check
            // is needed here.
            Directory.CreateDirectory(pdfFilePath);
            return pdfFilePath;
        }

        /// <summary>
        /// Missing option counts as false because the default passed is null.
        /// </summary>
        internal bool AlwaysUploadNewDocuments()
        {
            return IsOptionValueTrue("INTEGRATION", "AlwaysUploadNewDocuments", null);
        }

        /// <summary>
        /// Missing option counts as false because the default passed is null.
        /// </summary>
        internal bool AlwaysUploadOnReplaceOriginal()
        {
            return IsOptionValueTrue("INTEGRATION", "AlwaysUploadOnReplaceOriginal", null);
        }


        /// <summary>
        /// Open the docProf or file as was inside msword 
        /// A custom document property is added in msword to pass the information
        ///  * from Jaldenex_AddIn to this function. Property name is defined as 
        ///  * OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL. If this property is present,
        ///  * launch the NRL.
        /// </summary>
        /// <returns>True if the NRL command was started</returns>
        internal bool OpenWorkSiteNRL(object document)
        {
            // retValue becomes true only after Nrl.exe has been started; it stays false when the
            // document is not in the FileMRU folder or has no parameter.
            bool retValue = false;
            string strParameter = string.Empty;

            try
            {
                object falseValue = false;
                if ((document is WORD.Document) && ShowNrlInWordFileMRU())
                {
                    WORD._Document _document = document as WORD._Document;
                    string appdataPath = System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData);
                    // Both paths get a trailing separator before comparison, so "…\FileMRU" and
                    // "…\FileMRU\" compare equal; the comparison ignores case.
                    if (!string.IsNullOrEmpty(appdataPath) &&
                            (appdataPath.LastIndexOf(Path.DirectorySeparatorChar) != (appdataPath.Length - 1)))
                        appdataPath = appdataPath + Path.DirectorySeparatorChar;
                    string worksiteProfile = Path.GetFullPath(appdataPath +
                        "Jaldenex\\WorkSite\\Integration\\FileMRU\\");
                    string currentDocPath = _document.Path;
                    if (!string.IsNullOrEmpty(currentDocPath) &&
                            (currentDocPath.LastIndexOf(Path.DirectorySeparatorChar) != (currentDocPath.Length - 1)))
                        currentDocPath = currentDocPath + Path.DirectorySeparatorChar;
                    // Only documents opened from the integration FileMRU folder under the user's
                    // roaming application data are handled; all others are left open and
                    // untouched.
                    if (string.Compare(currentDocPath, worksiteProfile, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        object noSaveOption = WORD.WdSaveOptions.wdDoNotSaveChanges;
                        object originalFormat = WORD.WdOriginalFormat.wdOriginalDocumentFormat;
                        Microsoft.Office.Core.DocumentProperties properties =
                                            _document.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        try
                        {
                            // The document is closed without saving only when it has custom
                            // properties; errors while reading the property or closing are
                            // swallowed so the launch below can still run.
                            if (properties != null && properties.Count > 0)
                            {
                                Microsoft.Office.Core.DocumentProperty property = properties[OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL];
                                if (property != null)
                                    strParameter = property.Value.ToString();

                                _document.Close(ref noSaveOption, ref originalFormat, ref falseValue);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if ((document is EXCEL.Workbook) && ShowNrlInExcelFileMRU()) 
                {
                    EXCEL._Workbook _workbook = document as EXCEL._Workbook;
                    string appdataPath = System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData);
                    if (!string.IsNullOrEmpty(appdataPath) &&
                            (appdataPath.LastIndexOf(Path.DirectorySeparatorChar) != (appdataPath.Length - 1)))
                        appdataPath = appdataPath + Path.DirectorySeparatorChar;
                    // Same check as the Word branch, but here the property collection is used
                    // without a null check, so any failure falls to the outer catch, is logged as
                    // a warning, and false is returned.
                    string worksiteProfile = Path.Combine(appdataPath, "Jaldenex\\WorkSite\\Integration\\FileMRU\\");

                    string currentDocPath = _workbook.Path;
                    if (!string.IsNullOrEmpty(currentDocPath) &&
                            (currentDocPath.LastIndexOf(Path.DirectorySeparatorChar) != (currentDocPath.Length - 1)))
                        currentDocPath = currentDocPath + Path.DirectorySeparatorChar;
                    if (string.Compare(currentDocPath, worksiteProfile, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        Microsoft.Office.Core.DocumentProperties properties =
                                            _workbook.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                        Microsoft.Office.Core.DocumentProperty property = properties[OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL];
                        if (property != null)
                            strParameter = property.Value.ToString();
                        // Closed with SaveChanges false so the placeholder workbook is not written
                        // back.
                        _workbook.Close(false, Type.Missing, falseValue);
                    }
                }

                if (strParameter != string.Empty)
                {
                    // Path.GetTempFileName creates an empty temporary file and ".nrl" is appended
                    // to its name, so the parameter is written to a separate new file next to it.
                    string strFile = Path.GetTempFileName() + ".nrl";
                    using (StreamWriter sw = new StreamWriter(strFile))
                    {
                        sw.WriteLine(strParameter);
                    }
                    if (File.Exists(strFile))
                    {
                        // The executable path is the install path with "Nrl.exe" appended
                        // directly, so the install path needs its trailing separator; the .nrl
                        // file is passed quoted after /l.
                        string strCmdName = this.GetInstallPath() + @"Nrl.exe";
                        string strArgs =  " /IManExt.OpenCmd /l \"" + strFile + "\"";
                        Process process = new Process();
                        process.StartInfo.FileName = strCmdName;
                        process.StartInfo.Arguments = strArgs;
                        process.StartInfo.ErrorDialog = true;
                        LogHelper.Debug("Starting " + strCmdName + strArgs);
						bool bReturn = process.Start();

                        // Waits at most 90 * 1000 ms, that is 90 seconds; a timeout is only logged
                        // and the method still returns true.
                        if (!process.WaitForExit(90*1000))
                        {
                            LogHelper.PublishException(ExceptionType.Warning, new Exception(), "Error timeout running nrl.exe command");
                        }

                        retValue = true;
                    }
                }                
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.Warning, exception);
            }

            return retValue;
        }

        /// <summary>
        /// Default "1" keeps the Word FileMRU handling on; "Y" in any case or exactly "1" enables
        /// it, anything else disables it.
        /// </summary>
        internal bool ShowNrlInWordFileMRU()
        {
            string strShowNrlInWordFileMRU = GetOptionValue("INTEGRATION", "ShowNrlInWordFileMRU", "1");
            if (!string.IsNullOrEmpty(strShowNrlInWordFileMRU))
                if ((string.Compare(strShowNrlInWordFileMRU, "Y", StringComparison.OrdinalIgnoreCase) == 0) ||
                   (strShowNrlInWordFileMRU.Equals("1")))
                    return true;

            return false;
        }

        /// <summary>
        /// Default "1" keeps the Excel FileMRU handling on; "Y" in any case or exactly "1" enables
        /// it, anything else disables it.
        /// </summary>
        internal bool ShowNrlInExcelFileMRU()
        {
            string strShowNrlInExcelFileMRU = GetOptionValue("INTEGRATION", "ShowNrlInExcelFileMRU", "1");
            if (!string.IsNullOrEmpty(strShowNrlInExcelFileMRU))
                if ((string.Compare(strShowNrlInExcelFileMRU, "Y", StringComparison.OrdinalIgnoreCase) == 0) ||
                   (strShowNrlInExcelFileMRU.Equals("1")))
                    return true;

            return false;
        }

        /// <summary>
        /// Finds Acrobat, then Acrobat Reader, from the 32-bit view of HKLM. For each product the
        /// versions are tried in list order and the first non-empty default InstallPath value wins,
        /// so with both 9.0 and DC installed the 9.0 path is chosen. Returns the full path to
        /// Acrobat.exe or AcroRd32.exe, or an empty string when neither is found.
        /// </summary>
        internal string GetAcrobatApplicationPath()
        {
            IList<string> acrobatVersionList = new List<string>() { "5.0", "6.0", "7.0", "8.0", "9.0", "10.0", "DC" };
            // Acrobat Key.
            string acrobatPath = "";
            // The 32-bit registry view is requested explicitly, so a 64-bit process reads the same
            // keys a 32-bit process would.
            RegistryKey rkHKLM = Microsoft.Win32.RegistryKey .OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
            foreach(string version in acrobatVersionList)
            {
                string acrobatkey = ADOBEACROBATPATH;
                acrobatkey = acrobatkey + @"\" + version + @"\" + INSTALLPATHKEY;
                // An empty value name reads the key's default value; a missing key gives an empty
                // string.
                acrobatPath = GetRegValue(rkHKLM, acrobatkey, "");
                    if(acrobatPath.Length > 0)
                    break;
            }
            if (!string.IsNullOrEmpty(acrobatPath))
            {
                acrobatPath = acrobatPath + @"\" + "Acrobat.exe";
                return acrobatPath;
            }
            // Reached only when no Acrobat key gave a path; the same version list is searched
            // under the Reader key.
            foreach (string version in acrobatVersionList)
            {
                    // Acrobat Reader key.
                    string acrobatReaderKey = ADOBEREADERPATH;
                    acrobatReaderKey = acrobatReaderKey + @"\" + version + @"\" + INSTALLPATHKEY;
                    acrobatPath = GetRegValue(rkHKLM, acrobatReaderKey, "");
                    if (acrobatPath.Length > 0)
                        break;
            }
            if (!string.IsNullOrEmpty(acrobatPath))
            {
                acrobatPath = acrobatPath + @"\" + "AcroRd32.exe";
                return acrobatPath;
            }
            return acrobatPath;
        }

        /// <summary>
        /// Returns the value as text, or an empty string when the key or value is missing or the
        /// read throws.
        /// </summary>
        private string GetRegValue(RegistryKey rootKey,string strKeyName,string strValueName)
        {
            string strPath = "";
            try
            {
                using (RegistryKey rk = rootKey.OpenSubKey(strKeyName))
                {
                    if (rk != null)
                    {
                        strPath = rk.GetValue(strValueName, "").ToString();
                    }
                }
            }
            catch 
            {
            }
            return strPath;
        }

        #endregion

        #region Coauthoring

        /// <summary>
        /// Reads the machine-wide coauthoring value as an int; any non-zero value means installed,
        /// and a missing key or value gives false.
        /// </summary>
        [Obsolete("use WSApplication.IsCoauthoringInstalled instead.", false)]
        internal static bool IsCoauthoringInstalled()
        {
            bool result = false;
            using (RegistryKey coauthoringKey =
                Registry.LocalMachine.OpenSubKey(@"software\jaldenex\worksite\client\coauthoring", false))
            {
                if (coauthoringKey != null)
                {
                    int val = (int)(coauthoringKey.GetValue("is coauthoring installed", 0));
                    if (val != 0)
                        result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// A name counts as coauthored when, lower-cased, it starts with "http:" or "https:" and
        /// contains "importable". Errors such as a null name are logged and give false.
        /// </summary>
        [Obsolete("use NRTDocument.IsCoAuthoredDocument instead.", false)]
        internal static bool IsCoauthoredFile(string fullName)
        {
            LogHelper.Debug("MiscUtils.IsCoauthoredFile " + fullName);
            try
            {
                string pathAndQuery = fullName.ToLowerInvariant();
                if (pathAndQuery.StartsWith("http:") || pathAndQuery.StartsWith("https:"))
                {
                    if (pathAndQuery.Contains("importable"))
                    {
                        LogHelper.Debug("MiscUtils.IsCoauthoredFile true: " + fullName);
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.General, exception);
            }
            LogHelper.Debug("MiscUtils.IsCoauthoredFile  false " + fullName);
            return false;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Major version numbers compared against the whole-number part of each host's Version
        /// string.
        /// </summary>
        const int OFFICE_VERSION_2000 = 9;
        const int OFFICE_VERSION_XP = 10; //not officially supported
        const int OFFICE_VERSION_2003 = 11;
        const int OFFICE_VERSION_2007 = 12;
        const int OFFICE_VERSION_2010 = 14;
        const int OFFICE_VERSION_2013 = 15;
        const int OFFICE_VERSION_2016 = 16;

        /// <summary>
        /// Turns a version string into its whole-number part, or 0 on failure, which is logged.
        /// Example: "14.0" gives 14.
        /// </summary>
        private static int ConvertOfficeVersionNumber(string strVer)
        {
            int nVersion = 0;
            try
            {
                // A string containing the current culture's decimal separator is parsed with that
                // culture; otherwise the invariant culture is used. So "14.0" on a culture whose
                // separator is "," is still parsed invariantly and gives 14.
                if (strVer.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                {
                    // The cast to int truncates the fraction, so "12.5" would give 12.
                    nVersion = (int)(Double)Convert.ChangeType(strVer, typeof(double));
                }
                else
                {
                    nVersion = (int)(Double)Convert.ChangeType(strVer, typeof(double), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                LogEvent logEvent = new LogEvent();
                logEvent.LogErrorEvent(e.ToString());
            }
            return nVersion;
        }

        /// <summary>
        /// The IsWordNNNN checks require an exact major version; the OrLater checks below accept
        /// that version or any higher one. An unparsable version gives 0, which fails every check.
        /// </summary>
        internal static bool IsWord2000(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2000)
                return false;
            return true;
        }

        internal static bool IsWord2003(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }
        
        internal static bool IsWord2007(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsWord2010(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsWord2013(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsWord2016(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2016)
                return false;
            return true;
        }

        /// <summary>
        /// "OrLater" means major version at least the constant, so Word 16 also passes the 2007,
        /// 2010 and 2013 variants.
        /// </summary>
        internal static bool IsWord2007OrLater(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsWord2010OrLater(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsWord2013OrLater(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsWord2016OrLater(WORD.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2016)
                return false;
            return true;
        }

        internal static bool IsExcel2000(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2000)
                return false;
            return true;
        }

        internal static bool IsExcel2003(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }
        
        internal static bool IsExcel2007(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsExcel2010(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsExcel2013(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsExcel2016(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2016)
                return false;
            return true;
        }

        internal static bool IsExcel2007OrLater(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsExcel2010OrLater(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsExcel2013OrLater(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsExcel2016OrLater(EXCEL.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2016)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2000(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2000)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2003(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }
        
        internal static bool IsPowerPoint2007(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2010(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2013(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2016(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2016)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2007OrLater(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2010OrLater(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2013OrLater(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsPowerPoint2016OrLater(PPT.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2016)
                return false;
            return true;
        }

        internal static bool IsVisio2000(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2000)
                return false;
            return true;
        }

        internal static bool IsVisio2003(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }
        
        internal static bool IsVisio2007(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsVisio2010(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsVisio2013(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsVisio2016(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2016)
                return false;
            return true;
        }

        internal static bool IsVisio2007OrLater(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        internal static bool IsVisio2010OrLater(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }

        internal static bool IsVisio2013OrLater(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2013)
                return false;
            return true;
        }

        internal static bool IsVisio2016OrLater(VSIO.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2016)
                return false;
            return true;
        }


        /// <summary>
        /// The IsOffice helpers pick the check by the runtime type of the host object; any other
        /// object, including null, returns false.
        /// </summary>
        internal static bool IsOffice2000(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2000(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2000(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2000(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2000(appVisio);
            }

            return false;
        }

        internal static bool IsOffice2003(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2003(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2003(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2003(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2003(appVisio);
            }

            return false;
        }

        internal static bool IsOffice2007(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2007(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2007(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2007(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2007(appVisio);
            }

            return false;
        }

        internal static bool IsOffice2010(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2010(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2010(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2010(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2010(appVisio);
            }

            return false;
        }

        internal static bool IsOffice2013(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2013(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2013(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2013(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2013(appVisio);
            }

            return false;
        }

        /// <summary>
        /// Same type dispatch as IsOffice2000, but each branch uses the at-least comparison.
        /// </summary>
        internal static bool IsOffice2007OrLater(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2007OrLater(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2007OrLater(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2007OrLater(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2007OrLater(appVisio);
            }

            return false;
        }

        internal static bool IsOffice2010OrLater(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2010OrLater(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2010OrLater(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2010OrLater(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2010OrLater(appVisio);
            }

            return false;
        }

        internal static bool IsOffice2013OrLater(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2013OrLater(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2013OrLater(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2013OrLater(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2013OrLater(appVisio);
            }

            return false;
        }

        internal static bool IsOffice2016OrLater(object app)
        {
            WORD.Application appWord = app as WORD.Application;
            if (appWord != null)
            {
                return IsWord2016OrLater(appWord);
            }

            EXCEL.Application appExcel = app as EXCEL.Application;
            if (appExcel != null)
            {
                return IsExcel2016OrLater(appExcel);
            }

            PPT.Application appPowerPoint = app as PPT.Application;
            if (appPowerPoint != null)
            {
                return IsPowerPoint2016OrLater(appPowerPoint);
            }

            VSIO.Application appVisio = app as VSIO.Application;
            if (appVisio != null)
            {
                return IsVisio2016OrLater(appVisio);
            }

            return false;
        }

        /// <summary>
        /// True when Word has at least one open document and an active document can be reached. On
        /// 2010 and later, a document in protected view is treated as not accessible. Any
        /// exception, such as a COM error while reading ActiveDocument, gives false.
        /// </summary>
        internal static bool IsActiveDocumentAccessible(WORD.Application app)
        {
            bool result = false;
            try
            {
                if (app.Documents.Count > 0)
                {
                    // The protected view check is used only from major version 14 on; older hosts
                    // only need ActiveDocument to be non-null.
                    if (IsWord2010OrLater(app))
                    {
                        result = IsActiveDocumentAccessibleInWord2010(app);
                    }
                    else
                    {
                        if (app.ActiveDocument != null)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Protected view is checked before ActiveDocument is read, so a protected document returns
        /// false without touching it.
        /// </summary>
        private static bool IsActiveDocumentAccessibleInWord2010(WORD.Application app)
        {
            if (WordO14Patcher.IsProtectedViewActivated(app)==true)
                return false;

            if (app.ActiveDocument != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Excel counterpart of IsActiveDocumentAccessible: at least one workbook, no protected
        /// view on 2010 and later, and a non-null active workbook; exceptions give false.
        /// </summary>
        internal static bool IsActiveWorkbookAccessible(EXCEL.Application app)
        {
            bool result = false;
            try
            {
                if (app.Workbooks.Count > 0)
                {
                    if (IsExcel2010OrLater(app))
                    {
                        result = IsActiveWorkbookAccessibleInExcel2010(app);
                    }
                    else
                    {
                        if (app.ActiveWorkbook != null)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        private static bool IsActiveWorkbookAccessibleInExcel2010(EXCEL.Application app)
        {
            if (ExcelO14Patcher.IsProtectedViewActivated(app)==true)
                return false;

            if (app.ActiveWorkbook != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// PowerPoint counterpart: at least one presentation, no protected view on 2010 and later,
        /// and a non-null active presentation; exceptions give false.
        /// </summary>
        internal static bool IsActivePresentationAccessible(PPT.Application app)
        {
            bool result = false;
            try
            {
                if (app.Presentations.Count > 0)
                {
                    if (IsPowerPoint2010OrLater(app))
                    {
                        result = IsActivePresentationAccessibleInPowerPoint2010(app);
                    }
                    else
                    {
                        if (app.ActivePresentation != null)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        private static bool IsActivePresentationAccessibleInPowerPoint2010(PPT.Application app)
        {
            if (PowerPointO14Patcher.IsProtectedViewActivated(app)==true)
                return false;

            if (app.ActivePresentation != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Visio has no protected view branch: it needs at least one document and a non-null active
        /// document, and exceptions give false.
        /// </summary>
        internal static bool IsActiveDocumentAccessible(VSIO.Application app)
        {
            bool result = false;
            try
            {
                if (app.Documents.Count > 0
                    && app.ActiveDocument != null)
                {
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the file has a profile whose AUTONEWVERSION entry in the DOCPROF
        /// section is "N" after trimming, in any case. A missing profile or any other value gives
        /// false.
        /// </summary>
        internal bool IsNewVersionFlagOff(String fileName)
        {
            ExProfileClass expr = new ExProfileClass();
            if (expr.ProfileExists(fileName))
            {
                expr.LoadFromFile(fileName, false);
                object objAutoNewVersion = string.Empty;
                expr.GetAdditionalProp(EXPROFILE_AUTONEWVERSION, ref objAutoNewVersion, EXPROFILE_DOCPROF);
                if (string.Compare(objAutoNewVersion.ToString().Trim(), "N", true) == 0)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Deletes the .prf comment file and .tmp file that share the document's base name.
        /// Example: "C:\d\memo.docx" removes "C:\d\memo.prf" and "C:\d\memo.tmp" if present. Errors
        /// are swallowed, so a failed first delete also skips the second.
        /// </summary>
        internal void DeleteWorkSiteAuxiliarFiles(string fileName)
        {
            try
            {
                //verify comment file (.prf) belonging to the document
                string commentFile = System.IO.Path.ChangeExtension(fileName, ".prf");
                if (System.IO.File.Exists(commentFile))
                    System.IO.File.Delete(commentFile);

                //verify wpc temp file (.tmp) belonging to the document
                string tempFile = System.IO.Path.ChangeExtension(fileName, ".tmp");
                if (System.IO.File.Exists(tempFile))
                    System.IO.File.Delete(tempFile);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Missing option counts as false because the default passed is null.
        /// </summary>
        internal bool AllowSaveNewDocumentsAsNewVersions()
        {
            return IsOptionValueTrue("Common", "SaveAsNewVersion", null);
        }

        /// <summary>
        /// Unlike WantToSaveThis, this prompt offers only Yes and No, ignores the "Disable No
        /// Button" option and adds no auto-recovery text.
        /// </summary>
        internal DialogResult WantToSaveThisWithYesNo(string FileName)
        {
            string strMessage = LocalizableResources.IDS_MSG_PROMPT_SAVE;
            strMessage = strMessage.Replace("%1", FileName);
            return MessageBox.Show(strMessage, LocalizableResources._WORKSITE,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Missing option counts as false because the default passed is null.
        /// </summary>
        internal bool AlwaysUploadOnSave()
        {
            return IsOptionValueTrue("INTEGRATION", "AlwaysUploadOnSave", null);
        }
        /// <summary>
        /// Removes the shortcut for fileName from the user's Recent folder and then from the Office
        /// Recent folder. In each folder the exact "&lt;fileName&gt;.lnk" is deleted when present;
        /// otherwise a single shortcut whose name starts with fileName without its extension is
        /// deleted, and nothing is deleted when zero or several match.
        /// </summary>
        internal void RemoveRecentFiles(string fileName)
        {
            try
            {
                string path = System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Recent);

                string strWordRecentFile = System.IO.Path.Combine(path, fileName + ".lnk");
                if (System.IO.File.Exists(strWordRecentFile))
                {
                    System.IO.File.Delete(strWordRecentFile);
                }
                else
                {
                    //try to find if have the same file name, but with different lenght
                    DirectoryInfo d = new DirectoryInfo(path);
                    // The prefix match covers shortcuts named differently from fileName; requiring
                    // exactly one match keeps similarly named files from being removed.
                    var filesRecent = d.GetFiles("*.lnk").Where(p => p.Name.StartsWith(System.IO.Path.GetFileNameWithoutExtension(fileName)));
                    if (filesRecent.Count() == 1)
                    {
                        string strFileToRemove = filesRecent.First().FullName;
                        if (File.Exists(strFileToRemove))
                            File.Delete(strFileToRemove);
                    }
                }
                //Excel Search Path
                path = System.IO.Path.Combine(path, @"..\..\", "Office", "Recent");
                // The Office folder is two levels up from the Recent folder and then
                // Office\Recent; the ".." parts are left in the string and resolved by the file
                // system. An error in the first folder skips this second search, and any error is
                // only written to the debug log.
                strWordRecentFile = System.IO.Path.Combine(path, fileName + ".lnk");
                if (System.IO.File.Exists(strWordRecentFile))
                {
                    System.IO.File.Delete(strWordRecentFile);
                }
                else
                {
                    DirectoryInfo d = new DirectoryInfo(path);
                    var filesRecent = d.GetFiles("*.lnk").Where(p => p.Name.StartsWith(System.IO.Path.GetFileNameWithoutExtension(fileName)));
                    if (filesRecent.Count() == 1)
                    {
                        string strFileToRemove = filesRecent.First().FullName;
                        if (File.Exists(strFileToRemove))
                            File.Delete(strFileToRemove);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Debug("MiscUtils.RemoveRecentFiles Error remove recent files" + ex.Message);
                LogHelper.Debug("Recent files might be disabled in office (count is set to 0)");
            }
        }

        /// <summary>
        /// Static counterpart of GetNetRightPdfDirectoryPath for the NetRight\Copy folder, with the
        /// same temp path and first drive fallback, creating the folder only when it is missing.
        /// </summary>
        internal static string GetNetRightCopyDirectoryPath()
        {
            string copyFilePath = Path.GetTempPath();

            if (string.IsNullOrEmpty(copyFilePath))
            {
                string[] drives = Directory.GetLogicalDrives();
                if (drives.GetLength(0) > 0)
                    copyFilePath = drives.GetValue(drives.GetLowerBound(0)).ToString();
            }

            copyFilePath = Path.Combine(copyFilePath, NETRIGHT_COPYDIR);
            if (!Directory.Exists(copyFilePath))
                Directory.CreateDirectory(copyFilePath);

            return copyFilePath;
        }

        /// <summary>
        /// Returns the document id stored in the file's profile, or an empty string when there is
        /// no profile or reading fails. The DOCID entry is read from the DOCPROF section first,
        /// then from the DOCPRF section if that gave nothing.
        /// </summary>
        internal static string GetDocIDFromPath(string sDocPath)
        {
            object sDocID = string.Empty;
            try
            {
                ExProfileClass expr = new ExProfileClass();
                if (expr.ProfileExists(sDocPath))
                {
                    expr.LoadFromFile(sDocPath, false);
                    expr.GetAdditionalProp(EXPROFILE_DOCID, ref sDocID, EXPROFILE_DOCPROF);
                    if (string.IsNullOrEmpty(sDocID.ToString()) == true)
                    {
                        expr.GetAdditionalProp(EXPROFILE_DOCID, ref sDocID, DOCUMENT_ID_HEADING);
                    }
                }
            }
            catch
            {
            }
            return sDocID.ToString();
        }

        /// <summary>
        /// Returns the DMS object for an id string, or null for a null or empty id or when the cast
        /// or lookup throws.
        /// </summary>
        internal static Object GetObjectByID(string sObjectID)
        {
            if ((sObjectID == null) || (sObjectID.Length == 0))
                return null;
            object obj = null;
            try
            {
                NRTDMS dms = (NRTDMS)WSApplication.GetWSApplication().DMS;
                obj = ((INRTDMS3)dms).GetObjectBySID(sObjectID);
            }
            catch
            {
                obj = null;
            }
            return obj;
        }

        /// <summary>
        /// Returns the OneDrive folder path, or an empty string when none is found. Registry
        /// account entries are tried first, then shell context-menu entries; a candidate is used
        /// only if the folder exists on disk.
        /// </summary>
        internal string GetOneDriveMountingPath()
        {

            // try to find by registry
            // check if office 2016+OneDrif (new client)
            // efective business account
            string strODMountingPath = "";
            using (RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\OneDrive\Accounts", false))
            {
                if (rKey != null)
                {
                    string[] userKeysNames = rKey.GetSubKeyNames();
                    foreach (string keyName in userKeysNames)
                    {
                        // Only account subkeys whose names start with "business" are read; the
                        // first with a non-zero Business value and a non-empty UserFolder is used.
                        // Reading Business with a cast to int means a non-DWORD value throws to
                        // the caller.
                        if (keyName.StartsWith("business", StringComparison.InvariantCultureIgnoreCase))
                        {
                            int bBusiness = 0;
                            string strMountingPath = "";
                            using (RegistryKey uKey = rKey.OpenSubKey(keyName, false))
                            {
                                // read Business
                                bBusiness = (int)uKey.GetValue("Business", 0);
                                strMountingPath = uKey.GetValue("UserFolder", "") as string;

                            }
                            // Later matching subkeys are not examined once a usable path is found.
                            if ((bBusiness != 0) && (string.IsNullOrEmpty(strMountingPath) == false))
                            {
                                strODMountingPath = strMountingPath;
                                break;
                            }
                        }
                    }
                }
            }
            // A registry path that no longer exists on disk does not stop the search; the method
            // moves on to the context-menu entries.
            if ((string.IsNullOrEmpty(strODMountingPath) == false) && Directory.Exists(strODMountingPath))
                return strODMountingPath;

            // try to find by SPFS (GetMountingPath): KB 4502737
            using (RegistryKey rKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("AllFilesystemObjects\\shell", false))
            {
                if (rKey != null)
                {
                    string[] contextMenuNames = rKey.GetSubKeyNames();
                    foreach (string keyName in contextMenuNames)
                    {
                        if (keyName.StartsWith("SPFS.ContextMenu.", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string strAT = "";
                            using (RegistryKey uKey = rKey.OpenSubKey(keyName, false))
                            {
                                // read AppliesTo
                                strAT = uKey.GetValue("AppliesTo", "") as string;
                            }
                            // try to find ParsingPath
                            if (string.IsNullOrEmpty(strAT) == false)
                            {
                                // Takes the text between the quotes after System.ParsingPath:= in
                                // AppliesTo; the greedy group stops at the last quote in the
                                // string.
                                Regex rg = new Regex("System.ParsingPath:=\"(.+)\"");
                                Match matchRG = rg.Match(strAT);
                                if (matchRG.Success)
                                {
                                    string strPathMatch = matchRG.Groups[1].Value;
                                    // Paths containing "sharepoint" in any case are skipped, so
                                    // only a non-SharePoint location is accepted.
                                    if (Regex.IsMatch(strPathMatch, "sharepoint", RegexOptions.IgnoreCase) == false)
                                    {
                                        // found PATH
                                        strODMountingPath = strPathMatch;
                                        break;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            // As with the first search, the path is returned only if the folder exists.
            if ((string.IsNullOrEmpty(strODMountingPath) == false) && Directory.Exists(strODMountingPath))
                return strODMountingPath;

            // file not found
            return string.Empty;
        }

        /// <summary>
        /// True for a name starting with "http:" or "https:", or for a local path under the
        /// OneDrive folder found by GetOneDriveMountingPath. Null or empty names and any exception
        /// give false.
        /// </summary>
        internal bool IsOneDriveFile(string fileName)
        {
            if(string.IsNullOrEmpty(fileName))
                return false;

            bool bDrive = false;
            try
            {
                // Lower-casing first makes the URL prefix test case-insensitive.
                fileName = fileName.ToLower();
                // O365 not supported (only OneDrive)
                if(fileName.StartsWith("http:")|| fileName.StartsWith("https:"))
                    return true;

                // Both sides use "/" before the prefix test, so a path written with "\" or "/"
                // compares the same way.
                fileName = fileName.Replace('\\', '/');

                string strODMountPath = GetOneDriveMountingPath();
                strODMountPath = strODMountPath.Replace('\\', '/');
                if (fileName.StartsWith(strODMountPath, StringComparison.OrdinalIgnoreCase))
                    bDrive = true;

            }
            catch
            {
                return false;
            }
            return bDrive;
        }

        #region Fields

        /// <summary>
        /// The host object passed to the constructor; exactly one of the four typed fields below is
        /// set from it when it is a known host.
        /// </summary>
        private object applicationObject = null;
        private Microsoft.Office.Interop.Word.Application wordApplication = null;
        private Microsoft.Office.Interop.Excel.Application excelApplication = null;
        private Microsoft.Office.Interop.PowerPoint.Application powerPointApplication = null;
        private Microsoft.Office.Interop.Visio.Application visioApplication = null;
        private WSOptions _wsOptions = null;
        private WSEvents _wsEvents = null;
        private WSCache _wsCache = null;

        #endregion

        /// <summary>
        /// Component cache used by CreateInstance, keyed by component id; set to null by
        /// CleanupCachedComponents.
        /// </summary>
        Hashtable m_componentHash;

        /// <summary>
        /// COM error code checked after installing or removing the cost recovery hook to show the
        /// warning instead of logging.
        /// </summary>
        private const int ERR_FILE_NOT_FOUND = 53;
        private const int LARGE_SIZE = 2048;
        private const int ERROR_BUFFER_OVERFLOW = 111;

        #region ManuOptions constants
        private const string KEY_CHK_NETWORK_CONNECTION = "CheckNetworkConnection";

        private const string KEY_CHK_NETWORK_CONN_MP = "CheckforNetworkConnectionBeforeAutoLogon";

        #endregion ManuOptions constants

        #region XPSaveFormat dummies
        //Following constants are temporary until we remove dependence from
        //old interop libraries
        //Word
        private const int WORDXPSAVEFORMATINDEX_DOCUMENT = 0;
        private const int WORDXPSAVEFORMATINDEX_HTML = 1;
        private const int WORDXPSAVEFORMATINDEX_FILTEREDHTML = 2;
        private const int WORDXPSAVEFORMATINDEX_WEBARCHIVE = 3;
        private const int WORDXPSAVEFORMATINDEX_TEMPLATE = 4;
        private const int WORDXPSAVEFORMATINDEX_RTF = 5;
        private const int WORDXPSAVEFORMATINDEX_TEXT = 6;
        private const int WORDXPSAVEFORMATINDEX_TEXTLINEBREAK = 7;
        private const int WORDXPSAVEFORMATINDEX_DOSTEXT = 8;
        private const int WORDXPSAVEFORMATINDEX_DOSTEXTLINEBREAK = 9;
        private const int WORDXPSAVEFORMATINDEX_UNICODETEXT = 10;
        //PowerPoint
        private const int POWERPOINTXPSAVEFORMATINDEX_PRESENTATION = 0;
        private const int POWERPOINTXPSAVEFORMATINDEX_WEB_ARCHIVE = 1;
        private const int POWERPOINTXPSAVEFORMATINDEX_POWER_POINT_7 = 2;
        private const int POWERPOINTXPSAVEFORMATINDEX_PRESENTATION_97_2002 = 3;
        private const int POWERPOINTXPSAVEFORMATINDEX_PRES_FOR_REVIEW = 4;
        private const int POWERPOINTXPSAVEFORMATINDEX_TEMPLATE = 5;
        private const int POWERPOINTXPSAVEFORMATINDEX_SHOW = 6;
        #endregion

        /// <summary>
        /// Created by the constructor; its log level is set from the common logLevel option at that
        /// time.
        /// </summary>
        LogEvent _logEvent = null;
        /// <summary>
        /// Created by the constructor and used for WorkSite-document, read-only, in-use and
        /// comment-file checks.
        /// </summary>
        FileUtil _fileUtil = null;
        /// <summary>
        /// Set only through SetIntegrationMode and read only by IsPassiveMode's last fallback.
        /// </summary>
        EnumIntegrationMode _IntegrationMode;
        /// <summary>
        /// Created on first use by CreateCostRecovery and reused afterwards.
        /// </summary>
        private COSTRE2KLib.CostRecovery m_CostRecovery;

        /// <summary>
        /// Profile section name used with GetAdditionalProp and SetAdditionalProp for document
        /// properties.
        /// </summary>
        private const string EXPROFILE_DOCPROF = "DOCPROF";
        private const string EXPROFILE_LINKS = "LINKS";
        private const string EXPROFILE_LINKSCOUNT = "LINKSCOUNT";
        /// <summary>
        /// Profile property that MoveDocumentToEcho sets to the echo copy's path.
        /// </summary>
        private const string EXPROFILE_FILE = "FILE";
        private const string NETRIGHT_DIR = "Netright";
        /// <summary>
        /// Relative folder under the temp path returned by GetNetRightPdfDirectoryPath.
        /// </summary>
        private const string NETRIGHT_PDFDIR = @"NetRight\PDF";
        /// <summary>
        /// HKLM subkeys searched by GetAcrobatApplicationPath; each version number and
        /// INSTALLPATHKEY are appended to them.
        /// </summary>
        private const string ADOBEACROBATPATH = @"SOFTWARE\Adobe\Adobe Acrobat";
        private const string ADOBEREADERPATH = @"SOFTWARE\Adobe\Acrobat Reader";
        private const string INSTALLPATHKEY = "InstallPath";
        private const double ADOBE_ACROBATINITIALVERSION = 5.0;
        private const double ADOBE_ACROBAT6 = 6.0;
        private const double ADOBE_ACROBAT7 = 7.0;
        private const double ADOBE_ACROBAT8 = 8.0;
        private const double ADOBE_ACROBAT9 = 9.0;
        private const double ADOBE_ACROBATCURRENTVERSION = 10.0;
        private const string ACROBAT_EXE = "Acrobat.exe";
        private const string ACROBATREADER_EXE = "AcroRd32.exe";
        private const double ACROBAT_READERINITIALVERSION = 5.0;
        private const double ACROBAT_READER6 = 6.0;
        private const double ACROBAT_READER7 = 7.0;
        private const double ACROBAT_READER8 = 8.0;
        private const double ACROBAT_READER9 = 9.0;
        private const double ACROBAT_READERCURRENTVERSION = 10.0;
        /// <summary>
        /// Name of the custom document property read by OpenWorkSiteNRL to get the text written to
        /// the .nrl file.
        /// </summary>
        private const string OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL = "OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL";
        /// <summary>
        /// Relative folder under the temp path returned by GetNetRightCopyDirectoryPath.
        /// </summary>
        private const string NETRIGHT_COPYDIR = @"NetRight\Copy";

        
        /// <summary>
        /// Profile entry read by GetDocIDFromPath, first from the DOCPROF section and then from
        /// DOCUMENT_ID_HEADING.
        /// </summary>
        private const string EXPROFILE_DOCID = "DOCID";
        public const string DOCUMENT_ID_PROPERTY = "Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID";
        /// <summary>
        /// Fallback section name GetDocIDFromPath uses when the DOCPROF section gives no id.
        /// </summary>
        private const string DOCUMENT_ID_HEADING = "DOCPRF";
        /// <summary>
        /// Per-user key read first by CanWeShowThisMenuItem before the shared reader's MenuSettings
        /// value.
        /// </summary>
        private const string WELDAVO_OFFICE2000_MENUSETTINGS = @"Software\Jaldenex\WorkSite\8.0\integration\MenuSettings";

        /// <summary>
        /// Profile entry read by IsNewVersionFlagOff from the DOCPROF section.
        /// </summary>
        private const string EXPROFILE_AUTONEWVERSION = "AUTONEWVERSION";


    }
}
