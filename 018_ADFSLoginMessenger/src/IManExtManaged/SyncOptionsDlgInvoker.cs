/*
 * Implements a COM menu command that opens a sync options dialog for the sessions of the current
 * document-management object. The host calls Initialize with a context collection, Update to set
 * Status, and Execute when the command is chosen. Update sets Status to 0 (enabled) only when the
 * offsite component is installed, the application is not in offsite mode, and some session's
 * server has AutoLogin set to y in the current user's registry. Otherwise it sets 1, and on an
 * error it leaves Status unchanged. Execute reads the object from the context again and shows the
 * dialog when it has sessions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Offsite;
using Com.Jaldenex.MobileMode.Interfaces;
using Microsoft.Win32;

namespace IManExtManaged
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("IManExtManaged.SyncOptionsDlgInvoker")]
    public class SyncOptionsDlgInvoker : ICommand
    {
        const int tempVirtKey = 0x00010000;
        const int tempNoInvert = 0x00020000;
        const int tempShift = 0x00040000;
        const int tempControl = 0x00080000;
        const int tempAlt = 0x00100000;

        private const string KEY_WORKSITE_OFFSITE = @"Software\\Jaldenex\\WorkSite\\OffSite\\";

        /// <summary>
        /// Names under which the host stores items in the context collection; IsOffSiteMode and
        /// Update look items up by these names.
        /// </summary>
        public const string g_bstrSelectedNRTDocuments = "SelectedNRTDocuments";
        public const string g_bstrSelectedIManContents = "SelectedIManContents";
        public const string g_bstrSelectedIManObjects = "SelectedIManObjects";
        public const string g_bstrSelectedNRTSessions = "SelectedNRTSessions";
        public const string g_bstrNRTSessions = "NRTSessions";
        public const string g_bstrIManDestinationObject = "IManDestinationObject";
        public const string g_bstrDestinationObject = "DestinationObject";
        public const string g_bstrSelectedFolderObject = "SelectedFolderObject";
        public const string g_bstrSelectedIManObject = "SelectedIManObject";
        public const string g_bstrSelectedIManSession = "SelectedIManSession";
        public const string g_bstrNRTDMS = "NRTDMS";
        public const string g_bstrIMANDMS = "IMANDMS";
        public const string g_bstrKnownAppMode = "KnownAppMode";
        public const string g_bstrAppMode = "IManExt.AppMode";
        public const string g_bstrAppModeOperation = "IManExt.AppMode.Operation";
        public const string g_bstrAppModeCollaborativeModeSwitch = "IManExt.AppMode.CollaborativeModeSwitch";

        /// <summary>
        /// A resource lookup that throws is swallowed, so construction completes; Status is set to
        /// the disabled value 1 unless an earlier assignment throws.
        /// </summary>
        public SyncOptionsDlgInvoker()
        {
            try
            {
                Name = "IManExtManaged.SyncOptionsDlgInvoker";
                Title = IManExtManagedLocalizableResources.IDS_SyncOptions;
                Type = CommandType.cmdMenuItem;
                Status = 1;

                MenuText = IManExtManagedLocalizableResources.IDS_SyncOptions; 
                HelpText = IManExtManagedLocalizableResources.IDS_HelpText;
            }
            catch(Exception ex)
            {
                string err = ex.Message;
            }
        }

        
        /// <summary>
        /// First reads the known mode item from the context. If reading or casting it throws, runs
        /// the app-mode command to compute the mode, and in restricted mode treats the first
        /// selected object that reports itself portable as offsite. Any failure in that fallback
        /// gives false.
        /// </summary>
        public bool IsOffSiteMode()
        {
            bool nIsOffsite = false;

            try
            {
                enumAppMode appMode = (enumAppMode)mContext.Item(g_bstrKnownAppMode);
                if (appMode == enumAppMode.APP_MODE_OFFSITE)
                    nIsOffsite = true;
            }
            catch
            {
                try
                {
                    AppModeCmd cmd = new AppModeCmdClass();

                    // The switch item is present only while the mode command runs; afterwards the
                    // computed mode is read back from the context.
                    mContext.Add(g_bstrAppModeCollaborativeModeSwitch, true);
                    cmd.Initialize(mContext);
                    cmd.Update();
                    cmd.Execute();
                    mContext.Remove(g_bstrAppModeCollaborativeModeSwitch);
                    enumAppMode appMode = (enumAppMode)mContext.Item(g_bstrAppMode);
                    if (appMode == enumAppMode.APP_MODE_RESTRICTED)
                    {
                        // Single-object items are tried in a fixed order, and the first non-null
                        // one wins.
                        object selectedObj = null;
                        selectedObj = mContext.Item(g_bstrIMANDMS);
                        if (selectedObj == null)
                            selectedObj = mContext.Item(g_bstrNRTDMS);

                        if (selectedObj == null)
                            selectedObj = mContext.Item(g_bstrSelectedIManSession);

                        if (selectedObj == null)
                            selectedObj = mContext.Item(g_bstrSelectedIManObject);

                        if (selectedObj == null)
                            selectedObj = mContext.Item(g_bstrSelectedFolderObject);

                        if (selectedObj == null)
                            selectedObj = mContext.Item(g_bstrIManDestinationObject);

                        if (selectedObj == null)
                            selectedObj = mContext.Item(g_bstrDestinationObject);

                        if (selectedObj == null)
                            selectedObj = mContext.Item(g_bstrNRTSessions);

                        // Then the array items are tried, each only while the previous one is
                        // empty; the first element of the first non-empty array is used.
                        if (selectedObj == null)
                        {
                            Array arrayParam = null;
                            arrayParam = (Array)mContext.Item(g_bstrSelectedNRTSessions);
                            if (arrayParam.Length == 0)
                                arrayParam = (Array)mContext.Item(g_bstrSelectedIManObjects);
                            if (arrayParam.Length == 0)
                                arrayParam = (Array)mContext.Item(g_bstrSelectedIManContents);
                            if (arrayParam.Length == 0)
                                arrayParam = (Array)mContext.Item(g_bstrSelectedNRTDocuments);

                            if(arrayParam.Length > 0)
                                selectedObj = arrayParam.GetValue(0);
                        }


                        IOSPortable oSPortable = null;
                        if (selectedObj != null)
                        {
                            // The cast throws if the object does not implement IOSPortable, and
                            // the surrounding catch turns that into false.
                            oSPortable = (IOSPortable)selectedObj;
                        }
                        
                        if( (oSPortable != null) && (oSPortable.IsPortable()))
                        {
                            nIsOffsite = true;
                        }
                    }
                }
                catch
                {
                }
            }
            return nIsOffsite;
        }

        bool IsOffSiteInstalled()
        {
            bool isOffSiteInstalled = false;

            // Asks a registry-reading COM class whether the offsite component is installed.
            RenreDex.IRegReadSpecialized regReadSpecialized = new RenreDex.ReadRegCustomClass();
            if (regReadSpecialized != null)
            {
                isOffSiteInstalled = regReadSpecialized.IsOffSiteInstalled;
            }
            return isOffSiteInstalled;
        }
       
        // For Sync Options dialog, launch the sync options handling dialog
        void ShowSyncOptionsDialog()
        {
            // Does nothing when there are no sessions; Execute's catch absorbs any error raised
            // here.
            if (m_dms.Sessions.Count == 0)
                return;

            // A fresh modal form is created for each showing and given the live session
            // collection.
            m_frmOptions = new WsSyncOptionsForm();
            m_frmOptions.WorksiteSessions = m_dms.Sessions;
            m_frmOptions.ShowDialog();
        }

        
         
        private Jaldenex.Worksite.Offsite.WsSyncOptionsForm m_frmOptions = null;
        /// <summary>
        /// Filled by Update on first use, while Execute overwrites it from the context every time.
        /// </summary>
        private Com.Jaldenex.WorkSite.weldaVo.IManDMS m_dms = null;

        /// <summary>
        /// Must run before Update or Execute, because both read items through mContext.
        /// </summary>
        public void Initialize(ContextItems Context)
        {
            mContext = Context;
        }


        /// <summary>
        /// Sets Status for the host: 0 enables the menu item and 1 disables it.
        /// </summary>
        public void Update()
        {
            try
            {
                if (IsOffSiteInstalled() && !IsOffSiteMode())
                {
                    if (m_dms == null)
                    {
                        m_dms = (Com.Jaldenex.WorkSite.weldaVo.IManDMS)(mContext.Item(g_bstrNRTDMS));
                    }
                    // m_dms can be null in some hosts
                    if (m_dms != null)
                    {
                        // Stops at the first auto-login server, since one such session is enough
                        // to enable the command.
                        foreach (IManSession session in m_dms.Sessions)
                        {
                            if (isAutoLoginServer(session.ServerName))
                            {
                                mStatus = 0;   // 0 = enabled, 1 = disabled

                                return;
                            }
                        }
                    }
                    // With no auto-login server, or no document-management object, the command
                    // stays disabled.
                    mStatus = 1;
                }
                else
                {
                    mStatus = 1;
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed, leaving Status as it was before the call.
                string err = ex.Message;
            }
        }

      

   
        
        public void Execute()
        {
            try
            {
                // Reloaded from the context on every run rather than relying on the value cached
                // by Update.
                m_dms = (Com.Jaldenex.WorkSite.weldaVo.IManDMS)(mContext.Item(g_bstrNRTDMS));
                ShowSyncOptionsDialog();
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
        }

        string mHelpText;
        public string HelpText
        {
            get { return mHelpText; }
            set { this.mHelpText = value; }
        }
        string mTitle;
        public string Title
        {
            get { return mTitle; }
            set { this.mTitle = value; }
        }
        string mMenuText;
        public string MenuText
        {
            get { return mMenuText; }
            set { this.mMenuText = value; }
        }
        object mBitmap;
        public object Bitmap
        {
            get { return mBitmap; }
            set { this.mBitmap = value; }
        }
        int mHelpID;
        public int HelpID
        {
            get { return mHelpID; }
            set { this.mHelpID = value; }
        }
        ContextItems mContext;
        public ContextItems Context
        {
            // Read-only here; only Initialize sets it.
            get { return mContext; }
        }
        Commands mSubCommands;
        public Commands SubCommands
        {
            get { return mSubCommands; }
            set { this.mSubCommands = value; }
        }
        string mName;
        public string Name
        {
            get { return mName; }
            set { this.mName = value; }
        }
        string mHelpFile;
        public string HelpFile
        {
            get { return mHelpFile; }
            set { this.mHelpFile = value; }
        }
        CommandType mType;
        public CommandType Type
        {
            get { return mType; }
            set { this.mType = value; }
        }
        int mAccelerator;
        public int Accelerator
        {
            get { return mAccelerator; }
            set { this.mAccelerator = value; }
        }
        int mOptions;
        public int Options
        {
            get { return mOptions; }
            set { mOptions = 0; }
        }
        int mStatus;
        public int Status
        {
            get { return mStatus; }
            set { this.mStatus = value; }
        }


        /// <summary>
        /// Opens the server's key under the current user's registered-servers path, with spaces
        /// trimmed from the name, and returns true only when its AutoLogin value is y in either
        /// case. A missing key, a missing value or a non-string value throws inside the try and
        /// gives false; for example, Y gives true and yes gives false.
        /// </summary>
        private bool isAutoLoginServer(string strServerName)

        {
            bool bRes = false;

            try
            {
                if (!string.IsNullOrEmpty(strServerName))
                {
                    String sRegKey = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\";
                    sRegKey += strServerName.Trim();

                    RegistryKey pKey = Registry.CurrentUser.OpenSubKey(sRegKey, true);

                    // Read the registry and evaluate TRUE/ FALSE for CommandFlag (Hide/Show)
                    String strAutoLogin = (string)pKey.GetValue("AutoLogin");
                    bRes = (strAutoLogin.ToLower() == "y");

                    pKey.Close();
                }

            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

}
}
