/*
 * Runs a background filer that watches Outlook folders listed in the registry and hands their
 * items to derived-class processing on a low-priority worker thread. Start, under a lock, counts
 * open explorers, runs the derived Initialize, builds the message-class filter sets, creates four
 * manual-reset events indexed by EventTypes, and launches FilerProc. The worker waits out a
 * startup delay and binds a MAPIEx session to the Outlook session. It then runs PreProcess, loads
 * the monitored folders and loops on WaitAny, dispatching ItemAdd to ProcessItems and
 * ProcessUnSyncedItems to the derived handler. Item-add notifications are debounced by a Forms
 * timer that sets the ItemAdd event, and the explorer-close handlers call StopThreads once the
 * shared explorer count reaches zero. The MonitoredFolders dictionary is shared across threads
 * under MonitoredFoldersLock and keyed by trimmed, upper-cased entry IDs.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using weldaVo.Worksite.Common.EmailAssist;


namespace WorkSiteEmailManagement
{
    internal abstract partial class CThreadedFilerBase
    {
        #region Constructor/Destructor
        #region Variable Declerations
        /// <summary>
        /// Worker thread that runs FilerProc; Start creates it at lowest priority and starts it
        /// with this instance as its argument.
        /// </summary>
        protected Thread m_hFilerThread = null;
        /// <summary>
        /// Registry handler passed to Start; FilerProc reads the startup delay from it before doing
        /// any MAPI work.
        /// </summary>
        protected RegistryHandler m_oReg = null;
        /// <summary>
        /// Indexed by EventTypes. WaitAny reports the lowest signaled index, so Stop (index 0) wins
        /// whenever several events are set at once.
        /// </summary>
        protected WaitHandle[] m_EventWaitHandles = null;
        /// <summary>
        /// Outlook application from Start; FilerProc reads its Session to get the MAPIOBJECT handed
        /// to MAPIEx.
        /// </summary>
        protected Microsoft.Office.Interop.Outlook.Application m_OLApplication = null;
        /// <summary>
        /// Debounce timer for item-add notifications. The derived class must create it by the end
        /// of PreProcess, or FilerProc treats start-up as failed and exits.
        /// </summary>
        protected System.Windows.Forms.Timer m_ItemAddDelayTimer = null;
        /// <summary>
        /// Optional periodic timer. When present, each elapse stops it and raises the
        /// ProcessUnSyncedItems event, and the worker restarts it after ProcessUnSyncedItems
        /// returns, so two runs never overlap.
        /// </summary>
        protected System.Timers.Timer m_ProcessUnSyncedItemsTimer = null;
        /// <summary>
        /// Set to true only after the worker thread has started. Later Start calls then just count
        /// and subscribe the new explorer instead of building a second thread.
        /// </summary>
        private bool m_bStarted = false;
        #endregion

        /// <summary>
        /// Does nothing; derived classes set up their state in Initialize and PreProcess.
        /// </summary>
        protected CThreadedFilerBase()
        {
        }

        ~CThreadedFilerBase()
        {
        }
        #endregion Constructor/Destructor

        #region EventTypes
        /// <summary>
        /// The values double as indices into m_EventWaitHandles. eEventCount sizes that array and
        /// must stay last, and eStop must stay at 0 so that it takes priority in WaitAny.
        /// </summary>
        public enum EventTypes
        {
            eStop = 0,
            eItemAdd = 1,
            eFolderAdd = 2,
            eProcessUnSyncedItems = 3,
            eEventCount = 4
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Each call with a live Explorer adds one to the explorer count and subscribes its close
        /// event, even when the filer is already running. Only the first call that passes every
        /// check builds the filter sets, events and thread. If a check fails, nothing is started
        /// and the call returns false, while the explorer stays counted.
        /// </summary>
        public bool Start(ref Microsoft.Office.Interop.Outlook.Application OLApplication, ExplorerWrapper oExplorerWrapper, ref RegistryHandler oReg)
        {
            // Serializes concurrent Start calls so that two explorers opening together cannot each
            // create a worker thread.
            lock(StartLock)
            {
                try
                {
                    if (null == oExplorerWrapper)
                    {
                        weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "ERROR: oExplorerWrapper object is invalid.", "CThreadedFilerBase.Start");
                    }
                    else
                    {
                        if (null != oExplorerWrapper.Explorer)
                        {
                            // Interlocked is used because the close handlers decrement the same
                            // counter from event callbacks.
                            Interlocked.Increment(ref m_nOpenExplorerCount);
                            FilerLog(LogType.Verbose, "Explorer object created. m_nOpenExplorerCount = " + m_nOpenExplorerCount, "CThreadedFilerBase.Start");
                            // The handler removes itself from this wrapper when it fires, so every
                            // wrapper holds at most the subscription added here.
                            oExplorerWrapper.Explorer_Closed += new EventHandler(ExplorerObjectClosedEvent);

                            if (false == m_bStarted)
                            {
                                if (null == OLApplication)
                                {
                                    weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Application object is invalid", "CThreadedFilerBase.Start");
                                } 
                                else 
                                {
                                    m_oExplorerWrapper = oExplorerWrapper;
                                    m_OLApplication = OLApplication;
                                    m_oReg = oReg;
                                    Initialized = Initialize();
                                    if (Initialized)
                                    {
                                        // The filter sets are built before the thread exists, so
                                        // the derived processing methods always see populated
                                        // dictionaries.
                                        if (!PrepareMessageClassFilters())
                                        {
                                            FilerLog(LogType.Verbose, "Failed to prepare message class filters", "CThreadedFilerBase.Start");
                                        } 
                                        else 
                                        {
                                            FilerLog(LogType.Verbose, "Creating Event handles", "CThreadedFilerBase.Start");
                                            // Create the Event handles. 0th handle will be Stop event handle.
                                            m_EventWaitHandles = new WaitHandle[(int)EventTypes.eEventCount];
                                            // Stop Event Handle
                                            m_EventWaitHandles[(int)EventTypes.eStop] = new ManualResetEvent(false);
                                            // Item Add Event Handle
                                            m_EventWaitHandles[(int)EventTypes.eItemAdd] = new ManualResetEvent(false);
                                            // Folder Add Event Handle (not being used)
                                            m_EventWaitHandles[(int)EventTypes.eFolderAdd] = new ManualResetEvent(false);
                                            // ProcessUnSyncedItems event handle
                                            m_EventWaitHandles[(int)EventTypes.eProcessUnSyncedItems] = new ManualResetEvent(false);

                                            FilerLog(LogType.Verbose, "Creating FilerProcDelegate thread", "CThreadedFilerBase.Start");
                                            //Create Filer Thread
                                            m_hFilerThread = new Thread(new ParameterizedThreadStart(FilerProcDelegate));
                                            m_hFilerThread.Priority = ThreadPriority.Lowest;
                                            if (null == m_hFilerThread)
                                            {
                                                FilerLog(LogType.Error, "Failed to create new thread", "CThreadedFilerBase.Start");
                                            } 
                                            else 
                                            {
                                                FilerLog(LogType.Verbose, "Starting thread", "CThreadedFilerBase.Start");
                                                // Passes this instance to the static
                                                // FilerProcDelegate, which casts it back and calls
                                                // FilerProc.
                                                m_hFilerThread.Start(this);
                                                FilerLog(LogType.Verbose, "Call ItemAddEventHandler for processing items at startup", "CThreadedFilerBase.FilerProc");
                                                // A synthetic item-add with null IDs marks no folder
                                                // dirty but starts the delay timer, which schedules
                                                // an initial processing pass over the monitored
                                                // folders.
                                                MapiExItemAddEventHandler(null, null);
                                                m_bStarted = true;
                                            } // thread start failed
                                        } // Message class filters
                                     } // Initialzed
                                } // valid application object
                            } // !m_bStarted
                        } // valid explorer object
                    } // valid oExplorerWrapper
                }
                catch (Exception e)
                {
                    // Clearing the flag after any exception lets a later Start call attempt the
                    // full setup again.
                    m_bStarted = false;
                    weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace, "CThreadedFilerBase.Start");
                }
            }
            return m_bStarted;
        }

        /// <summary>
        /// Thread entry point. An argument that is not a CThreadedFilerBase is ignored, and the
        /// thread ends at once.
        /// </summary>
        static void FilerProcDelegate(object obj)
        {
            CThreadedFilerBase derived = obj as CThreadedFilerBase;
            if (null != derived)
                derived.FilerProc();
        }

        #endregion // Public Methods

        #region Private Mehods

        /// <summary>
        /// Per-instance lock, so only Start calls on the same filer object are serialized against
        /// each other.
        /// </summary>
        private object StartLock = new object();
        /// <summary>
        /// Worker body. Each setup step runs only while bSuccess is still true, and any failure
        /// logs, calls CleanUp and returns without entering the event loop. The Outlook NameSpace
        /// COM reference obtained here is released in the finally block on every exit path.
        /// </summary>
        private void FilerProc()
        {
            Microsoft.Office.Interop.Outlook.NameSpace Namespace = null;
            System.Type Type = null;
            bool bSuccess = true;

            try
            {
                //Wait for Outlook to settle down
                FilerLog(LogType.Error, "Wait for Application to settled down...", "CThreadedFilerBase.FilerProc");
                // The delay is passed to WaitAny as milliseconds. A timeout returns
                // WaitHandle.WaitTimeout, and any non-Stop event also ends the wait early. For
                // example, with a 30000 ms delay and ItemAdd set after 5 s, the call returns 1
                // after 5 s and start-up continues.
                int nCurrentEventRaised = WaitHandle.WaitAny(m_EventWaitHandles, m_oReg.GetFilerStartupDelay());
                if ((int)EventTypes.eStop == nCurrentEventRaised)
                {
                    FilerLog(LogType.Error, "Application Stop event is set, exit the thread", "CThreadedFilerBase.FilerProc");
                    CleanUp();
                    return;
                }

                if (null == m_OLApplication)
                {
                    FilerLog(LogType.Error, "m_OLApplication is null", "CInboxFiler.PreProcess");
                    bSuccess = false;
                }
                // Create new MAPIExSession object
                if (bSuccess)
                {
                    // The MAPIEx session is stored in a field, so derived PreProcess and
                    // processing code can use it afterwards.
                    m_MXSession = new Interop.WSMAPIEx.MAPIExSession();
                    if (null == m_MXSession)
                    {
                        FilerLog(LogType.Error, "Failed to create new MAPIExSession object", "CInboxFiler.PreProcess");
                        bSuccess = false;
                    }
                }

                if (bSuccess)
                {
                    Namespace = m_OLApplication.Session;
                    if (null == Namespace)
                    {
                        FilerLog(LogType.Error, "Failed to get Outlook Session object", "CInboxFiler.PreProcess");
                        bSuccess = false;
                    }
                }

                if (bSuccess)
                {
                    Type = Namespace.GetType();
                    if (null == Type)
                    {
                        FilerLog(LogType.Error, "Failed to get IDispatch object from Namespace", "CInboxFiler.PreProcess");
                        bSuccess = false;
                    }
                }

                if (bSuccess)
                {
                    // These flags let InvokeMember read a public field or property by name,
                    // ignoring case.
                    System.Reflection.BindingFlags Flags =
                        System.Reflection.BindingFlags.Public |
                        BindingFlags.GetField |
                        BindingFlags.GetProperty |
                        BindingFlags.IgnoreCase;

                    // Reads the late-bound MAPIOBJECT property from the Outlook session and gives
                    // it to MAPIEx, which needs it before DefaultStore can resolve.
                    m_MXSession.MAPIOBJECT = Type.InvokeMember("MAPIOBJECT", Flags, null, m_OLApplication.Session, null);

                    m_MXDefaultStore = m_MXSession.DefaultStore;
                    if (null == m_MXDefaultStore)
                    {
                        FilerLog(LogType.Error, "Failed to get default store object", "CInboxFiler.PreProcess");
                        bSuccess = false;
                    }
                }

                //Call the sub class to do custom derived class pre-processing
                if ((false == bSuccess) || (false == PreProcess()) || (null == m_ItemAddDelayTimer))
                {
                    FilerLog(LogType.Error, "Failed to initialize", "CThreadedFilerBase.FilerProc");
                    CleanUp();
                    return;
                }

                // The return value is not checked; the folder count below decides whether the
                // worker continues.
                LoadFoldersToMonitor();
                // MonitoredFolders is filled by the AddFolderToMonitor calls made while loading,
                // so an empty registry key or an unreadable key both end here.
                if (1 > MonitoredFolders.Count)
                {
                    FilerLog(LogType.Error, "Failed to get folders to process", "CThreadedFilerBase.FilerProc");
                    CleanUp();
                    return;
                }

                // From here on, a timer tick raises the ItemAdd event for the loop below.
                m_ItemAddDelayTimer.Tick += new EventHandler(ItemAddDelayTimerTick);
                // The inbox filer runs only in the MANAGE and MANAGE_NO_VISUAL modes and is paused
                // in every other mode; AppModeChanged applies the same rule when the mode changes
                // later.
                PauseInboxFiler = (ModuleState.Instance.CurrentAppMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.MANAGE || Com.Jaldenex.Worksite.iManExt.enumAppMode.MANAGE_NO_VISUAL == ModuleState.Instance.CurrentAppMode) ? false : true;
                PauseSentFiler = false;
                ModuleState.Instance.StateChanged += new ModuleState.StateChangedEvent(AppModeChanged);

                // if service is back online while processing unsynced items.
                // ProcessUnSyncedItemsTimer Delay to prevent the following deadlock:
                // ProcessUnSyncedItems calls connect(). This uses an event 
                // to wait for service connection. 
                // When the service becomes connected, it raises an event to the event subscriber 
                // which is schemepanel. The schemepanel accesses UI and the call blocks until it
                // can get a hold on the processmessage thread. This blocks the addin since that thread is
                // waiting on our connected event which raises the SchemePanel ServiceOnline_Event.
                // This start conditional is due to this notion that events need time to settle 
                // as not to raise an event within binding processes
                Thread.Sleep(m_ItemAddDelayTimer.Interval);
                // AutoReset is true, but the Elapsed handler stops the timer on its first elapse.
                // In effect it fires once per cycle until the loop restarts it after
                // ProcessUnSyncedItems.
                if (null != m_ProcessUnSyncedItemsTimer)
                {
                    m_ProcessUnSyncedItemsTimer.AutoReset = true;
                    m_ProcessUnSyncedItemsTimer.Elapsed += new System.Timers.ElapsedEventHandler(M_ProcessUnSyncedItemsTimer_Elapsed);
                    m_ProcessUnSyncedItemsTimer.Start();
                }

                //Enter the believe me forever message loop
                while (true)
                {
                    SynchronizationLog("Waiting for an event", "CThreadedFilerBase.FilerProc");
                    // Blocks with no timeout until one of the four events is signaled.
                    EventTypes EventRaised =  WaitForAnEvent;
                    if (EventTypes.eStop == EventRaised)
                    {
                        SynchronizationLog("Received Stop event", "CThreadedFilerBase.FilerProc");
                        break;
                    }

                    // Catches a Stop that was set after WaitAny returned a different event, so the
                    // loop exits before starting more work.
                    if (Stop)
                    {
                        SynchronizationLog("Received Stop event", "CThreadedFilerBase.FilerProc");
                        break;
                    }

                    try
                    {
                        if (EventTypes.eItemAdd == EventRaised)
                        {
                            SynchronizationLog("Received item add event", "CThreadedFilerBase.FilerProc");
                            // The event is reset before processing, so an item-add tick raised
                            // during ProcessItems signals it again and causes one more pass
                            // instead of being cleared.
                            Events(EventTypes.eItemAdd).Reset();
                            SynchronizationLog("Calling ProcessItems", "CThreadedFilerBase.FilerProc");
                            // When the DMS is not connected, this signal is consumed without a
                            // pass; the next pass needs a later item-add notification or app-mode
                            // change.
                            if (Connect.IsDMSConnected)
                            {
                                ProcessItems();
                            }
                            else
                            {
                                FilerLog(LogType.Error, "DMS is not connected", "CThreadedFilerBase.FilerProc");
                            }
                        }
                        else if (EventTypes.eProcessUnSyncedItems == EventRaised)
                        {
                            SynchronizationLog("Received process unsynced items event", "CThreadedFilerBase.FilerProc");
                            Events(EventTypes.eProcessUnSyncedItems).Reset();
                            try
                            {
                                ProcessUnSyncedItems();
                            }
                            finally
                            {
                                // Restarting in finally keeps the periodic cycle alive even when
                                // ProcessUnSyncedItems throws.
                                m_ProcessUnSyncedItemsTimer.Start();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from one event is logged and the loop keeps waiting, so one
                        // failed pass does not end the worker.
                        weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "CThreadedFilerBase.FilerProc");
                    }
                }
            }
            catch (Exception e)
            {
                weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace, "CThreadedFilerBase.FilerProc");
            }
            finally
            {
                // Releases the NameSpace runtime-callable wrapper, ignoring any error during
                // release.
                try { if (null != Namespace) { System.Runtime.InteropServices.Marshal.ReleaseComObject(Namespace); Namespace = null; } } catch { }
            }
        }

        #region Connection
        /// <summary>
        /// Builds per-server credentials from the explorer's DMS and logs the thread-owned ThDMS
        /// into every connected server. Returns false when there is no DMS or no connected server.
        /// The ThDMS instance is created once and reused by later calls.
        /// </summary>
        protected bool ConnectToWorkSite()
        {
            // Create Thread DMS if not exist
            if (null == m_Dms)
            {
                m_Dms = new ThDMS(Log);
            }

            // Find all connected server names
            List<string> pServerNames = m_oExplorerWrapper.GetConnectedServers();
            DMS pDMS = m_oExplorerWrapper.DMS;

            // Change to thread login
            if ((null != pDMS) && (null != m_Dms) && (null != pServerNames) && (0 < pServerNames.Count))
            {
                List<ThServers> pThServers = new List<ThServers>();

                for (int i = 0; i < pServerNames.Count; i++)
                {
                    ThServers oUser = new ThServers();
                    oUser.sServerName = pServerNames[i];
                    // The user ID and password are read per server name, so servers with different
                    // accounts each get their own entry.
                    oUser.sUserID = pDMS.GetUserID(oUser.sServerName);
                    oUser.sPassword = pDMS.GetPassword(oUser.sServerName);

                    pThServers.Add(oUser);
                }

                return m_Dms.Login(ref pThServers);
            }

            return false;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs when a counted explorer closes. It unsubscribes from that wrapper, decrements the
        /// shared count and calls StopThreads when the count reaches zero. Errors during
        /// unsubscribe are swallowed so the count is still decremented.
        /// </summary>
        private void ExplorerObjectClosedEvent(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    ExplorerWrapper pExplorerWrapper = sender as ExplorerWrapper;
                    if (null != pExplorerWrapper)
                    {
                        // Removing a newly created delegate works because delegates compare equal
                        // by target and method.
                        pExplorerWrapper.Explorer_Closed -= new EventHandler(ExplorerObjectClosedEvent);
                    }
                }
                catch {}

                Interlocked.Decrement(ref m_nOpenExplorerCount);
                FilerLog(LogType.Verbose, "Explorer object closed. m_nOpenExplorerCount = " + m_nOpenExplorerCount, "CThreadedFilerBase.ExplorerObjectClosedEvent");
                // The count was changed with Interlocked, but it is read here without it, so the
                // zero test sees the value at the time of this read.
                if (0 == m_nOpenExplorerCount)
                {
                    SynchronizationLog("Raise stop event", "CThreadedFilerBase.ExplorerObjectClosedEvent");
                    StopThreads();
                }
            }
            catch (Exception ex)
            {
                weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "CThreadedFilerBase.ExplorerObjectClosedEvent");
            }
        }
        /// <summary>
        /// Mirrors ExplorerObjectClosedEvent for the ExplorerWindowClosed event and decrements the
        /// same explorer count, so both handlers share one zero threshold for stopping.
        /// </summary>
        private void ExplorerWindowClosedEvent(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    ExplorerWrapper pExplorerWrapper = sender as ExplorerWrapper;

                    if (null != pExplorerWrapper)
                    {
                        pExplorerWrapper.ExplorerWindowClosed -= new EventHandler(ExplorerWindowClosedEvent);
                    }
                }
                catch { }

                Interlocked.Decrement(ref m_nOpenExplorerCount);
                FilerLog(LogType.Verbose, "Explorer object closed. m_nOpenExplorerCount = " + m_nOpenExplorerCount, "CThreadedFilerBase.ExplorerWindowClosedEvent");
                if (0 == m_nOpenExplorerCount)
                {
                    SynchronizationLog("Raise stop event", "CThreadedFilerBase.ExplorerWindowClosedEvent");
                    StopThreads();
                }
            }
            catch (Exception ex)
            {
                weldaVo.Worksite.Common.EmailAssist.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "CThreadedFilerBase.ExplorerWindowClosedEvent");
            }
        }

        /// <summary>
        /// Debounces item-add notifications. Each call restarts the delay timer, so a burst
        /// produces one tick after the last event. For example, with Interval 2000, an event at 0 s
        /// starts the timer, and one at 1 s stops and restarts it, so the tick comes at 3 s.
        /// </summary>
        private void MapiExItemAddEventHandler(string FolderEntryId, string ItemEntryId)
        {
            try
            {
                if (!string.IsNullOrEmpty(ItemEntryId))
                {
                    SynchronizationLog("New item added to the folder", "CThreadedFilerBase.MapiExItemAddEventHandler");
                }

                // Interval / 1000 is integer division, so an interval of 2500 ms counts as a
                // 2-second window here.
                if (m_LastItemAddEventTime.AddSeconds(m_ItemAddDelayTimer.Interval / 1000) > DateTime.Now)
                {
                    FilerLog(LogType.Verbose, "Item add event called within the delay timespan. Restart the timer.", "CThreadedFilerBase.ItemAddEventHandler");
                    m_ItemAddDelayTimer.Stop();
                }

                // Set the folder as 'dirty'
                if (!string.IsNullOrEmpty(FolderEntryId))
                {
                    // Only folders already in MonitoredFolders are marked; an unknown entry ID is
                    // logged as not found and otherwise ignored.
                    SetDirtyFlag(FolderEntryId);
                }

                SynchronizationLog("Start ItemAddDelayTimer", "CThreadedFilerBase.MapiExItemAddEventHandler");
                m_LastItemAddEventTime = DateTime.Now;
                m_ItemAddDelayTimer.Start();
            }
            catch(Exception e)
            {
                FilerLog(LogType.Error, "Exception: " + e.Message + e.StackTrace, "ThreadedFilerBase.MapiExItemAddEventHandler");
            }
        }

        /// <summary>
        /// Stops the timer so a burst yields one tick, then sets the ItemAdd event for the worker
        /// loop.
        /// </summary>
        private void ItemAddDelayTimerTick(object sender, EventArgs args)
        {
            SynchronizationLog("ItemAddDelayTimerTick", "CThreadedFilerBase.ItemAddDelayTimerTick");
            m_ItemAddDelayTimer.Stop();

            // The cast with 'as' gives null if the slot does not hold a ManualResetEvent; that
            // case is logged instead of thrown.
            ManualResetEvent ItemAddEvent = m_EventWaitHandles[(int)EventTypes.eItemAdd] as ManualResetEvent;
            if (null != ItemAddEvent)
            {
                SynchronizationLog("Raise event", "CThreadedFilerBase.ItemAddDelayTimerTick");
                ItemAddEvent.Set();
                return;
            }
            FilerLog(LogType.Error, "ItemAddEvent is null", "CThreadedFilerBase.ItemAddDelayTimerTick");
        }

        /// <summary>
        /// Runs on a thread-pool thread. It stops the timer so no further elapse occurs until the
        /// worker has finished ProcessUnSyncedItems and restarts it.
        /// </summary>
        private void M_ProcessUnSyncedItemsTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_ProcessUnSyncedItemsTimer.Stop();
            ManualResetEvent ProcessUnSyncedItemsEvent = m_EventWaitHandles[(int)EventTypes.eProcessUnSyncedItems] as ManualResetEvent;
            if (null != ProcessUnSyncedItemsEvent)
            {
                SynchronizationLog("Raise event", "CThreadedFilerBase.ProcessUnSyncedItemsTimerTick");
                ProcessUnSyncedItemsEvent.Set();
            }
        }
        #endregion
        #region Message class filter
        /// <summary>
        /// Builds three lower-cased lookup sets: classes never marked as filed, classes allowed for
        /// the inbox filer, and the fixed set of filed/queued/sent classes. For example, the
        /// setting "IPM.Schedule; ipm.note ;;IPM.Appointment" becomes {ipm.appointment,
        /// ipm.schedule} for do-not-mark, because empty entries are skipped and ipm.note is
        /// removed.
        /// </summary>
        private bool PrepareMessageClassFilters()
        {
            // Prepare Mark As Filed messageclass list
            bool bPrepareMarkAsFiledMessageClassListSuccess = false;
            bool bPrepareDoNotMarkAsFiledMessageClassListSuccess = false;
            m_DoNotMarkAsFiledMessageClasses = new SortedDictionary<string, string>();
            if (null != m_DoNotMarkAsFiledMessageClasses)
            {
                string sMessageClasses = RegistryHandler.getMarkAsFiledMessageClasses();
                if (string.IsNullOrEmpty(sMessageClasses))
                {
                    // Default to all messageclasses
                    bPrepareDoNotMarkAsFiledMessageClassListSuccess = true;
                }
                else
                {
                    // The whole string is lower-cased before splitting, which gives
                    // case-insensitive matching against the lower-cased lookups in
                    // AllowMarkAsFiled.
                    sMessageClasses = sMessageClasses.ToLower().Trim();

                    string[] sMessageClassListItems = sMessageClasses.Split(";".ToCharArray());
                    if (0 == sMessageClassListItems.GetLength(0))
                    {
                        // Default to all messageclasses
                        bPrepareDoNotMarkAsFiledMessageClassListSuccess = true;
                    }
                    else
                    {
                        for (int nIndex = 0; nIndex < sMessageClassListItems.GetLength(0); nIndex++)
                        {
                            string sTrimmedMessageClass = sMessageClassListItems[nIndex].Trim();
                            if (!string.IsNullOrEmpty(sTrimmedMessageClass))
                            {
                                if (!m_DoNotMarkAsFiledMessageClasses.ContainsKey(sTrimmedMessageClass))
                                {
                                    m_DoNotMarkAsFiledMessageClasses.Add(sTrimmedMessageClass, "");
                                }
                            }
                        }
                        // Always do not mark as filed for ipm.notes
                        if (m_DoNotMarkAsFiledMessageClasses.ContainsKey("ipm.note"))
                        {
                            // Removing ipm.note here matches AllowMarkAsFiled, which lets ipm.note
                            // through before it looks at this set.
                            m_DoNotMarkAsFiledMessageClasses.Remove("ipm.note");
                        }
                        bPrepareDoNotMarkAsFiledMessageClassListSuccess = true;
                    }
                }
            }

            // Prepare Allowed messageclass list
            bool bPrepareAllowedMessageClassListSuccess = false;
            m_AllowedMessageClasses = new SortedDictionary<string, string>();
            if (null != m_AllowedMessageClasses)
            {
                // An empty setting leaves this set empty, which IsAllowedMessageClass treats as
                // allowing every class. A setting such as ";" yields only ipm.note, so only plain
                // notes are allowed.
                string sMessageClasses = RegistryHandler.getInboxFilerAllowedMessageClasses();
                if (string.IsNullOrEmpty(sMessageClasses))
                {
                    // Default to all messageclasses
                    bPrepareAllowedMessageClassListSuccess = true;
                }
                else
                {
                    sMessageClasses = sMessageClasses.ToLower().Trim();

                    string[] sMessageClassListItems = sMessageClasses.Split(";".ToCharArray());
                    if (0 == sMessageClassListItems.GetLength(0))
                    {
                        // Default to all messageclasses
                        bPrepareAllowedMessageClassListSuccess = true;
                    }
                    else
                    {
                        for (int nIndex = 0; nIndex < sMessageClassListItems.GetLength(0); nIndex++)
                        {
                            string sTrimmedMessageClass = sMessageClassListItems[nIndex].Trim();
                            if (!string.IsNullOrEmpty(sTrimmedMessageClass))
                            {
                                if (!m_AllowedMessageClasses.ContainsKey(sTrimmedMessageClass))
                                {
                                    m_AllowedMessageClasses.Add(sTrimmedMessageClass, "");
                                }
                            }
                        }
                        // Always allow emails that are not fully cracked. 
                        if (!m_AllowedMessageClasses.ContainsKey("ipm.note"))
                        {
                            m_AllowedMessageClasses.Add("ipm.note", "");
                        }
                        bPrepareAllowedMessageClassListSuccess = true;
                    }
                }
            }

            // Prepare WorkSite messageclasses
            bool bPrepareWorkSiteMessageClassListSuccess = false;
            m_WorkSiteMessageClasses = new SortedDictionary<string, string>();
            if (null != m_WorkSiteMessageClasses)
            {
                // Dictionary.Add throws if two of these constants lower-case to the same text;
                // Start's catch would then log it and leave the filer unstarted.
                m_WorkSiteMessageClasses.Add(WorkSiteMessageClasses.Filed.ToLower(), "");
                m_WorkSiteMessageClasses.Add(WorkSiteMessageClasses.Queued.ToLower(), "");
                m_WorkSiteMessageClasses.Add(WorkSiteMessageClasses.Sent.ToLower(), "");
                m_WorkSiteMessageClasses.Add(WorkSiteMessageClasses.FiledReplied.ToLower(), "");
                m_WorkSiteMessageClasses.Add(WorkSiteMessageClasses.FiledForwarded.ToLower(), "");

                bPrepareWorkSiteMessageClassListSuccess = true;
            }

            return bPrepareDoNotMarkAsFiledMessageClassListSuccess && bPrepareAllowedMessageClassListSuccess && bPrepareWorkSiteMessageClassListSuccess;
        }


        /// <summary>
        /// Returns true for ipm.note and for any class not in the do-not-mark set. Matching is
        /// exact after trim and lower-case, so "IPM.Schedule " is blocked by an ipm.schedule entry,
        /// but ipm.schedule.meeting.request is not. A null argument throws at Trim, and a blank one
        /// returns false.
        /// </summary>
        protected bool AllowMarkAsFiled(string currentMessageClass)
        {
            bool bAllowMarkAsFiled = false;

            currentMessageClass = currentMessageClass.Trim().ToLower();
            if (!string.IsNullOrEmpty(currentMessageClass))
            {
                if (0 == string.Compare("ipm.note", currentMessageClass))
                {
                    bAllowMarkAsFiled = true;
                }
                else
                {
                    bAllowMarkAsFiled = (false == m_DoNotMarkAsFiledMessageClasses.ContainsKey(currentMessageClass));
                }
            }
            return bAllowMarkAsFiled;
        }
        /// <summary>
        /// Returns true for ipm.note, for any class when the allowed set is empty, and otherwise
        /// only for classes listed in the set. A null argument throws at Trim, and a blank one
        /// returns false.
        /// </summary>
        protected bool IsAllowedMessageClass(string currentMessageClass)
        {
            bool bIsAllowedMessageClass = false;

            currentMessageClass = currentMessageClass.Trim().ToLower();
            if (!string.IsNullOrEmpty(currentMessageClass))
            {
                if (0 == string.Compare("ipm.note", currentMessageClass))
                {
                    bIsAllowedMessageClass = true;
                }
                else
                {
                    bIsAllowedMessageClass = (0 == m_AllowedMessageClasses.Count) || m_AllowedMessageClasses.ContainsKey(currentMessageClass);
                }
            }
            return bIsAllowedMessageClass;
        }
        #region IsWorkSiteMessageClass
        /// <summary>
        /// Exact, case-insensitive lookup in the fixed set of filed/queued/sent classes; a blank
        /// class returns false.
        /// </summary>
        protected bool IsWorkSiteMessageClass(string currentMessageClass)
        {
            bool bIsWorkSiteMessageClass = false;

            currentMessageClass = currentMessageClass.Trim().ToLower();
            if (!string.IsNullOrEmpty(currentMessageClass))
            {
                bIsWorkSiteMessageClass =m_WorkSiteMessageClasses.ContainsKey(currentMessageClass);
            }
            return bIsWorkSiteMessageClass;
        }
        #endregion // IsWorkSiteMessageClass
        #endregion
        /// <summary>
        /// Recomputes the inbox pause with the same rule used at start-up. Whenever the new mode
        /// leaves the inbox filer running, it triggers an item-add pass so folders are rescanned.
        /// </summary>
        private void AppModeChanged(ModuleStateChangedEventArgs EventArgs)
        {
            FilerLog(LogType.Verbose, "Appmode changed. New App mode = " + EventArgs.CurrentAppMode.ToString(), "ThreadedFilerBase.AppModeChanged");
            PauseInboxFiler = (EventArgs.CurrentAppMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.MANAGE || Com.Jaldenex.Worksite.iManExt.enumAppMode.MANAGE_NO_VISUAL == EventArgs.CurrentAppMode) ? false : true;
            if(!PauseInboxFiler)
                MapiExItemAddEventHandler(null, null);
        }

        #region Load folders
        /// <summary>
        /// Reads the subkey names under HKEY_CURRENT_USER\MonitoredFoldersPath as folder entry IDs,
        /// trimmed and upper-cased to match the dirty-flag lookups. Returns true if at least one
        /// folder was added, and false on an empty path, a missing key or an exception.
        /// </summary>
        private bool LoadFoldersToMonitor()
        {
            bool bSuccess = false;
            try
            {
                if (string.IsNullOrEmpty(MonitoredFoldersPath))
                {
                    FilerLog(LogType.Warn, "MonitoredFoldersPath is empty", "ThreadedFilerBase.LoadFoldersToMonitor");
                    return false;
                }

                // The key is opened writable.
                RegistryKey pMonitoredFolders = Registry.CurrentUser.OpenSubKey(MonitoredFoldersPath, true);
                if (null == pMonitoredFolders)
                {
                    FilerLog(LogType.Warn, "Failed to open MonitoredFoldersPath", "ThreadedFilerBase.LoadFoldersToMonitor");
                    return false;
                }

                string[] sFolderEntryIDs = pMonitoredFolders.GetSubKeyNames();

                foreach(string sFolderEntryID in sFolderEntryIDs)
                {
                    string sTrimmedFolderEntryId = sFolderEntryID.Trim().ToUpper();
                    if (!string.IsNullOrEmpty(sTrimmedFolderEntryId))
                    {
                        AddFolderToMonitor(sTrimmedFolderEntryId);
                        bSuccess = true;
                    }
                }
            }
            catch (Exception e)
            {
                bSuccess = false;
                FilerLog(LogType.Error, "Exception: " + e.Message + e.StackTrace, "ThreadedFilerBase.LoadFoldersToMonitor");
            }

            return bSuccess;
        }

        /// <summary>
        /// Registers a folder as a non-default folder by delegating to the two-argument overload.
        /// </summary>
        public void AddFolderToMonitor(string FolderEntryId)
        {
            AddFolderToMonitor(FolderEntryId, Interop.WSMAPIEx.MAPIExDefaultFolders.NonDefaultFolder);
        }

        #endregion

        #region "Various Functions"
        /// <summary>
        /// Returns the shared dictionary itself, not a copy. The lock covers only reading the
        /// field, so a caller that iterates it while SetDirtyFlag or ClearDirtyFlag may run must
        /// hold MonitoredFoldersLock itself.
        /// </summary>
        protected Dictionary<string, MonitoredOutlookFolder> GetMonitoredFolders()
        {
            Dictionary<string, MonitoredOutlookFolder> pMonitoredFolders = null;

            SynchronizationLog("Trying to lock MonitoredFolders", "ThreadedFilerBase.GetMonitoredFolders");
            lock(MonitoredFoldersLock)
            {
                SynchronizationLog("Locked MonitoredFolders", "ThreadedFilerBase.GetMonitoredFolders");
                pMonitoredFolders = MonitoredFolders;
            }
            SynchronizationLog("Released MonitoredFolders", "ThreadedFilerBase.GetMonitoredFolders");
            return pMonitoredFolders;
        }

        /// <summary>
        /// Normalizes the ID the same way LoadFoldersToMonitor does, then clears the folder's dirty
        /// flag under the lock; unknown IDs change nothing.
        /// </summary>
        protected void ClearDirtyFlag(string sFolderEntryId)
        {
            if(!string.IsNullOrEmpty(sFolderEntryId))
            {
                SynchronizationLog("Trying to clear folder", "ThreadedFilerBase.ClearDirtyFlag");
                sFolderEntryId = sFolderEntryId.Trim().ToUpper();
                lock(MonitoredFoldersLock)
                {
                    if(true == MonitoredFolders.ContainsKey(sFolderEntryId))
                    {
                        MonitoredFolders[sFolderEntryId].IsDirty = false;
                        SynchronizationLog("Folder cleared", "ThreadedFilerBase.ClearDirtyFlag");
                        return;
                    }
                    SynchronizationLog("Folder not found", "ThreadedFilerBase.ClearDirtyFlag");
                }
            }
        }

        /// <summary>
        /// Called from the item-add handler. It marks a known folder dirty under the lock, so the
        /// next processing pass can tell which folders changed.
        /// </summary>
        protected void SetDirtyFlag(string sFolderEntryId)
        {
            if(!string.IsNullOrEmpty(sFolderEntryId))
            {
                SynchronizationLog("Trying to set folder as dirty", "ThreadedFilerBase.SetDirtyFlag");
                sFolderEntryId = sFolderEntryId.Trim().ToUpper();
                lock(MonitoredFoldersLock)
                {
                    if(true == MonitoredFolders.ContainsKey(sFolderEntryId))
                    {
                        MonitoredFolders[sFolderEntryId].IsDirty = true;
                        SynchronizationLog("Folder set as dirty", "ThreadedFilerBase.SetDirtyFlag");
                        return;
                    }
                    SynchronizationLog("Folder not found", "ThreadedFilerBase.SetDirtyFlag");
                }
            }
        }
        #endregion // Various Functions
        #endregion // Private Methods

        /// <summary>
        /// Keys are trimmed, upper-cased entry IDs, and every access in this class goes through
        /// MonitoredFoldersLock.
        /// </summary>
        private Dictionary<string, MonitoredOutlookFolder> MonitoredFolders = new Dictionary<string, MonitoredOutlookFolder>();
        /// <summary>
        /// Registry path under HKEY_CURRENT_USER, set by the derived class; if it is left empty,
        /// folder loading fails and the worker exits.
        /// </summary>
        protected string MonitoredFoldersPath = String.Empty;
        protected object MonitoredFoldersLock = new object();

        /// <summary>
        /// Starts at construction time, so the first item-add call compares against that moment.
        /// </summary>
        private DateTime m_LastItemAddEventTime = DateTime.Now;

        /// <summary>
        /// Polls the Stop event with a zero timeout. Reading it before Start has created the
        /// handles throws, since the array is still null.
        /// </summary>
        protected bool Stop
        {
            get
            {
                return m_EventWaitHandles[(int)EventTypes.eStop].WaitOne(0, false);
            }
        }
        /// <summary>
        /// Written by the worker at start-up and by AppModeChanged; the derived processing code
        /// reads it.
        /// </summary>
        protected bool PauseInboxFiler { get; set; }
        protected bool PauseSentFiler { get; set; }
        /// <summary>
        /// Blocks indefinitely and casts the index WaitAny returns to EventTypes; no timeout is
        /// passed, so WaitTimeout cannot occur.
        /// </summary>
        protected EventTypes WaitForAnEvent
        {
            get
            {
                return (EventTypes)WaitHandle.WaitAny(m_EventWaitHandles);// This can have values 0(Stop), 1(ItemAdd), 2(FolderAdd) and 3(ProcessUnSyncedItems)
            }
        }
        /// <summary>
        /// Returns null if the slot holds no ManualResetEvent.
        /// </summary>
        protected ManualResetEvent Events(EventTypes eventType)
        {
            return m_EventWaitHandles[(int)eventType] as ManualResetEvent;
        }

        /// <summary>
        /// Appends " (FolderName)" to the source when FolderName is non-empty; for example, source
        /// "X" with folder "Inbox" logs as "X (Inbox)". FolderName must be set, even to an empty
        /// string, before logging while Log is non-null, because .Length is read on it.
        /// </summary>
        protected void FilerLog(LogType logType, string sLogText, string sSource)
        {
            if(null != Log)
            {
                Log.Add(logType, sLogText, sSource + ((FolderName.Length > 0) ? " (" + FolderName + ")" : ""));
            }
        }

        /// <summary>
        /// Always appends the given folder name in parentheses, followed by a trailing space,
        /// whatever FolderName holds.
        /// </summary>
        protected void FilerLog(LogType logType, string sLogText, string sSource, string _FolderName)
        {
            if (null != Log)
            {
                Log.Add(logType, sLogText, sSource + " (" + _FolderName + ") ");
            }
        }

        /// <summary>
        /// Same source formatting as FilerLog, but always logs at the Synchronization level.
        /// </summary>
        protected void SynchronizationLog(string sLogText, string sSource)
        {
            if (null != Log)
            {
                Log.Add(LogType.Synchronization, sLogText, sSource + ((FolderName.Length > 0) ? " (" + FolderName + ")" : ""));
            }
        }

        protected string FolderName { get; set; }


        /// <summary>
        /// When null, FilerLog and SynchronizationLog write nothing; the error paths in Start and
        /// FilerProc log through the shared Debug.Log instead.
        /// </summary>
        protected weldaVo.Worksite.Common.EmailAssist.Debug Log = null;
        protected weldaVo.Worksite.Common.EmailAssist.ExplorerWrapper m_oExplorerWrapper = null;
        /// <summary>
        /// Incremented in Start and decremented by the close handlers; reaching zero triggers
        /// StopThreads.
        /// </summary>
        private int m_nOpenExplorerCount = 0;

        protected Interop.WSMAPIEx.MAPIExSession m_MXSession = null;
        protected Interop.WSMAPIEx.IMAPIExStore m_MXDefaultStore = null;
        /// <summary>
        /// Thread-owned DMS session created lazily by ConnectToWorkSite.
        /// </summary>
        protected ThDMS m_Dms = null;

        private bool Initialized = false;
        private SortedDictionary<string, string> m_AllowedMessageClasses = null; // *, ipm 
        private SortedDictionary<string, string> m_DoNotMarkAsFiledMessageClasses = null; // ipm.reportpost, ipm.schedule, ipm.appointment
        /// <summary>
        /// Filled by PrepareMessageClassFilters with fixed filed, queued, sent, replied and
        /// forwarded classes, in lower case.
        /// </summary>
        private SortedDictionary<string, string> m_WorkSiteMessageClasses = null;
        /// <summary>
        /// Called from Start on the caller's thread while StartLock is held; returning false leaves
        /// the filer unstarted.
        /// </summary>
        protected abstract bool Initialize();
        /// <summary>
        /// Runs on the worker after the MAPIEx session and default store are ready; it must leave
        /// m_ItemAddDelayTimer set.
        /// </summary>
        protected abstract bool PreProcess();
        /// <summary>
        /// Runs on the worker for each ItemAdd signal while the DMS is connected.
        /// </summary>
        protected abstract bool ProcessItems();
        /// <summary>
        /// Runs on the worker for each ProcessUnSyncedItems signal; the unsynced-items timer is
        /// restarted after it returns or throws.
        /// </summary>
        protected abstract void ProcessUnSyncedItems();
        protected abstract bool PostProcess();
    }
}
