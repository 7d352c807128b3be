/*
 * Puts a custom icon on Outlook folders that are mapped in the document-management system, using a
 * timer so the work runs in short slices on the UI thread. The constructor reads paint settings
 * and the folder suffix from the registry, loads the icon and localized folder names, and resolves
 * the Inbox and its mailbox root. DoSubClassing stores the DMS and starts a 5-second timer. Each
 * tick calls SetIconsForOutlookFolderEx, which loads the mapped folder entry IDs once through
 * getFolderMapEntryIDs, opens each folder by ID and passes it to SetFolderIcon. A pass that runs
 * past its time budget saves its position and re-arms the timer; the timer and the COM references
 * are released once the work finishes or the pass limit is reached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using stdole;
using weldaVo.Worksite.Common.EmailAssist;
using Com.Jaldenex.WorkSite.weldaVo;
using WorkSiteEmailManagement.Properties;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace WorkSiteEmailManagement
{
    internal class OutlookTreePaint
    {
        #region Private Member Variables

        private nint m_hWndExplorer = IntPtr.Zero;
        private Outlook.Application m_oApplication;
        private Outlook.NameSpace m_spNameSpace;
        private Outlook.MAPIFolder m_fldDefault;
        private nint m_hWndTree = IntPtr.Zero;
        private string m_sMailBoxName = string.Empty;
        private Debug m_oLog;

        /// <summary>
        /// Set from the first two characters of the registry's Outlook version string, for example
        /// "16.0" gives 16, which is then cast to the enum.
        /// </summary>
        private OutlookVersion OutlookVersion = OutlookVersion.Outlook2013;
        private Debug Log
        {
            get { return m_oLog; }
        }
        private RegistryHandler m_oRegistry;
        private RegistryHandler Registry
        {
            get { return m_oRegistry; }
            set { m_oRegistry = value; }
        }
        private bool m_bHebrew = false;
        private string m_sAllMailFolder = "Mail Folders";
        private string m_sFolderList = "Folder List";
        private string m_sFolderSuffix = "";
        private string m_sFavorites = "Favorites";
        private System.Windows.Forms.Timer m_oPaintTimer;
        private StdPicture m_oPicture;
        /// <summary>
        /// True unless a pass was cut short or the DMS was not yet available; the tick handler
        /// tears the timer down when it is true.
        /// </summary>
        private bool m_bTimerStop = true;
        /// <summary>
        /// Resume position used by SetIconsInBatch: a 1-based index into the top-level folders of
        /// the mailbox root.
        /// </summary>
        private int m_nIndex = 1;
        private bool m_bPaintInBatch = true;
        /// <summary>
        /// Time budget in seconds for one painting pass; the registry value replaces this default
        /// in the constructor.
        /// </summary>
        private int m_nPaintInterval = 5;
        /// <summary>
        /// Counts painting passes, starting at 1 and raised once per pass that reached the mapping
        /// list. With m_nPaintCycle 2, the first pass makes it 2 and the second makes it 3, which
        /// exceeds 2 and stops the timer even if folders remain.
        /// </summary>
        private int m_nPainterCnt = 1;
        private int m_nPaintCycle = 2;
        private string m_sOutlookFavoritesSuffix = Resources.OutlookFavoritesSuffix;
        /// <summary>
        /// Tick count at the start of the current pass; elapsed time is measured from here across
        /// the whole pass, not per folder.
        /// </summary>
        private long m_lPrevTicks = 0;
        #endregion
        public Connect m_oConnect;

        #region Constructor & Destructors
        ~OutlookTreePaint()
        {
            if (m_oPaintTimer != null)
            {
                m_oPaintTimer.Stop();
                m_oPaintTimer.Tick -= new System.EventHandler(m_oPaintTimer_Tick);
                m_oPaintTimer.Dispose();
                m_oPaintTimer = null;
            }
        }
        /// <summary>
        /// COnstructor ,creates the object for OutlookTreePaint and initialize the member variables.
        /// </summary>
        /// <param name="oConnect">Dummy object to access EmailAssist.Connect Methods</param>
        /// <param name="_OutlookApp">The outlook application object handler.</param>
        /// <param name="_Registry">The registry handler object.</param>
        /// <param name="_Log">Our log object</param>
        public OutlookTreePaint(Connect oConnect, Outlook.Application _OutlookApp, RegistryHandler _Registry, global::weldaVo.Worksite.Common.EmailAssist.Debug _Log)
        {
            try
            {
                // Each of the three objects is required; a failure here is thrown into the catch
                // below, which logs it, so the constructor never throws to its caller.
                if (_OutlookApp == null || _Registry == null || _Log == null)
                {
                    Log.Add(0,
                            "Invalid parameters passed: " + ((_OutlookApp == null)
                                                                 ? "_OutlookApp"
                                                                 : (_Registry == null)
                                                                       ? "_Registry"
                                                                       : "_Log"),
                            "OutlookTreePaint.OutlookTreePaint");
                    throw new Exception();
                }
                m_oConnect = oConnect;
                m_oApplication = _OutlookApp;
                this.Registry = _Registry;
                if (_Log != null)
                    m_oLog = _Log;

                OutlookVersion =
                    (OutlookVersion)Convert.ToInt32(RegistryHandler.OutlookVersion.Substring(0, 2));

                m_sFolderSuffix = Registry.getFolderSuffix();
                // Upper-cased once here so SetFolderIcon can match it against an upper-cased
                // folder name without regard to case.
                m_sFolderSuffix = m_sFolderSuffix.ToUpper();

                m_bPaintInBatch = m_oRegistry.GetPaintInBatchProcess();
                m_nPaintInterval = m_oRegistry.GetPaintInterval();
                m_nPaintCycle = m_oRegistry.GetPaintRunCycleMax();

                m_oPicture = (StdPicture)m_oConnect.getImages("FolderWorksite");
                // The localized names replace the English defaults only when Mui initializes;
                // otherwise the defaults stay and the failure is only logged.
                if (Mui.Instance.Initialize(OutlookVersion, Registry, Log))
                {
                    m_sAllMailFolder = Mui.Instance.AllMailFolder;
                    m_sFolderList = Mui.Instance.FolderList;
                    m_sFavorites = Mui.Instance.Favorites;
                    // Masking with 1023 keeps the primary language ID of a Windows LCID; for
                    // example 1037 & 1023 = 13, the primary ID for Hebrew.
                    m_bHebrew = (13 == (Mui.Instance.OfficeMUILangId & 1023));
                }
                else
                {
                    Log.Add(1, "Could not Create/Initialize Mui", "OutlookTreePaint.OutlookTreePaint");
                }

                m_spNameSpace = m_oApplication.GetNamespace("MAPI");
                if (m_spNameSpace != null)
                {

                    // The Inbox is only a way into the default store: its Parent, read below, is
                    // the mailbox root folder.
                    m_fldDefault = m_spNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                }

                // Thrown into the local catch, so fields set after this point stay at their
                // defaults.
                if (m_fldDefault == null)
                    throw new Exception("Could not get default folder");

                string ssOutlookRootName = ((Outlook.MAPIFolder)m_fldDefault.Parent).Name;
                m_sMailBoxName = ssOutlookRootName.Trim();

                int nHyphenIndex = ssOutlookRootName.IndexOf('-');
                if (-1 != nHyphenIndex)
                {
                    // Keeps the text up to and including the hyphen and one more character, taken
                    // from the untrimmed name; "Mailbox - X" has its hyphen at 8 and yields
                    // "Mailbox - ". If the hyphen is the last character, Substring throws and the
                    // catch logs it.
                    m_sMailBoxName = ssOutlookRootName.Substring(0, nHyphenIndex + 2);
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception: " + ex.Message + ex.StackTrace, "OutlookTreePaint.OutlookTreePaint");
            }
            return;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Set the required settings to subclass Windows messages.
        /// </summary>
        /// <returns>bool</returns>
        public bool DoSubClassing(DMS oDMS, nint _hWndExplorer)
        {
            bool bOK = true;
            try
            {
                m_oDMS = oDMS;
                m_oPaintTimer = new System.Windows.Forms.Timer();
                m_oPaintTimer.Interval = 5000;
                m_oPaintTimer.Tick += new System.EventHandler(m_oPaintTimer_Tick);
                m_oPaintTimer.Start();
            }
            catch (System.Exception ex)
            {
                bOK = false;
                Log.Add(0, "Exception: " + ex.Message + ex.StackTrace, "OutlookTreePaint.DoSubClassing");
            }
            return bOK;
        }

        void m_oPaintTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Returning here skips the stop check below, so the timer keeps ticking until the
                // add-in's connection work has finished.
                if (!weldaVo.Worksite.Common.EmailAssist.Connect.IsOnConnectionComplete)
                {
                    Log.Add(4, "OnConnection is still running, wait...", "OutlookTreePaint");
                    return;
                }

                Log.Add(4, "PaintTimerTick : Running", "OutlookTreePaint");
                // A configured cycle count of zero or less paints nothing and marks the timer to
                // stop on this same tick.
                if (m_nPaintCycle > 0)
                {
                    SetIconsForOutlookFolderEx();
                }
                else
                {
                    m_bTimerStop = true;
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "Exception: " + ex.Message + ex.StackTrace, "OutlookTreePaint.PaintTimer");
            }
            // Reached after every painting tick, including one whose work threw, so the timer is
            // torn down as soon as a pass finishes or the pass limit is exceeded.
            if (m_bTimerStop || m_nPainterCnt > m_nPaintCycle)
            {
                if (m_oPaintTimer != null)
                {
                    Log.Add(4, "PaintTimerTick : Stopped", "OutlookTreePaint");
                    if (m_oPaintTimer != null)
                    {
                        m_oPaintTimer.Stop();
                        m_oPaintTimer.Tick -= new System.EventHandler(m_oPaintTimer_Tick);
                        m_oPaintTimer.Dispose();
                        m_oPaintTimer = null;                        
                    }

                    try
                    {
                        // Releases the COM objects the constructor obtained; after this,
                        // SetIconsForOutlookFolder and SetIconsInBatch find them null and return
                        // without painting.
                        if (m_fldDefault != null)
                        {
                            Marshal.ReleaseComObject(m_fldDefault);
                            m_fldDefault = null;
                        }
                        if (m_spNameSpace != null)
                        {
                            Marshal.ReleaseComObject(m_spNameSpace);
                            m_spNameSpace = null;
                        }
                        m_oApplication = null;
                    }
                    catch (Exception ex)
                    {
                        Log.Add(1, "Error: " + ex.ToString(), "OutlookTreePaint.PaintTimer");
                    }
                }
            }
        }
        #endregion

        #region Private Methods
 

        /// <summary>
        /// Runs one time-sliced painting pass over the mapped folder entry IDs, starting where the
        /// previous pass stopped. It assumes m_oApplication and m_oPaintTimer are still set, which
        /// holds while the timer is alive.
        /// </summary>
        private void SetIconsForOutlookFolderEx() 
        {
            try
            {
                // The list is static and loaded at most once once it is non-null; an empty list is
                // cached as well, so later passes do not query the DMS again.
                if (s_folderMapEntryIDs == null)
                {
                    s_folderMapEntryIDs = getFolderMapEntryIDs();
                }

                if (s_folderMapEntryIDs == null)
                {
                    // Counter starts at 1 and is shared across instances: the failing fetches see
                    // 1, 2, 3 and 4 and keep retrying, and the fifth sees 5 and stops the timer.
                    if (s_nTryCount++ >= 5)
                    {
                        Log.Add(4, "Error when getting FolderMaps from DMS - stop", "OutlookTreePaint.SetIconsForOutlookFolderEx");
                        m_bTimerStop = true;
                    }
                    return;
                }

                // A fresh MAPI namespace is fetched here instead of using m_spNameSpace, which the
                // tick handler may already have released.
                Outlook.NameSpace spNameSpace = m_oApplication.GetNamespace("MAPI");
                m_nPainterCnt++;
                // Assumes the pass will finish; the budget check below turns this back to false
                // when it cuts the pass short.
                m_bTimerStop = true;
                if (s_folderMapEntryIDs.Count > 0)
                {
                    m_lPrevTicks = System.DateTime.Now.Ticks;
                    Outlook.MAPIFolder spMapiFolder = null;
                    for (int i = s_nIdIndex; i < s_folderMapEntryIDs.Count; i++)
                    {
                        string id = s_folderMapEntryIDs[i];
                        try
                        {
                            // An ID that no longer resolves, for example a deleted folder, throws;
                            // it is logged and that folder is skipped without ending the pass.
                            spMapiFolder = spNameSpace.GetFolderFromID(id, System.Type.Missing);
                        }
                        catch (Exception ex1)
                        {
                            Log.Add(4, "Exception2: " + ex1.ToString(), "OutlookTreePaint.SetIconsForOutlookFolderEx");
                            spMapiFolder = null;
                        }
                        if (spMapiFolder != null)
                        {
                            SetFolderIcon(ref spMapiFolder);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(spMapiFolder);
                        }
                        long lNewTicks = System.DateTime.Now.Ticks - m_lPrevTicks;
                        System.TimeSpan ts = new TimeSpan(lNewTicks);
                        // With a 5-second budget, the first folder that pushes the pass past 5
                        // seconds is still finished, then s_nIdIndex is set to the next ID so the
                        // following tick, 3 seconds later, resumes there.
                        if (ts.TotalSeconds > m_nPaintInterval)
                        {
                            m_bTimerStop = false;
                            s_nIdIndex = ++i;
                            m_oPaintTimer.Stop();
                            m_oPaintTimer.Interval = 3000;
                            m_oPaintTimer.Start();
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "Exception: " + ex.ToString(), "OutlookTreePaint.SetIconsForOutlookFolderEx");
            }
        }

        /// <summary>
        /// set folder icons in 2013
        /// </summary>
        private void SetIconsForOutlookFolder()
        {
            Outlook.Folders spFolders = null;
            try
            {
                if (m_spNameSpace != null && m_fldDefault != null)
                {
                    Outlook.MAPIFolder mapiFolder = (Outlook.MAPIFolder)m_fldDefault.Parent;
                    if (mapiFolder != null)
                    {
                        spFolders = mapiFolder.Folders;
                    }
                }
                
                if (spFolders != null)
                {
                    SetIconsForOutlookFolder2013(spFolders);
                }                
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "SetIconsForOutlookFolder:: Exception: " + ex.Message + ex.StackTrace, "OutlookTreePaint");
            }
        }

        /// <summary>
        /// Depth-first walk over a 1-based Outlook folder collection, painting each folder and then
        /// its subfolders. Each folder and its subfolder collection are released after their
        /// subtree is done. An exception is caught at the level where it happens, so only the rest
        /// of that collection is skipped and the parent level carries on.
        /// </summary>
        private void SetIconsForOutlookFolder2013(Outlook.Folders spFolders)
        {
            try
            {
                if (spFolders == null || spFolders.Count <= 0)
                    return;
                Outlook.MAPIFolder spMapiFolder;
                int lCount = spFolders.Count;
                for (int lIndex = 1; lIndex <= lCount; lIndex++)
                {
                    spMapiFolder = spFolders[lIndex];
                    SetFolderIcon(ref spMapiFolder);
                    Outlook.Folders spSubFolders = spMapiFolder.Folders;
                    if (spSubFolders.Count > 0)
                    {
                        SetIconsForOutlookFolder2013(spSubFolders);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(spSubFolders);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(spMapiFolder);
                }
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "SetIconsForOutlookFolder2013:: Exception: " + ex.Message + ex.StackTrace, "OutlookTreePaint");
            }
        }


        /// <summary>
        /// Time-sliced variant over the mailbox root's top-level folders, starting at the 1-based
        /// nIndex. Each top-level folder is painted with its whole subtree before the time budget
        /// is checked, and the next start index is saved in m_nIndex.
        /// </summary>
        private void SetIconsInBatch(int nIndex)
        {
            try
            {
                Outlook.MAPIFolder spMapiFolder;
                Outlook.Folders spFolders = null;
                m_bTimerStop = true;
                int lCount = 0;
                if (m_spNameSpace != null && m_fldDefault != null)
                {
                    Outlook.MAPIFolder mapiFolder = (Outlook.MAPIFolder)m_fldDefault.Parent;
                    if (mapiFolder != null)
                    {
                        spFolders = mapiFolder.Folders;
                        // The root folder is released as soon as its Folders collection has been
                        // taken; only the collection is needed from here on.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(mapiFolder);
                    }
                }

                if (spFolders == null)
                    return;
                lCount = spFolders.Count;

                // A start index past the end means every top-level folder was already painted, so
                // the pass ends with m_bTimerStop still true.
                if (lCount < nIndex)
                    return;

                m_lPrevTicks = System.DateTime.Now.Ticks;
                for (int lIndex = nIndex; lIndex <= lCount; lIndex++)
                {
                    spMapiFolder = spFolders[lIndex];
                    SetFolderIcon(ref spMapiFolder);
                    Outlook.Folders spSubFolders = spMapiFolder.Folders;
                    if (spSubFolders.Count > 0)
                    {
                        SetIconsForOutlookFolder2013(spSubFolders);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(spSubFolders);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(spMapiFolder);
                    long lNewTicks = System.DateTime.Now.Ticks - m_lPrevTicks;
                    System.TimeSpan ts = new TimeSpan(lNewTicks);
                    if (ts.TotalSeconds > m_nPaintInterval)
                    {
                        m_bTimerStop = false;
                        // Moves past the folder just finished so the next pass does not paint it
                        // again.
                        lIndex++;
                        m_nIndex = lIndex;
                        m_oPaintTimer.Stop();
                        m_oPaintTimer.Interval = 3000;
                        m_oPaintTimer.Start();
                        break;
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(spFolders);
            }
            catch (System.Exception ex)
            {
                Log.Add(0, "SetIconsInBatch:: Exception: " + ex.Message + ex.StackTrace, "OutlookTreePaint");
            }
        }
        /// <summary>
        /// Sets the custom icon on a folder whose name carries the folder suffix, unless it already has one.
        /// </summary>
        private void SetFolderIcon(ref Outlook.MAPIFolder spMapiFolder)
        {
            try
            {
                string sFolderName;
                try
                {
                    // A folder whose name cannot be read is skipped silently instead of being
                    // logged.
                    sFolderName = spMapiFolder.Name;
                }
                catch(Exception)
                {
                    return;                    
                }
                // Matches either the upper-cased registry suffix anywhere in the upper-cased name,
                // or the favorites suffix taken from resources, which is compared with case.
                if (sFolderName.ToUpper().Contains(m_sFolderSuffix) || sFolderName.Contains(m_sOutlookFavoritesSuffix))
                {
                    StdPicture picCustomIcon = spMapiFolder.GetCustomIcon();
                    // Only a folder with no custom icon gets one, so folders that already have an
                    // icon keep it and repeated passes leave painted folders unchanged.
                    if (picCustomIcon == null)
                    {
                        spMapiFolder.SetCustomIcon(m_oPicture);
                    }
                }
            }
            catch(System.Exception ex)
            {
                Log.Add(0, "SetFolderIcon:: Exception: " + ex.ToString(), "OutlookTreePaint");
            }
        }
    
        /// <summary>
        /// Returns IntPtr.Zero for any explorer; oExp is not read.
        /// </summary>
        private IntPtr GetWindowFromExplorer(Outlook._Explorer oExp)
        {
            IntPtr hWnd = IntPtr.Zero;
            return hWnd;
        }
        private DMS m_oDMS;
        /// <summary>
        /// Static cache of mapped folder entry IDs shared by all instances; null means not yet
        /// loaded or the DMS was unavailable.
        /// </summary>
        private static List<string> s_folderMapEntryIDs = null;
        /// <summary>
        /// Instance field, despite its prefix: the position in the ID list where the next pass of
        /// SetIconsForOutlookFolderEx resumes.
        /// </summary>
        private int s_nIdIndex = 0;
        private static int s_nTryCount = 1;

        /// <summary>
        /// Collects the Outlook entry IDs of the current user's folder mappings across every DMS
        /// session and database. Returns null only when no DMS object can be obtained. Errors
        /// inside a database are logged and skip the rest of that database, and an outer error
        /// returns whatever was gathered up to that point.
        /// </summary>
        public List<string> getFolderMapEntryIDs() 
        {
            Com.Jaldenex.WorkSite.weldaVo.IManDMS iManDMS = null; 
            List<string> listFolderMapIDs = new List<string>();

            try
            {
                if (m_oDMS == null)
                    m_oDMS = m_oConnect.GetDMS(true);
                if (m_oDMS == null)
                {
                    // Clearing the stop flag keeps the timer alive so a later tick retries until
                    // the DMS becomes available or the retry limit is hit.
                    m_bTimerStop = false;
                    return null;
                }
                
                iManDMS = m_oDMS.GetDMS;
                if (iManDMS != null) 
                {
                    // Sessions, databases and mappings all use 1-based indexes, matching the COM
                    // collections.
                    for (int sessionLoopIndex = 1; sessionLoopIndex <= iManDMS.Sessions.Count; sessionLoopIndex++)
                    {
                        IManSession iManSession = iManDMS.Sessions.ItemByIndex(sessionLoopIndex);
                        if (iManSession != null)
                        {
                            for (int j = 1; j <= iManSession.Databases.Count; j++)
                            {
                                IManDatabaseEM idb = null;
                                try
                                {
                                    // The `as` cast yields null for a database that does not
                                    // expose the email-management interface, and such a database
                                    // is skipped like one whose lookup threw.
                                    idb = iManSession.Databases.ItemByIndex(j) as IManDatabaseEM;
                                }
                                catch (Exception ex)
                                {
                                    idb = null;
                                    Log.Add(0, "getFolderMapEntryIDs:: Exception1: " + ex.ToString(), "OutlookTreePaint");
                                }
                                if (idb != null)
                                {
                                    try
                                    {
                                        IEMFolderMappings iMaps = null;
                                        // Mappings are requested for the user signed in on that
                                        // session, so each session contributes only its own user's
                                        // folders.
                                        iMaps = idb.EMFolderMappingsForUser(iManSession.UserID);
                                        if (iMaps == null)
                                            continue;
                                        int lMappingCount = 0;
                                        try
                                        {
                                            lMappingCount = iMaps.Count;
                                        }
                                        catch
                                        {
                                            // A count that cannot be read is treated as zero,
                                            // which skips this database's mappings without
                                            // logging.
                                            lMappingCount = 0;
                                        }
                                        for (int il = 1; il <= lMappingCount; il++)
                                        {
                                            IEMFolderMapping iMap = iMaps.ItemByIndex(il);
                                            if (iMap != null)
                                            {
                                                // Only mappings with client type EMCLI_OL2003 and
                                                // neither of the two excluded status codes are kept;
                                                // the same entry ID can be added more than once if
                                                // several mappings name it.
                                                if (iMap.ClientType == EMClientType.EMCLI_OL2003 &&
                                                    ((int)iMap.StatusCode != -3) &&
                                                    iMap.StatusCode != EMFolderMappingStatus.EMFM_WSC_CREATE_SUBFOLDERS)
                                                {
                                                    try
                                                    {
                                                        // EMFolder is the value later passed to
                                                        // GetFolderFromID; a read failure on one mapping
                                                        // drops only that mapping.
                                                        listFolderMapIDs.Add(iMap.EMFolder);
                                                    }
                                                    catch (Exception) {}
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Add(0, "getFolderMapEntryIDs:: Exception2: " + ex.StackTrace, "OutlookTreePaint");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "getFolderMapEntryIDs:: Exception: " + ex.ToString(), "OutlookTreePaint");
            }
            return listFolderMapIDs;
        }
        #endregion
    }
}
