/*
 * A COM-visible popup command that, for a folder chosen in the host, opens a filing-folder dialog
 * or runs it without UI. Initialize reads log settings from the user's registry, starts the shared
 * static log and keeps the host context. Update reads the selected folder from that context and
 * captures its session and database. It enables the command only if the folder has a name,
 * ServerSideFiling is on and the mode is not off-site. Execute checks access and create
 * permission, builds a label, path and default Exchange folder name, then hands them to
 * FilingFolder. Update sets selectedFolder; Execute uses it, then releases and clears it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using VelteTix.Worksite.Common.EmailAssist;
using FolderExt = Jaldenex.WorkSite.FileSite.WorkSiteFilingFolderExt;

namespace WorkSiteFilingFolderCmd
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true),
    Guid("CFAC11C8-7E24-42f5-9542-E461BDFD699F")]

    public class WorkSiteFilingFolderCmd : ICommand
    {
        /// <summary>
        /// Compared against the mode from GetAppModeEx. GetAppModeEx also forces this value when it
        /// detects the offline window.
        /// </summary>
        private const int           AppModeOffSite = 2;
        /// <summary>
        /// Debug.AddToLog writes a message only when its level is at or below the configured level.
        /// Status messages at level 4 therefore stay out of the log at the default level of 1.
        /// </summary>
        private const int           LogLevelStatus = 4;

        /// <summary>
        /// Holds the most recent mode result. Every GetAppModeEx call overwrites it.
        /// </summary>
        private int				    m_nAppMode;
        /// <summary>
        /// Update captures these from the selected folder's workspace or database, and Execute
        /// passes them to FilingFolder. They stay null until Update finds a folder with a workspace
        /// or database.
        /// </summary>
        private IManSession  		m_oSession;
        private IManDatabase 		m_oDatabase;
        /// <summary>
        /// Update sets this from the context. Execute may replace it with a shortcut's target, then
        /// releases it and sets it to null.
        /// </summary>
        private IManFolder          selectedFolder = null;
        /// <summary>
        /// Assigned in Execute while the display label is built, and released once the dialog
        /// returns.
        /// </summary>
        private IManWorkspace       selectedWorkspace = null;
        /// <summary>
        /// Holds the full server/database/…/folder path that Execute builds for FilingFolder.
        /// </summary>
        private string              tooltipMessage;
        private int		            mAccelerator;
        private Object	            mBitmap;
        private ContextItems        mContext;
        private string	            mHelpFile;
        private int		            mHelpID;
        private	string	            mHelpText;
        private string              mMenuText;
        private string	            mName;
        private int 	            mOptions;
        private int	                mStatus;
        private Commands            mSubCommands;
        private string              mTitle;
        private CommandType         mType;

        /// <summary>
        /// Defaults that stand when the registry holds no value; ReadLogInfo overwrites them.
        /// </summary>
        int logLevel = 1;
        int logCount = 5;
        string logLocation = "";
        /// <summary>
        /// Create on this instance sets Debug's static fields. That is why the static
        /// Debug.AddToLog calls across this class write to the same file.
        /// </summary>
        private Debug Log;

        //need this to get correct xml files
        void InitCulture()
        {
            // The regional culture name. It is also used as the UI culture when UseCulture is
            // non-zero.
            String currentCulture = System.Globalization.CultureInfo.CurrentCulture.Name;
            int useCulture = 0;
            //Read in UIculture
            string path = "Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config\\";
            try
            {
                Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
                Microsoft.Win32.RegistryKey pKey = null;
                pKey = currentUser.OpenSubKey(path, true);
                if (pKey != null)
                {
                    // A DWORD value unboxes to int. Any other registry type throws, and the catch
                    // leaves useCulture at 0.
                    useCulture = (null == pKey.GetValue("UseCulture")) ? 0 : (int)pKey.GetValue("UseCulture");
                    pKey.Close();
                }
            }
            catch
            {
            }

            String currentUICulture = "";
            // Example: with UI culture en-US and regional culture de-DE, UseCulture=0 yields en-US
            // and de-DE, while UseCulture=1 yields de-DE for both.
            if (useCulture == 0)
                currentUICulture = System.Globalization.CultureInfo.CurrentUICulture.Name;
            else
                currentUICulture = currentCulture;

            Debug.AddToLog(0, "Current Culture: " + currentCulture, "WorkSiteFilingFolderCmd::InitCulture");
            Debug.AddToLog(0, "Current CultureUI: " + currentUICulture, "WorkSiteFilingFolderCmd::InitCulture");

            // The UI culture is passed first and the formatting culture second.
            Jaldenex.WorkSite.FileSite.WorkSiteFilingFolderExt.Localization.SetCulture(currentUICulture, currentCulture);
        }

        /// <summary>
        /// Reads LogLevel, LogCount and LogLocation from the current user's config key. Any value
        /// that is missing keeps its field default of 1, 5 or "".
        /// </summary>
        void ReadLogInfo() {
            try
            {
                Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
                if (currentUser != null) {
                    string path = "Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config\\";
                    Microsoft.Win32.RegistryKey pKey = currentUser.OpenSubKey(path, false);
                    if (pKey != null) {
                        // The casts throw if a value is stored with another registry type, which
                        // jumps straight to the catch with the later values unread.
                        logLevel = (null == pKey.GetValue("LogLevel")) ? 1 : (int)pKey.GetValue("LogLevel");
                        logCount = (null == pKey.GetValue("LogCount")) ? 5 : (int)pKey.GetValue("LogCount");
                        logLocation = (null == pKey.GetValue("LogLocation")) ? "" : (string)pKey.GetValue("LogLocation");

                        pKey.Close();
                    }
                    currentUser.Close();
                }
            }
            catch
            {
                // Restores defaults after a failed read. Example: LogLevel stored as DWORD 0 is
                // read, then LogCount stored as a string throws; the catch resets logLevel to 1,
                // and logCount stays 5. A 0 that is read without any exception stays 0.
                if(logLevel == 0)
                    logLevel = 1;
                if (logCount == 0) 
                    logCount = 5;
                if (logLocation == null)
                    logLocation = "";
            }

        }

        /// <summary>
        /// ReadLogInfo must run before Create so the registry values reach the log. Before Create
        /// runs, Debug's file name is null and each AddToLog call fails silently inside its own
        /// catch.
        /// </summary>
        void InitializeLog() {
            ReadLogInfo();
            Log = new Debug();
            // An empty location makes Debug.GetLogPath build a Logs folder under the user's
            // application data folder. GetLogPath caches that path once it is set, so a later
            // Create with a different location keeps the first path.
            Log.Create(logLocation, logLevel, logCount);
        }

        /// <summary>
        /// True only when GetAppModeEx returns 2.
        /// </summary>
        bool IsOffSite()
        {
            bool bOffSite = false;

            if (GetAppModeEx() == AppModeOffSite)
                bOffSite = true;

            return bOffSite;
        }

        /// <summary>
        /// Runs the app-mode command against a fresh context and parses its "IManExt.AppMode" item
        /// as an int. If the item is missing or not numeric, or any other step throws, the result
        /// is 0.
        /// </summary>
        static int GetAppMode()
        {
            try
            {
                AppModeCmdClass appMode = new AppModeCmdClass();
                ContextItems context = new ContextItemsClass();
                appMode.Initialize(context);
                appMode.Execute();
                return Int32.Parse(appMode.Context.Item("IManExt.AppMode").ToString());
            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// Asks the command first and searches for the offline window only when that returns 0. A
        /// non-zero answer from the command is never overridden.
        /// </summary>
        int GetAppModeEx()
        {
            try
            {
                m_nAppMode = GetAppMode();

                //cases between weldaVo and other 3rd-party application add-in.

                // weldaVo Add-in will be able to detect whether you are in Online Mode or in Offline Mode. 

                // 3rd-party application which does not leverage weldaVo API. In this situation, weldaVo Add-in should have to 

                // recognize weldaVo who is sitting behind. So weldaVo Add-in will rely on the weldaVo offline window title text to 

                // determine the offline mode.

                // weldaVo offline window title can be changed by modifiying the resource DLL (weldaVo.x.y.z.exe.GEN). 

                // Users are recommended to use the English only (weldaVo.x.y.z.exe.GEN).         

                if (m_nAppMode == 0)
                {
                    EnumWindows ew = new EnumWindows();
                    // Looks for a top-level window by class or title "weldaVo_AppMode_Offline"; if
                    // one is found, the mode is forced to AppModeOffSite.
                    WindowInfo info = new WindowInfo(IntPtr.Zero, "", "weldaVo_AppMode_Offline");

                    ew.FindWindow(IntPtr.Zero, ref info);

                    // info is passed by ref so FindWindow can fill in Handle. If Handle stays
                    // IntPtr.Zero, the mode stays 0.
                    if (info.Handle != IntPtr.Zero)
                    {
                        m_nAppMode = AppModeOffSite;
                    }
                }

                return m_nAppMode;
            }
            catch
            {
                // On an exception the mode reads as 0, which IsOffSite treats as not off-site.
                m_nAppMode = 0;
            }

            return m_nAppMode;
        }
 
        /// <summary>
        /// Reads ServerSideFiling from the session's configuration data. It returns false when the
        /// session, the properties or the property is missing, or when any call throws. Update then
        /// disables the command.
        /// </summary>
        private bool getServerSideFiling()
        {
            bool value = false;
            //ServerSideFiling (0 = disable, 1 = enable)
            try
            {
                if (m_oSession != null && m_oSession != null)
                {
                    IManAdditionalProperties properties = m_oSession.ConfigurationData;
                    if (properties != null)
                    {
                        IManAdditionalProperty property = properties.ItemByName("ServerSideFiling");

                        if (property != null)
                        {
                            // ToUpper accepts "y" as well as "Y". Any other text, such as "yes" or
                            // "0", counts as disabled.
                            if (property.Value.ToUpper() == "Y" || property.Value.Equals("1"))
                            {
                                value = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                value = false;
            }

            return value;
        }

        /// <summary>
        /// Expands a comma-separated placeholder formula. Everything before the first "%custom"
        /// becomes a space-joined name, and the custom part becomes a dot-joined suffix in
        /// brackets. Example: "%workspace-name%,%folder-name%,%custom1%,%custom2%" with workspace
        /// "Matter A", folder "Pleadings" and custom values "1001" and "Lit" gives "Matter A
        /// Pleadings [1001.Lit]". IndexOf and Replace are case-sensitive, which is why Execute
        /// lower-cases the formula first.
        /// </summary>
        public string ParseExchangeFolderNameFormulaAndReplacePlaceHolders(string defaultExchangeFolderNameFormula, IManFolder selectedFolder)
        {
            //%workspace-name%,%folder-name%,%custom1%,%custom2%
            StringBuilder defaultName = new StringBuilder();

            //parse the outlook folder name
            int nCustom = defaultExchangeFolderNameFormula.IndexOf((@"%custom"));
            string wsName = "";
            string dbName = "";
            string fdName = "";

            string  NewExchangeFolderNameFormula = "";
            if (nCustom >= 0)
            {
                // The cut keeps the comma that came before "%custom"; the trim further down
                // removes it.
                NewExchangeFolderNameFormula = defaultExchangeFolderNameFormula.Substring(0, nCustom);
            }
            else {
                NewExchangeFolderNameFormula = defaultExchangeFolderNameFormula;
            }

            string sep = ",";
            string[] tokens = NewExchangeFolderNameFormula.Split(sep.ToCharArray());
            foreach (string s in tokens)
            {
                // Only tokens wrapped in % are looked up. Other text stays in the formula, and its
                // commas later become spaces.
                if (s.Length > 0 && s[0] == '%' && s[s.Length - 1] == '%')
                {
                    if (s.Equals("%workspace-name%", StringComparison.OrdinalIgnoreCase))
                    {
                        // The workspace is released as soon as its name has been read. The folder
                        // itself belongs to the caller and is not released here.
                        IManWorkspace workspace = selectedFolder.Workspace;
                        if (workspace != null)
                        {
                            wsName = String.Format("{0}", workspace.Name);
                            Marshal.ReleaseComObject(workspace);
                            workspace = null;
                        }
                        else {
                            //remove it from the beginning;
                            int n = NewExchangeFolderNameFormula.IndexOf((@"%workspace-name%"));
                            if (n >= 0)
                            {
                                int m = NewExchangeFolderNameFormula.IndexOf(',', n);
                                if (m >= 0)
                                {
                                    // Drops everything up to and including the first comma after
                                    // the placeholder. For example,
                                    // "%workspace-name%,%folder-name%" becomes "%folder-name%".
                                    NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Substring(m + 1);
                                }
                                else
                                {
                                    m = NewExchangeFolderNameFormula.LastIndexOf(',', n);
                                    if (m >= 0)
                                    {
                                        NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Substring(m);
                                    }
                                }
                            }

                        }

                    }
                    else if (s.Equals("%database-name%", StringComparison.OrdinalIgnoreCase))
                    {
                        // "%database-name%" is not in the built-in formula, but a registry formula
                        // may use it.
                        IManDatabase database = selectedFolder.Database;
                        if (database != null)
                        {
                            dbName = String.Format("{0}", database.Name);
                            Marshal.ReleaseComObject(database);
                            database = null;
                        }
                    }
                    else if (s.Equals("%folder-name%", StringComparison.OrdinalIgnoreCase))
                    {
                        fdName = String.Format("{0}", selectedFolder.Name);
                    }
                }
            }
            NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Trim(",".ToCharArray());
            // A placeholder that could not be resolved is replaced with an empty string, so the
            // formula never shows a raw "%...%".
            if (wsName != "")
            {
                NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Replace(@"%workspace-name%", wsName);
            }
            else
            {
                NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Replace(@"%workspace-name%", "");
            }
            if (dbName != "")
            {
                NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Replace(@"%database-name%", dbName);
            }
            else
            {
                NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Replace(@"%database-name%", "");
            }
            if (fdName != "")
            {
                NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Replace(@"%folder-name%", fdName);
            }
            else
            {
                NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Replace(@"%folder-name%", "");
            }
            // Commas become spaces: "Matter A,Pleadings" turns into "Matter A Pleadings". Only the
            // ends are trimmed, so an empty token in the middle leaves a double space.
            NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Replace(',', ' ');
            NewExchangeFolderNameFormula = NewExchangeFolderNameFormula.Trim();

            if (nCustom >= 0)
            {
                string remainHalf = defaultExchangeFolderNameFormula.Substring(nCustom, defaultExchangeFolderNameFormula.Length - nCustom);
                tokens = remainHalf.Split(sep.ToCharArray());
                foreach (string s in tokens)
                {
                    if (s.Length > 0 && s[0] == '%' && s[s.Length - 1] == '%')
                    {
                        // The 'm' that closes "%custom" marks where the number starts. In
                        // "%custom12%" the text between 'm' and the final '%' is "12". "%custom%"
                        // yields an empty index and is skipped here.
                        int start = s.IndexOf('m');
                        int end = s.LastIndexOf('%');
                        if (start >= 0 && end >= 0)
                        {
                            string index = s.Substring(start + 1, end - start - 1);
                            if (!string.IsNullOrEmpty(index))
                            {                                
                                // A non-numeric index such as "%customx%" throws FormatException
                                // outside the inner try, so it reaches Execute's catch and no
                                // dialog is shown.
                                int num = Convert.ToInt32(index);

                                IManWorkspace workspace = selectedFolder.Workspace;
                                if (workspace != null)
                                {
                                    try
                                    {
                                        // Worked number: "%custom1%" gives 24 + 1 = 25, which is
                                        // cast to imProfileAttributeID and looked up on the
                                        // workspace.
                                        int profileID = 24 + num;
                                        // A null attribute value throws on ToString. The catch
                                        // leaves the placeholder in place, and the cleanup loop
                                        // below removes it.
                                        string customString = String.Format("{0}", workspace.GetAttributeValueByID((imProfileAttributeID)profileID).ToString());

                                        if (customString != "")
                                        {
                                            remainHalf = remainHalf.Replace(s, customString);
                                        }
                                        else
                                        {
                                            // An empty value removes the placeholder together with
                                            // its trailing comma. The last token has no trailing
                                            // comma, so it is removed in the cleanup loop instead.
                                            remainHalf = remainHalf.Replace(s + ",", "");
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    Marshal.ReleaseComObject(workspace);
                                    workspace = null;
                                }
                            }
                        }
                    }
                }

                // tokens still holds the original placeholders, so any placeholder left unresolved
                // is erased. Example: "%custom1%,%custom2%" with only custom1 = "1001" becomes
                // "1001,", then "1001" after the trim.
                foreach (string s in tokens) {
                    remainHalf = remainHalf.Replace(s, "");
                }

                remainHalf = remainHalf.Trim(",".ToCharArray());
                // Separators between custom values become dots, so "1001,Lit" turns into
                // "1001.Lit".
                remainHalf = remainHalf.Replace(",", ".");

                // When nothing remains of the custom part, the brackets are left off.
                if (string.IsNullOrEmpty(remainHalf))
                {
                    defaultName.AppendFormat("{0}", NewExchangeFolderNameFormula);
                }
                else
                {
                    defaultName.AppendFormat("{0} [{1}]", NewExchangeFolderNameFormula, remainHalf);
                }
            }
            else
            {
                defaultName.AppendFormat("{0}", NewExchangeFolderNameFormula);
            }

            return defaultName.ToString();
        }

        /// <summary>
        /// Reads a DWORD from the current user's config key and passes it through to FilingFolder.
        /// A missing value, a value of another type, or any failure gives 0.
        /// </summary>
        public int getShowToFromExternalPartiesOption() {
            int value = 0;
            try
            {
                Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;

                if (currentUser != null)
                {
                    string path = "Software\\Jaldenex\\WorkSite\\8.0\\EMM\\Config\\";
                    Microsoft.Win32.RegistryKey pKey = null;
                    pKey = currentUser.OpenSubKey(path, true);

                    if (pKey != null)
                    {
                        value = (null == pKey.GetValue("ShowToFromExternalPartiesOption")) ? 0 : (int)pKey.GetValue("ShowToFromExternalPartiesOption");
                        pKey.Close();
                    }
                    currentUser.Close();
                }
            }
            catch
            {
                value = 0;
            }
            return value;
        }        
        
        /// <summary>
        /// Reads the formula from the machine-wide config key. A missing key, a missing or empty
        /// value, or a non-string value all fall back to the built-in four-placeholder formula.
        /// </summary>
        public string ReadDefaultExchangeFolderNameFormula() {
            string value = "%workspace-name%,%folder-name%,%custom1%,%custom2%";
            try
            {
                Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
                if (hklm != null)
                {
                    string path = @"SOFTWARE\Jaldenex\WorkSite\8.0\EMM\Config";
                    Microsoft.Win32.RegistryKey pKey = hklm.OpenSubKey(path);

                    if (pKey != null)
                    {
                        value = (string)pKey.GetValue("DefaultExchangeFolderName");
                        pKey.Close();
                    }
                    hklm.Close();
                }
            }
            catch
            {
                value = "%workspace-name%,%folder-name%,%custom1%,%custom2%";
            }

            if (string.IsNullOrEmpty(value))
            {
                value = "%workspace-name%,%folder-name%,%custom1%,%custom2%";
            }

            return value;
        }

        /// <summary>
        /// Climbs the Parent chain and puts each folder or workspace name in front, then the
        /// database and server names. Example: folder "Pleadings" in workspace "Matter A", database
        /// "Active", server "DMS01" gives "DMS01/Active/Matter A/Pleadings".
        /// </summary>
        protected string CreateFullFolderPath(IManDocumentFolder folder)
        {
            // Create the full path to the current folder
            string dPath = folder.Name;
            IManObject currFolder = folder.Parent;
            while (currFolder != null)
            {
                // Ancestors that are neither folders nor workspaces add no name, but the loop
                // still climbs through them.
                if (currFolder.ObjectType.ObjectType == imObjectType.imFolder)
                {
                    IManDocumentFolder docFolder =
                        (IManDocumentFolder)currFolder;

                    if (docFolder != null)
                        dPath = docFolder.Name + "/" + dPath;
                }
                else if (currFolder.ObjectType.ObjectType == imObjectType.imWorkspace)
                {
                    IManWorkspace wkSpace =
                    (IManWorkspace)currFolder;
                    if (wkSpace != null)
                        dPath = wkSpace.Name + "/" + dPath;
                }
                // Each ancestor is cast to IManFolder to reach its own Parent. The loop ends when
                // Parent returns null.
                IManFolder manFolder = (IManFolder)currFolder;
                if (manFolder != null)
                    currFolder = manFolder.Parent;
                else
                    currFolder = null;
            }
            // The database and session obtained here are released after their names are read. The
            // folder passed in is not released.
            IManDatabase manDatabase = folder.Database;
            if (manDatabase != null)
            {
                dPath = manDatabase.Name + "/" + dPath;
                IManSession manSession = manDatabase.Session;
                if (manSession != null)
                {
                    dPath = manSession.ServerName + "/" + dPath;
                    Marshal.ReleaseComObject(manSession);
                    manSession = null;
                }
                Marshal.ReleaseComObject(manDatabase);
                manDatabase = null;
            }
            return dPath;
        }

        /// <summary>
        /// Registers the command as a popup and starts it disabled until Update enables it. Any
        /// exception during setup is caught and discarded.
        /// </summary>
        public WorkSiteFilingFolderCmd()
        {
            try
            {
                Name = "WorkSiteFilingFolderExt.WorkSiteFilingFolderCmd";
                Title = Properties.Resources.WorkSiteFilingFolderCmdTitle;
                Type = CommandType.cmdPopup;
                Status = (int)CommandStatus.cmdDisabled;
                MenuText = Properties.Resources.WorkSiteFilingFolderCmdTitle;
                HelpText = Properties.Resources.WorkSiteFilingFolderCmdTitle;
                m_oSession = null;
                m_oDatabase = null;
            }
            catch (System.Exception exc)
            {
                string excString = exc.Message;
            }
        }

        /// <summary>
        /// The log is started first so that the entry messages that follow are written. The stored
        /// context is what Update and Execute read from.
        /// </summary>
        public void Initialize(ContextItems Context)
        {
            InitializeLog();

            Debug.AddToLog(0, "Enter Initialize", "AddToFilingFolders");

            mContext = Context;

            Debug.AddToLog(0, "Exit Initialize", "AddToFilingFolders");

        }

        /// <summary>
        /// Status is only raised to enabled here and never reset at the start. An enabled state
        /// from an earlier call carries over unless one of the checks below disables it.
        /// </summary>
        public void Update()
        {
            try
            {
                Debug.AddToLog(0, "Enter Update", "AddToFilingFolders");
                // A missing or null "SelectedNRTFolder" item throws here or on the Name access.
                // The catch logs it and leaves Status unchanged.
                selectedFolder = (IManFolder)mContext.Item("SelectedNRTFolder");
                if (selectedFolder.Name.Length > 0)
                {
                    Debug.AddToLog(LogLevelStatus, "Selected folder: " + selectedFolder.Name, "AddToFilingFolders");
                    Status = (int)CommandStatus.cmdEnabled;
                }

                if (Status == (int)CommandStatus.cmdEnabled)
                {
                    // The workspace's database takes precedence over the folder's own. If both are
                    // null, the session and database captured by an earlier call remain.
                    if (selectedFolder.Workspace != null)
                    {
                        m_oSession = selectedFolder.Workspace.Database.Session;
                        m_oDatabase = selectedFolder.Workspace.Database;
                    }
                    else if (selectedFolder.Database != null)
                    {
                        m_oSession = selectedFolder.Database.Session;
                        m_oDatabase = selectedFolder.Database;
                    } 
                    //Check ServerSideFiling setting
                    if (!getServerSideFiling())
                    {
                        Status = (int)CommandStatus.cmdDisabled;
                        Debug.AddToLog(LogLevelStatus, "ServerSideFiling is disabled" + selectedFolder.Name, "AddToFilingFolders");
                    }

                    // Either check alone can disable the command, and this one runs after the
                    // ServerSideFiling check.
                    if (IsOffSite())
                    {
                        Status = (int)CommandStatus.cmdDisabled;
                        Debug.AddToLog(LogLevelStatus, "Application Mode: Offsite...disable AddTofilingFolders..." + selectedFolder.Name, "AddToFilingFolders");
                    }
                }
            }
            catch (System.Exception exc)
            {
                string excString = exc.Message;
                Debug.AddToLog(0, "Exception: " + exc.Message, "AddToFilingFolders");
            }
            Debug.AddToLog(0, "Exit Update", "AddToFilingFolders");
         }

        public void Execute()
        {
            Debug.AddToLog(0, "Enter Execute", "AddToFilingFolders");

            try
            {
                bool noUI = false;
                bool leaveMessagesInOutlook = false;
                bool fileAsPrivate = false;              
                MAPIFolder selectedOutlookFolder = null;
                // Each option is read in its own try, so a missing or mistyped item keeps its
                // false or null default without skipping the others.
                try
                {
                    noUI = (bool)mContext.Item("AddToFilingFolders.NoUI");
                }
                catch
                {
                }
                try
                {
                    leaveMessagesInOutlook = (bool)mContext.Item("AddToFilingFolders.LeaveMessagesInOutlook");
                }
                catch
                {
                }
                try
                {
                    fileAsPrivate = (bool)mContext.Item("AddToFilingFolders.FileAsPrivate");
                }
                catch
                {
                }
                try
                {
                    selectedOutlookFolder = mContext.Item("AddToFilingFolders.SelectedOutlookFolder") as MAPIFolder;
                }
                catch
                {
                }

                // Null when Update has not set it since the last Execute released it.
                if (selectedFolder != null)
                {

                    Debug.AddToLog(LogLevelStatus, "checking selected folder permission...", "AddToFilingFolders");
                    AccessRight effectAccessRight = selectedFolder.EffectiveAccess;
                    // Only DeleteWrite or All access proceeds; any other level shows the
                    // permission warning.
                    if (effectAccessRight == AccessRight.imACLRightDeleteWrite || effectAccessRight == AccessRight.imACLRightAll)
                    {
                        //check database create privilege and folder write/save privilege
                        if (null != selectedFolder.Database &&
                            selectedFolder.Database.IsOperationAllowed(imDatabaseOperation.imCreateProfile))
                        {
                            // Only shortcuts whose target is a recent folder or a folder are
                            // resolved. The target then replaces selectedFolder, so the release at
                            // the end applies to the target.
                            if (selectedFolder.ObjectType.ObjectType == imObjectType.imFolderShortcut)
                            {
                                IManFolderShortcut folderShortcut = selectedFolder as IManFolderShortcut;
                                if (folderShortcut != null)
                                {
                                    if (folderShortcut.TargetType.ObjectType == imObjectType.imRecentFolder ||
                                        folderShortcut.TargetType.ObjectType == imObjectType.imFolder)
                                    {
                                        selectedFolder = (IManFolder)folderShortcut.Resolve();
                                    }
                                }
                            }

                            IManFolder parentFolder = selectedFolder.Parent;
                            string selectFolderVal = "";
                            string defaultExchangeFolderName = "";

                            string exchangeFolderNameFormula = ReadDefaultExchangeFolderNameFormula();
                            // Leading and trailing commas and spaces are trimmed. The formula is
                            // lower-cased on the next line so the case-sensitive placeholder
                            // matching works; the values filled in keep their own case.
                            exchangeFolderNameFormula = exchangeFolderNameFormula.Trim(", ".ToCharArray());
                           
                            defaultExchangeFolderName = ParseExchangeFolderNameFormulaAndReplacePlaceHolders(exchangeFolderNameFormula.ToLower(), selectedFolder);
                            IManDatabase selectedDatabase = selectedFolder.Database;
                            // Label shapes: with a folder as parent, "Matter A .../ Pleadings";
                            // with another kind of parent, "Matter A / Pleadings"; with no parent,
                            // "Matter A/Pleadings". The database name is used when there is no
                            // workspace.
                            if (parentFolder != null)
                            {
                                if (parentFolder.ObjectType.ObjectType == imObjectType.imFolder)
                                {
                                    selectedWorkspace = selectedFolder.Workspace;
                                    selectFolderVal =
                                        string.Format("{0} .../ {1}",
                                        selectedWorkspace != null ?
                                        selectedWorkspace.Name : selectedDatabase.Name,
                                        selectedFolder.Name);
                                }
                                else
                                {
                                    selectedWorkspace = selectedFolder.Workspace;
                                    selectFolderVal =
                                        string.Format("{0} / {1}",
                                        selectedWorkspace != null ?
                                        selectedWorkspace.Name : selectedDatabase.Name,
                                        selectedFolder.Name);
                                }
                            }
                            else
                            {
                                selectFolderVal =
                                    string.Format("{0}/{1}",
                                    selectedWorkspace != null ?
                                    selectedWorkspace.Name : selectedDatabase.Name,
                                    selectedFolder.Name);
                            }
                            // The direct cast throws if the folder is not an IManDocumentFolder,
                            // and the outer catch then logs the exception.
                            tooltipMessage = CreateFullFolderPath((IManDocumentFolder)selectedFolder);

                            Debug.AddToLog(LogLevelStatus, selectFolderVal, "AddToFilingFolders");

                            int showToFromExternalPartiesOption = getShowToFromExternalPartiesOption();

                            FolderExt.FilingFolder wspaceDlg =
                                    new FolderExt.FilingFolder(noUI, leaveMessagesInOutlook, fileAsPrivate, showToFromExternalPartiesOption, m_oSession, m_oDatabase, selectFolderVal,
                                    defaultExchangeFolderName, tooltipMessage, selectedFolder.Name, selectedFolder.ObjectID, selectedFolder.FolderID, selectedOutlookFolder);
                            // With noUI the filing runs without any window. Otherwise ShowDialog
                            // blocks until the dialog closes, so the releases below happen only
                            // after it is done.
                            if (noUI)
                            {
                                wspaceDlg.Execute();
                            }
                            else
                            {
                                wspaceDlg.ShowDialog();
                            }
                            if (selectedWorkspace != null)
                            {
                                Marshal.ReleaseComObject(selectedWorkspace);
                                selectedWorkspace = null;
                            }
                            if (selectedDatabase != null)
                            {
                                Marshal.ReleaseComObject(selectedDatabase);
                                selectedDatabase = null;
                            }

                        }
                        else
                        {
                            MessageBox.Show(string.Format(Properties.Resources.FolderPermissionWarningMessage, selectedFolder.Name),
                                                ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Properties.Resources.FolderPermissionWarningMessage, selectedFolder.Name),
                                            ResourceWrapper.Instance.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // The folder is released and cleared after both the permitted and the warning
                    // paths, so the next Execute depends on a fresh Update.
                    Marshal.ReleaseComObject(selectedFolder);
                    selectedFolder = null;
                }
            }

            catch (System.Exception exc)
            {
                string excString = exc.Message;
                // Logged at level 0, so the message is written whenever the log has been created.
                Debug.AddToLog(0, "Exception: " + exc.Message, "AddToFilingFolders");
            }
            Debug.AddToLog(0, "Exit Execute", "AddToFilingFolders");

        }

        //
        // IManExt.ICommand implementation
        //

        public string HelpText { get { return mHelpText; } set { mHelpText = value; } }

        public string Title { get { return mTitle; } set { mTitle = value; } }

        public string MenuText { get { return mMenuText; } set { mMenuText = value; } }

        public Object Bitmap { get { return mBitmap; } set { mBitmap = value; } }

        public int HelpID { get { return mHelpID; } set { mHelpID = value; } }

        /// <summary>
        /// Read-only; only Initialize sets the context.
        /// </summary>
        public ContextItems Context { get { return mContext; } }

        public Commands SubCommands { get { return mSubCommands; } set { mSubCommands = value; } }

        public string Name { get { return mName; } set { mName = value; } }

        public string HelpFile { get { return mHelpFile; } set { mHelpFile = value; } }

        public CommandType Type { get { return mType; } set { mType = value; } }

        public int Accelerator { get { return mAccelerator; } set { mAccelerator = value; } }
        
        /// <summary>
        /// The setter discards the value it is given, so Options always reads 0.
        /// </summary>
        public int Options { get { return mOptions; } set { mOptions = 0; } }

        /// <summary>
        /// Holds CommandStatus values cast to int; Update switches it between enabled and disabled.
        /// </summary>
        public int Status { get { return mStatus; } set { mStatus = value; } }
    }
}
