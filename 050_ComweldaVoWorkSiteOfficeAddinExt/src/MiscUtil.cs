/*
 * Shared helper code for an Office add-in that works with a document management library. It binds
 * to whichever Office host (Word, Excel, PowerPoint or Visio) it is first handed, then answers
 * questions about that host: its window handle, its active document path, whether it is embedded,
 * and whether a given application name matches it. SetupApplication sets the static host
 * references once, and the cursor, window-enabling, handle and container helpers read them, so a
 * host must be bound before those helpers do anything. Other members build link strings and
 * tooltips for documents and read settings from a shared static options collection or from
 * current-user registry keys. They also handle portable document copies after a save, either
 * flagging echo storage in the registry or pushing the saved path into the document's profile.
 */
using Microsoft.Office.Interop.Visio;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using WordApp = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPointApp = Microsoft.Office.Interop.PowerPoint.Application;
using IManExProfile = Com.Jaldenex.Worksite.IManExProfile;
using iManExInterfaces = Com.Jaldenex.Worksite.iManExt;
using Microsoft.Office.Interop.PowerPoint;
using RenreDex;
using Microsoft.Office.Interop;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.IManExProfile;
using System.Security.Cryptography;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        #region Fields
        private const string EXT_PROP = "EXT";
        private const int LARGE_SIZE = 2048;
        private const int _MAX_PATH = 260;
        private ContextItems _ContextItems;
        private ICommand FileOpenCmd;
        /// <summary>
        /// Column positions of the document list run 0 to 5 in this order, and the
        /// DEFAULTCOLUMNSIZE constants below give the matching default widths;
        /// DEFAULTCOLUMNSIZE_DATABASE is also reused as the class-name buffer size in
        /// EnumChildWndProc.
        /// </summary>
        public const int COLUMNPOSITION_FILENAME = 0;
        public const int COLUMNPOSITION_DATABASE = 1; 
        public const int COLUMNPOSITION_DOCNUMBER = 2;
        public const int COLUMNPOSITION_VERSION = 3;
        public const int COLUMNPOSITION_DESCRIPTION = 4;
        public const int COLUMNPOSITION_ALWAYSLATEST = 5;
        public const int COLUMNSETTINGS_WIDTHPOSITION = 1;
        public const int DEFAULTCOLUMNSIZE_FILENAME = 208;
        public const int DEFAULTCOLUMNSIZE_DATABASE = 80;
        public const int DEFAULTCOLUMNSIZE_DOCNUMBER = 42;
        public const int DEFAULTCOLUMNSIZE_VERSION = 42;
        public const int DEFAULTCOLUMNSIZE_DESCRIPTION = 92;
        public const int DEFAULTCOLUMNSIZE_ALWAYSLATEST = 52;
        private const string FILE_EXTENSION_PROFILE = "prf";
        internal const string PORTABLE_DIR = "NrPortbl";
        private const string ECHO_DIR = "NrtEcho";
        private const string HKCU = "HKEY_CURRENT_USER";
        private const string LINK_DIR = "Links";
        private const string NETRIGHT_DIR = "Netright";  
        private const string HEADING_OFFLINE = "OFFLINE"; 
        private const string KEYNAME_OFFSITE = "OFFSITE";
        private const string DOCOPENLOCATION_KEY_NAME = "DOCOPENLOCATION";
        private const string KEY_COMMANDS = "Commands";
        /// <summary>
        /// Shared options collection read by GetOptionValue, GetStaticOptionValue and
        /// IsPassiveMode; while it is null those methods fall back to their defaults or to false.
        /// </summary>
        private static WSOptions _wsOptions;
        #region IWL_FORMAT
        /// <summary>
        /// Pieces of the link string built by FormIWL: the prefix comes first, then name=value
        /// arguments joined by the separator.
        /// </summary>
        private const string IWL_PREFIX = "iwl:";
        private const string IWL_DATABASE_ARGUMENT = "lib=";
        private const string IWL_NUMBER_ARGUMENT = "num=";
        private const string IWL_VERSION_ARGUMENT = "ver=";
        private const string IWL_DMS_ARGUMENT = "dms=";
        private const string IWL_LATEST_ARGUMENT = "latest=";
        private const string IWL_ARGUMENT_SEPARATOR = "&&";
        #endregion
        private object _lCmdSelected;
        private object _selDocs;
        private string _folderLocation;
        private static bool _bUpdating = false;
        private const string DOCUMENT_ID_HEADING = "DOCPRF";
        /// <summary>
        /// Key and section names of the extended profile kept for a document;
        /// GetLocationFromProfile reads DOCOPENLOCATION from the DOCPROF section.
        /// </summary>
        private const string EXPROFILE_AUTONEWVERSION = "AUTONEWVERSION";
        private const string EXPROFILE_DOCPROF = "DOCPROF";
        private const string EXPROFILE_LINKS = "LINKS";
        private const string EXPROFILE_LINKSCOUNT = "LINKSCOUNT";
        private const string EXPROFILE_FILE = "FILE";
        private const string EXPROFILE_DOCID = "DOCID";
        private const string EXPROFILE_PARENTID = "PARENTID";
        private const string EXPROFILE_PARENTLIBRARYNAME = "PARENTLIBRARYNAME";
        private const string EXPROFILE_FILESIZE = "FILESIZE";
        private const string EXPROFILE_VERPROF = "VERPROF";
        private const string EXPROFILE_LOCALFILEMODIFIEDTIME = "LOCALFILEMODIFIEDTIME";
        private const string INVALID_ATTRIBUTE_PLACEHOLDER = "_";
        private const string NETRIGHT_FIXEDFORMATDIR = "NetRight\\FixedFormatFiles";
        private const string OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL = "OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL";
        private const string EXPROFILE_LOCALLINKS = "LOCALLINKS";
        public const string DOCUMENT_ID_PROPERTY = "Com.weldaVo.WorkSiteOfficeAddinExt.DocumentID";
        private const int COMPUTER_NAME_LENGTH = 15;
        private const string WELDAVO_OFFICE2000_MENUSETTINGS = "Software\\Jaldenex\\WorkSite\\8.0\\integration\\MenuSettings";
        private const int SHORT_USER_ID_LENGTH = 8;
        #endregion
        /// <summary>
        /// Office major version numbers compared against the converted host version; GetHWnd uses
        /// the XP value to choose between the host's own window handle property and a window-class
        /// search.
        /// </summary>
        private const int OFFICE_VERSION_2000 = 9;
        private const int OFFICE_VERSION_XP = 10;
        private const int OFFICE_VERSION_2003 = 11;
        private const int OFFICE_VERSION_2007 = 12;
        private const int OFFICE_VERSION_2010 = 14;
        private const int OFFICE_VERSION_2013 = 15;
        #region "Public functions"
        /// <summary>
        /// Switches whichever of Word and Excel is bound to the wait cursor; PowerPoint and Visio
        /// are left alone. Pair each call with EndWaitCursor. COM failures are logged rather than
        /// thrown, so a cursor change never interrupts the caller.
        /// </summary>
        internal static void BeginWaitCursor()
        {
            try
            {
                if (wordApplication != null)
                {
                    wordApplication.System.Cursor = Microsoft.Office.Interop.Word.WdCursorType.wdCursorWait;
                }
                if (excelApplication != null)
                {
                    excelApplication.Cursor = Microsoft.Office.Interop.Excel.XlMousePointer.xlWait;
                }
            }
            catch (System.Exception exc)
            {
                _logEvent.LogErrorEvent(exc.ToString());
            }

        }
        /// <summary>
        /// Runs after a file is saved and resolves the portable document behind the path. An echo
        /// document only marks echo storage as modified; any other found document gets the saved
        /// path written into its index attribute before its profile is updated.
        /// </summary>
        internal void PortablePostFileSave(string strFileName)
        {
            iPortable.INRTDocument objDoc = null;
            // A null result from the lookup reaches objDoc below; it is neither echoed nor
            // updated.
            objDoc = (iPortable.INRTDocument)GetPortableDocumentFromPath(strFileName);
            if (IsDocumentEcho(objDoc))
            {
                SetEchoModified();
            }
            else if (objDoc != null)
            {
                //CR 20100415: Ensure carrier code has updated indexes of local modifications, for ACL/Workspace filtering.
                object ErrMsg = null;
                // Set before UpdateProfile so that the profile update includes the new path.
                objDoc.SetAttributeValueByID(iPortable.AttributeID.COL_INDEX, (object)strFileName);
                objDoc.UpdateProfile(ref ErrMsg);
                //19 July 2012 - CR-WSO5-7069:Show the user a message if there are any
                //errors with carrier with updation of indexes.
                if (ErrMsg != null)
                {
                    // The warning's placeholders are filled as %1 description, %2 number and %3
                    // version, with number and version trimmed of surrounding spaces.
                    System.Windows.Forms.MessageBox.Show(
                        Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MSG_INFO24.Replace("%1",
                                                                         objDoc.Description).Replace("%2",
                                                                                                     objDoc.Number.
                                                                                                         ToString().
                                                                                                         Trim()).
                            Replace("%3", objDoc.Version.ToString().Trim()),
                        Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Returns true when the file's extension, lower-cased and without its dot, is one of the
        /// Word, Excel or PowerPoint formats listed below. For example, Report.DOCX gives docx and
        /// matches the Word list, while Report.doc matches none and yields false.
        /// </summary>
        internal bool IsCoauthoringSupported(String fileName)
        {
            string[] wordExtensions = { "docx", "dotx" };
            string[] excelExtensions = { "xlsx", "xlsm", "xlsb" };
            string[] pptExtensions = { "pptx", "ppsx", "potx", "pptm", "potm", "ppsm" };
            string fileExt = Path.GetExtension(fileName).TrimStart('.').ToLower();
            string supportedExt = string.Empty;

            //WORD
            try
            {
                // First throws when nothing matches; the empty catch leaves supportedExt empty so
                // the next list is tried.
                supportedExt = wordExtensions.First(p => p.Equals(fileExt));
            }
            catch { }

            if (!string.IsNullOrEmpty(supportedExt))
            {
                return true;
            }

            //EXCEL
            try
            {
                supportedExt = excelExtensions.First(p => p.Equals(fileExt));
            }
            catch { }

            if (!string.IsNullOrEmpty(supportedExt))
            {
                return true;
            }


            //PPT.
            try
            {
                supportedExt = pptExtensions.First(p => p.Equals(fileExt));
            }
            catch { }

            if (!string.IsNullOrEmpty(supportedExt))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the echo key for writing, creating it under the current user when absent, sets
        /// ECHO_MODIFIED and closes the key right after the write.
        /// </summary>
        internal void SetEchoModified()
        {
            RegistryKey echoKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\General\Echo", true);
            if (echoKey == null)
            {
                echoKey = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\General\Echo", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            if (echoKey != null)
            {
                //CR 20100416: Use a string because the .NET bool persistance uses a string that subsequently breaks the boolean parsing in C++.
                echoKey.SetValue("ECHO_MODIFIED", "Y");
                echoKey.Close();
            }
        }



        /// <summary>
        /// Check if we need to login to WorkSite at the beginning, the default behavior is currently to delay log in
        /// However, it can be overwritten through the registry  
        /// </summary>
        /// <returns></returns>
        public bool IsDelayedLogin()
        {
            // Defaults to 1, so login stays delayed unless the custom registry reader exists and
            // returns exactly 0; any nonzero value or a missing reader keeps the delayed
            // behaviour.
            int DelayedLogin = 1;
            if (_ReadRegCustom != null)
            {
                DelayedLogin = (int)_ReadRegCustom.QueryDWORDValue("integration\\Options\\DelayedLogin", (uint)DelayedLogin);
                if (DelayedLogin == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True only for a document that is the portable CustomDocument type and flags itself as
        /// echo; a null or other document gives false because the as cast yields null.
        /// </summary>
        internal bool IsDocumentEcho(iPortable.INRTDocument objDoc)
        {
            iPortable.CustomDocument objCustomDocument = objDoc as iPortable.CustomDocument;
            return (objCustomDocument != null && objCustomDocument.IsEchoDocument) ? true : false;
        }

        /// <summary>
        /// Creates a new portable session object on each call and asks it for the document stored
        /// at the path. Returns null when the session is not available, when the result is not an
        /// NRTDocument, or when any exception occurs; exceptions are logged.
        /// </summary>
        internal static NRTDocument GetPortableDocumentFromPath(string sFilePath)
        {
            try
            {
                iPortable.INRTIntegrationControl objNRTIntegrationControl = new iPortable.NRTPortableSessionClass() as iPortable.INRTIntegrationControl;
                if (objNRTIntegrationControl != null)
                {
                    return objNRTIntegrationControl.GetDocumentByPath(sFilePath) as NRTDocument;
                }
            }
            catch (System.Exception exc)
            {
                _logEvent.LogErrorEvent(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Builds a link string in the fixed order server, library, number, version, latest flag.
        /// For document 123 version 2 in library DB on server srv with boolAlwaysLatest false, the
        /// result is iwl:dms=srv&amp;&amp;lib=DB&amp;&amp;num=123&amp;&amp;ver=2&amp;&amp;latest=0.
        /// </summary>
        internal string FormIWL(IManDocument IManDoc, Boolean boolAlwaysLatest)
        {
            string strOut;
            strOut = IWL_PREFIX + IWL_DMS_ARGUMENT + IManDoc.Database.Session.ServerName + IWL_ARGUMENT_SEPARATOR;
            strOut += IWL_DATABASE_ARGUMENT + IManDoc.Database.Name + IWL_ARGUMENT_SEPARATOR;
            strOut += IWL_NUMBER_ARGUMENT + IManDoc.Number + IWL_ARGUMENT_SEPARATOR;
            strOut += IWL_VERSION_ARGUMENT + IManDoc.Version;
            if (boolAlwaysLatest)
                strOut += IWL_ARGUMENT_SEPARATOR + IWL_LATEST_ARGUMENT + "1";
            else
                strOut += IWL_ARGUMENT_SEPARATOR + IWL_LATEST_ARGUMENT + "0";
            return strOut;
        }

        /// <summary>
        /// Returns the document-open location stored in the DOCPROF section of the file's extended
        /// profile. Yields an empty string when no profile exists for the file or when loading or
        /// reading throws, because the catch discards every error.
        /// </summary>
        public string GetLocationFromProfile(string strFileName)
        {
            string location = string.Empty;
            try
            {
                ExProfile objExProfile = new ExProfile();
                if (objExProfile.ProfileExists(strFileName))
                {
                    objExProfile.LoadFromFile(strFileName, false);
                    // objLocation starts as the empty string and is passed by reference for
                    // GetAdditionalProp to fill.
                    object objLocation = location;
                    objExProfile.GetAdditionalProp(DOCOPENLOCATION_KEY_NAME, ref objLocation, EXPROFILE_DOCPROF);
                    return objLocation.ToString();
                }
            }
            catch { }
            return location;
        }

        /// <summary>
        /// Fills a localized tooltip template and turns each literal backslash-n sequence in it
        /// into a real line break. With boolAlwaysLatest the version is left out (%1 number, %2
        /// description); otherwise %1 is number, %2 version and %3 description. A null document
        /// gives an empty string.
        /// </summary>
        internal string FormIWLToolTip(IManDocument IManDoc, Boolean boolAlwaysLatest)
        {
            string strOutFormat = "";
            if (IManDoc == null)
                return strOutFormat;

            if (boolAlwaysLatest)
            {
                strOutFormat = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_IWL_TOOLTIP_FORMAT_WITHOUT_VERSIONERSION.Replace("\\n", Environment.NewLine);
                strOutFormat = strOutFormat.Replace("%1", IManDoc.Number.ToString());
                strOutFormat = strOutFormat.Replace("%2", IManDoc.Description);
            }
            else
            {
                strOutFormat = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_IWL_TOOLTIP_FORMAT_WITH_VERSION.Replace("\\n", Environment.NewLine);
                strOutFormat = strOutFormat.Replace("%1", IManDoc.Number.ToString());
                strOutFormat = strOutFormat.Replace("%2", IManDoc.Version.ToString());
                strOutFormat = strOutFormat.Replace("%3", IManDoc.Description);
            }
            return strOutFormat;
        }

        /// <summary>
        /// Counterpart to BeginWaitCursor that restores the Word and Excel cursors; failures here
        /// are swallowed without logging.
        /// </summary>
        internal static void EndWaitCursor()
        {
            try
            {
                if (wordApplication != null)
                {
                    wordApplication.System.Cursor = Microsoft.Office.Interop.Word.WdCursorType.wdCursorNormal;
                }
                if (excelApplication != null)
                {
                    excelApplication.Cursor = Microsoft.Office.Interop.Excel.XlMousePointer.xlDefault;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enables or disables the command bars of Word's main window. Returns false when Word is
        /// not bound or uses the ribbon. Otherwise it finds the thread that owns the window
        /// returned by GetHWnd and returns the result of enumerating that thread's windows.
        /// </summary>
        internal static bool EnableOfficeWindows(bool bEnable)
        {
            if (wordApplication == null)
                return false;
            if (IsRibbonControl(wordApplication))
            {
                return false;
            }
            else
            {
                uint procId;

                // The flag reaches the callbacks as an IntPtr holding 1 for enable or 0 for
                // disable, and EnumChildWndProc turns it back into a bool.
                return NativeMethods.EnumThreadWindows(NativeMethods.GetWindowThreadProcessId(GetHWnd(), out procId), EnumThreadWinProc, new System.IntPtr(Convert.ToInt32(bEnable)));
            }
        }
        /// <summary>
        /// Called for each top-level window of the thread; walks its child windows with the same
        /// flag and returns true so enumeration continues through every window.
        /// </summary>
        private static bool EnumThreadWinProc(IntPtr hwnd, IntPtr bEnable)
        {
            NativeMethods.EnumChildWindows(hwnd, new NativeMethods.Win32Callback(EnumChildWndProc), bEnable);
            return true;
        }

        /// <summary>
        /// Enables or disables a child window only when its class name, read into an 80-character
        /// buffer, is MsoCommandBar compared case-insensitively. Returns true so the enumeration
        /// goes on.
        /// </summary>
        private static bool EnumChildWndProc(IntPtr hwnd, IntPtr bEnable)
        {
            StringBuilder classData = new StringBuilder(DEFAULTCOLUMNSIZE_DATABASE);
            if (NativeMethods.GetClassName(hwnd, classData, classData.Capacity) != 0)
            {
                if (string.Compare(classData.ToString(), "MsoCommandBar", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    NativeMethods.EnableWindow(hwnd, System.Convert.ToBoolean(bEnable.ToInt32()));
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the main window handle of the bound host, checking Word, Excel, PowerPoint, then
        /// Visio, and returns IntPtr.Zero when none is bound. Word is found by window class plus
        /// caption, Visio by class alone.
        /// </summary>
        internal static IntPtr GetHWnd()
        {
            if (wordApplication != null)
                return NativeMethods.FindWindow("OpusApp", wordApplication.Caption);
            else if (excelApplication != null)
            {
                // From Office XP on, Excel exposes its handle directly; earlier versions are
                // located by the XLMAIN class and the caption.
                if (ConvertOfficeVersionNumber(excelApplication.Version) >= OFFICE_VERSION_XP)
                    return new IntPtr(excelApplication.Hwnd);
                else
                    return NativeMethods.FindWindow("XLMAIN", excelApplication.Caption);
            }
            else if (powerPointApplication != null)
            {
                // PowerPoint newer than XP exposes HWND. Older ones are searched by a frame class
                // built from the major version, so 9.0 gives PP9FrameClass and XP itself gives
                // PP10FrameClass; an empty major part also falls back to PP10FrameClass.
                if (ConvertOfficeVersionNumber(powerPointApplication.Version) > OFFICE_VERSION_XP)
                    return new IntPtr(powerPointApplication.HWND);
                string psClassName = "PP";
                string psVersion = powerPointApplication.Version;
                string iOfficeVer = psVersion.Substring(0, psVersion.IndexOf("."));
                if (iOfficeVer == "")
                    psClassName = "PP10FrameClass";
                else
                    psClassName = "PP" + iOfficeVer + "FrameClass";
                return NativeMethods.FindWindow(psClassName, null);
            }
            else if (visioApplication != null)
            {
                return NativeMethods.FindWindow("VISIOA", null);
            }
            else
            {
                return IntPtr.Zero;
            }

        }

        /// <summary>
        /// Looks up OptionKey inside the option named ItemName in the shared options and returns
        /// its value as text. The default comes back when the options are not loaded, when either
        /// name is null, or when the item or key is not found.
        /// </summary>
        internal string GetOptionValue(string ItemName, string OptionKey, string defaultValue)
        {
            if (_wsOptions == null || ItemName == null || OptionKey == null)
                return defaultValue;

            IWSOption wsOption = _wsOptions.ItemByName(ItemName);

            if (wsOption != null)
                if (wsOption.OptionNameValueCollection != null)
                {
                    IWSOptionKeys wsOptionKeys = wsOption.OptionNameValueCollection;
                    if (wsOptionKeys != null)
                    {
                        IWSItem wsItem = wsOptionKeys.ItemByName(OptionKey);
                        if (wsItem != null)
                            return wsItem.Object.ToString();
                    }
                }
            return defaultValue;
        }

        /// <summary>
        /// Same lookup as GetOptionValue, for static members that have no instance.
        /// </summary>
        internal static string GetStaticOptionValue(string ItemName, string OptionKey, string defaultValue)
        {
            if (_wsOptions == null || ItemName == null || OptionKey == null)
                return defaultValue;

            IWSOption wsOption = _wsOptions.ItemByName(ItemName);

            if (wsOption != null)
                if (wsOption.OptionNameValueCollection != null)
                {
                    IWSOptionKeys wsOptionKeys = wsOption.OptionNameValueCollection;
                    if (wsOptionKeys != null)
                    {
                        IWSItem wsItem = wsOptionKeys.ItemByName(OptionKey);
                        if (wsItem != null)
                            return wsItem.Object.ToString();
                    }
                }
            return defaultValue;
        }

        /// <summary>
        /// Returns the registry path of the Common key, built from the common/productKey option, or
        /// a fixed default path when that option is empty. Otherwise a leading backslash is removed
        /// and, unless the text already contains common in any case, common is appended as a last
        /// component: Software\A\5.0 becomes Software\A\5.0\common, and Software\A\ becomes
        /// Software\A\common.
        /// </summary>
        internal string GetWorkSiteMPRegistryCommonKey()
        {
            string subkey = GetOptionValue("common", "productKey", "");
            if (string.IsNullOrEmpty(subkey))
                return @"Software\Jaldenex\WorkSiteMP\5.0\Common";
            else
            {
                if (subkey.IndexOf("\\") == 0)
                    subkey = subkey.Substring(1);
                if (subkey.ToLower().IndexOf("common") < 0)
                {
                    if (subkey.LastIndexOf("\\") == subkey.Length - 1)
                        subkey += "common";
                    else
                        subkey += @"\common";
                }
                return subkey;
            }
        }

        /// <summary>
        /// Reports passive mode, which means GUIMode equals Corporate in any case, and returns
        /// false at once when the shared options are not loaded. A GUIMode value in the current
        /// user's integration options key decides the result when present; the INTEGRATION/GUIMode
        /// option is consulted only when that value is absent or the read fails.
        /// </summary>
        internal bool IsPassiveMode(object applicationObject)
        {
            bool bPassive = false;
            if (_wsOptions == null)
                return bPassive;
            bool CheckRelease = false;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\integration\Options\", false))
                {
                    if (key != null)
                    {
                        object mode = key.GetValue("GUIMode");
                        if (mode != null)
                        {
                            if (string.Compare(mode.ToString(), "Corporate", StringComparison.OrdinalIgnoreCase) == 0)
                                bPassive = true;
                            else
                                bPassive = false;
                            CheckRelease = true;
                        }
                    }
                }
            }
            catch { }
            if (!CheckRelease)
            {
                string strMode = GetOptionValue("INTEGRATION", "GUIMode", null);
                if (!string.IsNullOrEmpty(strMode) && strMode.ToLower() == "Corporate".ToLower())
                {
                    bPassive = true;
                }
            }
            return bPassive;
        }

        /// <summary>
        /// Checks the bound host against a name or a list of names. A null or empty name means no
        /// restriction and returns true. A list separated by | or by a comma, found after the first
        /// character, passes if any entry matches, so Word|Excel passes inside Excel; a single name
        /// must match on its own.
        /// </summary>
        internal static bool ApplicationExists(object applicationObject, string sAppName)
        {
            if (sAppName == null || sAppName.Length == 0)
                return true;

            // Check Separated String 
            string[] values = null;
            // The | separator wins: when both separators appear, the text is split on | only, so
            // Word,Excel|Visio yields the entries Word,Excel and Visio.
            if (sAppName.IndexOf("|") > 0)
                values = sAppName.Split('|');
            else if (sAppName.IndexOf(",") > 0)
                values = sAppName.Split(',');

            if (values != null && values.Length > 0)
            {
                bool bViable = false;
                for (int i = 0; i < values.Length; i++)
                {
                    if (IsValidApplication(applicationObject, values[i]))
                    {
                        bViable = true;
                        break;
                    }
                }
                if (!bViable)
                    return false;
            }
            else if (!IsValidApplication(applicationObject, sAppName))
                return false;
            return true;
        }

        /// <summary>
        /// Returns the full path of the active document for whichever host type the object is, or
        /// an empty string when no document is available or a COM call throws.
        /// </summary>
        internal static string GetActiveDocumentPath(object applicationObject)
        {
            string path = "";
            try
            {
                if (applicationObject is WordApp.Application)
                {
                    WordApp.Application roApp = applicationObject as Microsoft.Office.Interop.Word.Application;
                    WordApp.Document doc = null;
                    // Normal windows take priority; a document open only in Protected View is
                    // reached through the active protected-view window instead.
                    if (roApp.Windows.Count > 0)
                    {
						doc = roApp.ActiveDocument;
                    }
                    else if (roApp.ProtectedViewWindows.Count > 0)
                    {
                        doc = roApp.ActiveProtectedViewWindow.Document;
                    }
                    if (doc != null)
                    {
                        path = doc.FullName;
                    }
                }
                if (applicationObject is Excel.Application)
                {
                    Excel.Application roApp = applicationObject as Microsoft.Office.Interop.Excel.Application;
                    Excel.Workbook wBook = null;
                    if (roApp.Windows.Count > 0)
                    {
						wBook = roApp.ActiveWorkbook;
                    }
                    else if (roApp.ProtectedViewWindows.Count > 0)
                    {
                        wBook = roApp.ActiveProtectedViewWindow.Workbook;
                    }
                    if (wBook != null)
                        path = wBook.FullName;
                }
                if (applicationObject is PowerPointApp)
                {
                    PowerPointApp roApp = applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                    Presentation pres = null;
                    if (roApp.Windows.Count > 0)
                    {
						pres = roApp.ActivePresentation;
                    }
                    else if (roApp.ProtectedViewWindows.Count > 0)
                    {
                        pres = roApp.ActiveProtectedViewWindow.Presentation;
                    }
                    if (pres != null)
                        path = pres.FullName;
                }
                // Visio has no protected-view fallback, so only a document in a normal window is
                // reported.
                if (applicationObject is Microsoft.Office.Interop.Visio.Application)
                {
                    Microsoft.Office.Interop.Visio.Application roApp = applicationObject as Microsoft.Office.Interop.Visio.Application;
                    Microsoft.Office.Interop.Visio.Document objDoc = null;
                    if (roApp.Windows.Count > 0)
                        objDoc = roApp.ActiveDocument;
                    if (objDoc != null)
                        path = objDoc.FullName;
                }
            }
            catch
            {
            }
            return path;
        }

        /// <summary>
        /// Binds the shared host reference that matches the object's type. Binding happens once: if
        /// any of the four references is already set, later calls return without change, even when
        /// handed a different host.
        /// </summary>
        internal static void SetupApplication(object applicationObject)
        {
            if (applicationObject == null)
                return;
            if (wordApplication != null || excelApplication != null || powerPointApplication != null || visioApplication != null)
                return;
            try
            {
                if (applicationObject is WordApp.Application)
                    wordApplication = applicationObject as Microsoft.Office.Interop.Word.Application;
                if (applicationObject is Excel.Application)
                    excelApplication = applicationObject as Microsoft.Office.Interop.Excel.Application;
                if (applicationObject is PowerPointApp)
                    powerPointApplication = applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                if (applicationObject is Microsoft.Office.Interop.Visio.Application)
                    visioApplication = applicationObject as Microsoft.Office.Interop.Visio.Application;
            }
            catch { }
        }
        /// <summary>
        /// Binds the host if none is bound yet, then checks the trimmed name against the bound
        /// host, all case-insensitive: Word or Winword, Excel, PPT or PowerPoint, and Visio. Null
        /// or empty input gives false.
        /// </summary>
        internal static bool IsValidApplication(object applicationObject, string sAppName)
        {
            if (string.IsNullOrEmpty(sAppName) || applicationObject == null)
                return false;

            sAppName = sAppName.Trim();
            SetupApplication(applicationObject);
            // Finding correct application
            if (wordApplication != null && (string.Compare(sAppName, "Word", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(sAppName, "Winword", StringComparison.OrdinalIgnoreCase) == 0))
                return true;
            if (excelApplication != null && string.Compare(sAppName, "Excel", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (powerPointApplication != null && (string.Compare(sAppName, "PPT", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(sAppName, "PowerPoint", StringComparison.OrdinalIgnoreCase) == 0))
                return true;
            if (visioApplication != null && string.Compare(sAppName, "Visio", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Decides whether the host is running embedded in another container, for example Word
        /// serving as an email editor. The first bound host, in the order Word, Excel, PowerPoint,
        /// Visio, decides. With no documents open the answer is false, and COM failures also count
        /// as false.
        /// </summary>
        internal static bool IsOperatingInsideOtherContainer(object applicationObject)
        {
            if (IsWordOperatingAsEmailEditor(applicationObject))
                return true;
            if (wordApplication != null)
            {
                if (wordApplication.Documents.Count == 0)
                    return false;
                try
                {
                    // Word counts as embedded only when its active document has a container and
                    // the application window is hidden.
                    if (wordApplication.ActiveDocument.Container != null && !wordApplication.Visible)
                        return true;
                    return false;
                }
                catch { return false; }
            }
            if (excelApplication != null)
            {
				bool bIsEmbeddedExcel = false;
				Excel.Workbook activeWkbk = null;
                try
                {
					if (excelApplication.Workbooks.Count > 0)
					{
						activeWkbk = excelApplication.ActiveWorkbook;
						if (activeWkbk != null)
						{
							// A workbook counts as embedded when Excel reports it in place or when
							// its name contains Worksheet in starting at the second character.
							if (activeWkbk.IsInplace || activeWkbk.Name.IndexOf("Worksheet in") == 1)
							{
								bIsEmbeddedExcel = true;
							}
						}
					}
                }
                catch { }
				finally
				{
					// The workbook reference is released in finally so it is freed on both the
					// success and the exception path.
					ComReleaseStatic(activeWkbk);
                }
				return bIsEmbeddedExcel;
            }
            if (powerPointApplication != null)
            {
                if (powerPointApplication.Presentations.Count == 0)
                    return false;
                try
                {
                    return powerPointApplication.ActivePresentation.Container != null;
                }
                catch { return false; }
            }
            if (visioApplication != null)
            {
                if (visioApplication.Documents.Count == 0)
                    return false;
                try
                {
                    return visioApplication.ActiveDocument.Container != null;
                }
                catch { return false; }
            }
            return false;
        }
        #endregion
    }
}
