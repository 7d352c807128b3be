// This part of the threaded filer base: adding a folder to the watched set (opened
// through the MAPIEx store, its item-add events wired to MapiExItemAddEventHandler), stopping the worker, and the
// clean-up when the worker ends.
using System;
using System.Threading;
using Interop.WSMAPIEx;
using weldaVo.Worksite.Common.EmailAssist;

namespace WorkSiteEmailManagement
{
    internal abstract partial class CThreadedFilerBase
    {
        /// <summary>Watches the folder (the default folder of that type, or the folder with the entry ID).</summary>
        public void AddFolderToMonitor(string FolderEntryId, MAPIExDefaultFolders DefaultFolderType)
        {
            if (string.IsNullOrEmpty(FolderEntryId) || null == m_MXDefaultStore)
                return;
            string sKey = FolderEntryId.Trim().ToUpper();
            try
            {
                MAPIExFolder mxFolder = (MAPIExDefaultFolders.NonDefaultFolder == DefaultFolderType || MAPIExDefaultFolders.Unknown == DefaultFolderType)
                    ? m_MXDefaultStore.OpenFolder(FolderEntryId)
                    : m_MXDefaultStore.OpenDefaultFolder(DefaultFolderType);
                if (null == mxFolder)
                {
                    FilerLog(LogType.Error, "Failed to open folder " + FolderEntryId, "ThreadedFilerBase.AddFolderToMonitor");
                    return;
                }
                MonitoredOutlookFolder folder = new MonitoredOutlookFolder(mxFolder, DefaultFolderType, Log);
                mxFolder.ItemAdd += new MAPIExFolderItemAddEventHandler(MapiExItemAddEventHandler);
                folder.RegisterFolderEvents();
                lock (MonitoredFoldersLock)
                {
                    MonitoredFolders[sKey] = folder;
                }
            }
            catch (Exception e)
            {
                FilerLog(LogType.Error, "Exception: " + e.Message + e.StackTrace, "ThreadedFilerBase.AddFolderToMonitor");
            }
        }

        /// <summary>Raises the stop event; the worker leaves its loop and cleans up.</summary>
        protected void StopThreads()
        {
            if (null == m_EventWaitHandles)
                return;
            ManualResetEvent stopEvent = m_EventWaitHandles[(int)EventTypes.eStop] as ManualResetEvent;
            if (null != stopEvent)
                stopEvent.Set();
        }

        /// <summary>Stops the timers, lets go of the watched folders and logs off the MAPIEx session.</summary>
        protected void CleanUp()
        {
            try
            {
                ModuleState.Instance.StateChanged -= new ModuleState.StateChangedEvent(AppModeChanged);
                if (null != m_ItemAddDelayTimer)
                    m_ItemAddDelayTimer.Stop();
                if (null != m_ProcessUnSyncedItemsTimer)
                    m_ProcessUnSyncedItemsTimer.Stop();
                lock (MonitoredFoldersLock)
                {
                    foreach (MonitoredOutlookFolder folder in MonitoredFolders.Values)
                        folder.Folder = null;
                    MonitoredFolders.Clear();
                }
                m_MXDefaultStore = null;
                if (null != m_MXSession)
                {
                    m_MXSession.Logoff();
                    m_MXSession = null;
                }
            }
            catch (Exception e)
            {
                FilerLog(LogType.Error, "Exception: " + e.Message + e.StackTrace, "ThreadedFilerBase.CleanUp");
            }
        }
    }
}
